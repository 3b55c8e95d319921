/*
 * Two task run modes numbered from 1, so RunOnlyWhenUserIsLoggedOn is 2.
 */
namespace ADFastReporter.Models;

public enum TaskUserMode
{
    RunWhetherUserIsLoggedOnOrNot = 1,
    RunOnlyWhenUserIsLoggedOn
}

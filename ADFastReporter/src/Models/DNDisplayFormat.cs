/*
 * Enumerates four DN display formats numbered from 1, so the default value 0 matches none of them.
 */
namespace ADFastReporter.Models;

public enum DNDisplayFormat
{
    DN_RAW = 1,
    DN_CN = 2,
    DN_CN_CONT = 3,
    DN_DISPLAY = 4
}

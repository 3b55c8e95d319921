using System.IO;
using ADFastReporter.Models;
using Microsoft.Win32.TaskScheduler;
using ScheduledTask = Microsoft.Win32.TaskScheduler.Task;
using TaskDefinition = ADFastReporter.Models.TaskDefinition;

namespace ADFastReporter.Utils
{
    /// <summary>
    /// Registers and controls the Windows Task Scheduler task of a task definition. The scheduler
    /// task has the definition's name, sits in the root folder and runs the command-line program
    /// (TaskDefinition.CommandLine) from its own folder. Works on Windows only.
    /// </summary>
    public static class TaskSchedulerHelper
    {
        public static ScheduledTask? GetTaskState(string path)
        {
            return TaskService.Instance.GetTask(path);
        }

        public static ScheduledTask? GetTaskByName(string name)
        {
            return TaskService.Instance.FindTask(name);
        }

        /// <summary>
        /// Creates the task or replaces the one of the same name: a daily trigger from StartDate
        /// every DailyInterval days, run as RunAsUsername; running whether the user is logged on
        /// or not needs the user's password.
        /// </summary>
        public static void CreateOrUpdateTask(TaskDefinition task, string password = null)
        {
            var definition = TaskService.Instance.NewTask();
            definition.RegistrationInfo.Description = task.Description;
            definition.Triggers.Add(new DailyTrigger((short)task.DailyInterval) { StartBoundary = task.StartDate });

            // CommandLine is "<program path>" <arguments>.
            string commandLine = task.CommandLine;
            int pathEnd = commandLine.IndexOf('"', 1);
            string program = commandLine.Substring(1, pathEnd - 1);
            definition.Actions.Add(new ExecAction(program, commandLine.Substring(pathEnd + 1).Trim(), Path.GetDirectoryName(program)));

            TaskLogonType logonType = task.UserMode == TaskUserMode.RunWhetherUserIsLoggedOnOrNot
                ? TaskLogonType.Password
                : TaskLogonType.InteractiveToken;
            TaskService.Instance.RootFolder.RegisterTaskDefinition(task.Name, definition, TaskCreation.CreateOrUpdate,
                task.RunAsUsername, password, logonType);
        }

        public static void RunTask(TaskDefinition task)
        {
            task.ScheduledTask.Run();
        }

        public static void StopTask(TaskDefinition task)
        {
            task.ScheduledTask.Stop();
        }

        public static void DeleteTask(TaskDefinition task)
        {
            TaskService.Instance.RootFolder.DeleteTask(task.Name, false);
        }
    }
}

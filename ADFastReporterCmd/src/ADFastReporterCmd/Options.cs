/*
 * Declares the command-line options read through the CommandLine library: a required integer task
 * ID, an optional debug switch and an optional connection password.
 */
using CommandLine;

namespace ADFastReporterCmd
{
    public class Options
    {
        [Option('t', "taskId", Required = true, HelpText = "The task ID that you obtained by registering the task in the user interface.")]
        public int id { get; set; }
        [Option('d', "debug", Required = false, HelpText = "Enables debugging.")]
        public bool debug { get; set; }
        /// <summary>
        /// When -p is omitted, this property stays null.
        /// </summary>
        [Option('p', "password", Required = false, HelpText = "AD connection password.")]
        public string password { get; set; }
    }
}

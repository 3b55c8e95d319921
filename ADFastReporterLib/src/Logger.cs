/*
 * Writes timestamped log lines to ADFastReporter.log in the local app-data folder that DBHelper
 * reports, to the console, or to both, depending on two public static switches that both start
 * off. The exception overload flattens an exception and its whole inner-exception chain into one
 * text line and hands it to the string overload, which does the actual output. All output runs
 * under one static lock, so lines from concurrent callers are written one at a time.
 */
#region Using Directives

using System;
using System.IO;

#endregion

namespace ADFastReporterLib
{
    public class Logger
    {
        #region Members

        /// <summary>
        /// Resolved once in the static constructor, so the log folder cannot change while the
        /// process runs.
        /// </summary>
        private static string AppDataPath;
        public static bool LoggerEnabled;
        public static bool ConsoleMode;
  
        /// <summary>
        /// Shared lock object that serializes every file and console write made through WriteLog.
        /// </summary>
        private static object Locker;

        #endregion

        #region Constructor

        static Logger()
        {
            Logger.LoggerEnabled = false;
            Logger.ConsoleMode = false;
            Logger.Locker = new object();
            Logger.AppDataPath = DBHelper.GetLocalAppDataFolder();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// ex must not be null, because ex.InnerException is read first. For an outer exception "A"
        /// wrapping "B", the logged text is "msg;Message = A; StackTrace = ...; InnerException = B;
        /// StackTrace = ...", with one InnerException segment for each level of the chain.
        /// </summary>
        public static void WriteLog(String message, Exception ex)
        {
            if (ex.InnerException != null)
            {
                //See if there are more inner exceptions
                Exception tempEx = ex.InnerException;
                String inner = "Message = " + ex.Message + "; StackTrace = " + ex.StackTrace;
                while (tempEx != null)
                {
                    inner = inner + "; InnerException = " + tempEx.Message + "; StackTrace = " + tempEx.StackTrace;
                    tempEx = tempEx.InnerException;
                }
                WriteLog(message + ";" + inner);

            }
            else
            {
                WriteLog(message + "; Message = " + ex.Message + "; StackTrace = " + ex.StackTrace);
            }

        }
        public static void WriteLog(String message)
        {
            // Returns before taking the lock when both outputs are off, so disabled logging costs
            // almost nothing.
            if (!LoggerEnabled && !ConsoleMode) return;

            lock (Locker)
            {
                if (LoggerEnabled)
                {
                    // Recreates the folder before every file write in case it was removed after
                    // startup.
                    CreateAppDataFolder();

                    try
                    {
                        // Opens in append mode and closes the file after each line, so no handle
                        // stays open between calls.
                        using (StreamWriter sw = new StreamWriter(
                            Path.Combine(Logger.AppDataPath, "ADFastReporter.log"), true))
                        {
                            // The timestamp uses the current culture's format. The message is
                            // trimmed for the file only, and the console gets it unchanged.
                            sw.WriteLine(
                                DateTime.Now.ToString()
                                + " - "
                                + message.Trim());
                        }

                    }
                    catch (Exception ex)
                    {
                        ApplicationException aex = new ApplicationException("Error writing to log file: " + ex.Message);
                    }
                }

                // Still runs when the file write failed, because that failure is caught above and
                // not rethrown.
                if (ConsoleMode)
                    Console.WriteLine(message);
            }
        }

        #endregion

        /// <summary>
        /// Errors here are not rethrown, so a folder that cannot be created only surfaces when the
        /// StreamWriter in WriteLog then fails.
        /// </summary>
        private static void CreateAppDataFolder()
        {
            try
            {
                if (!Directory.Exists(Logger.AppDataPath))
                    Directory.CreateDirectory(Logger.AppDataPath);
            }
            catch (Exception ex)
            {
                ApplicationException aex = new ApplicationException("Error creating log folder (" + Logger.AppDataPath + ") : " + ex.Message);
            }
        }
    }
}

/*
 * Static helpers that send error and debug messages to one NLog logger, created once and named
 * after this class through GetCurrentClassLogger.
 */
using System;

namespace ADFastReporter.Utils
{
    public static class GlobalLogger
    {
        static readonly NLog.Logger ErrorLogger = NLog.LogManager.GetCurrentClassLogger();

        public static void LogError(Exception ex, string msg)
        {
            GlobalLogger.ErrorLogger.Error(ex, msg);
        }

        public static void LogDebug(string msg)
        {
            GlobalLogger.ErrorLogger.Debug(msg);
        }
    }
}

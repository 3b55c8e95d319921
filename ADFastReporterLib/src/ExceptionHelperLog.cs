/*
 * Logs an exception with a message through Logger, then returns that same exception.
 */
using System;

namespace ADFastReporterLib
{
    public static class ExceptionHelperLog
    {
        public static Exception Log(this Exception ex, string msg)
        {
            Logger.WriteLog(msg, ex);
            return ex;
        }
    }
}

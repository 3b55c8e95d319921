using ADFastReporter.Utils;

namespace ADFastReporterLib
{
    /// <summary>
    /// Stand-in for the older library's Logger (which needs that library's DBHelper) for the
    /// 003 files compiled into the core: messages go to the NLog logger of GlobalLogger.
    /// </summary>
    public static class Logger
    {
        public static void WriteLog(string message)
        {
            GlobalLogger.LogDebug(message);
        }
    }
}

// Plain stand-in for the Bugly crash-report agent: nothing is reported; it keeps what it is told.
public enum LogSeverity { Log, LogDebug, LogInfo, LogWarning, LogAssert, LogError, LogException }

public static class BuglyAgent
{
    public static LogSeverity AutoReportLevel { get; private set; }
    public static string AppId { get; private set; }
    public static bool ExceptionHandlerEnabled { get; private set; }
    public static void ConfigAutoReportLogLevel(LogSeverity level) { AutoReportLevel = level; }
    public static void InitWithAppId(string appId) { AppId = appId; }
    public static void EnableExceptionHandler() { ExceptionHandlerEnabled = true; }
}

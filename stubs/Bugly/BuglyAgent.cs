// Plain stand-in for the Bugly crash-report agent: nothing is reported.
public enum LogSeverity { LogError }

public static class BuglyAgent
{
    public static void ConfigAutoReportLogLevel(LogSeverity level) { }
    public static void InitWithAppId(string appId) { }
    public static void EnableExceptionHandler() { }
}

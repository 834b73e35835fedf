/*
 * Each shortcut forwards a string to Write with a fixed level. The caller therefore always builds
 * the message before the call, unless it first checks IsDebugEnabled.
 */
namespace Talvitec.Meta.Engine.Commons
{
    /// <summary>
    /// Level-specific shortcuts over ILog.Write and ILog.IsEnabled.
    /// </summary>
    public static class LogCompanion
    {
        public static bool IsDebugEnabled(this ILog log) => log.IsEnabled(LogLevel.Debug);

        public static void D(this ILog log, string message) => log.Write(LogLevel.Debug, message);

        public static void I(this ILog log, string message) => log.Write(LogLevel.Info, message);

        public static void W(this ILog log, string message) => log.Write(LogLevel.Warn, message);

        public static void E(this ILog log, string message) => log.Write(LogLevel.Error, message);
    }
}

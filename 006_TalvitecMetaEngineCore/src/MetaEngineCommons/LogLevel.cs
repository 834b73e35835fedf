namespace Talvitec.Meta.Engine.Commons
{
    /// <summary>
    /// Levels rise with severity: a log enabled at a level also writes every level above it.
    /// </summary>
    public enum LogLevel
    {
        Debug,
        Info,
        Warn,
        Error
    }
}

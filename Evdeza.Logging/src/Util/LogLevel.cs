namespace Evdeza.Logging.Util
{
    /// <summary>
    /// Severity of a log line, lowest first. A logger writes the lines at or above
    /// its own level; <c>All</c> lets every line through and <c>None</c> none.
    /// </summary>
    public enum LogLevel
    {
        All = 0,
        Debug = 1,
        Info = 2,
        Warning = 3,
        Error = 4,
        Fatal = 5,
        None = 6
    }
}

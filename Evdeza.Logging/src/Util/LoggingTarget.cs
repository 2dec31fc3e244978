namespace Evdeza.Logging.Util
{
    /// <summary>
    /// Logging target output location
    /// </summary>
    public enum LoggingTarget
    {
        /// <summary>
        /// Output is written to DOS Window with absolutely 
        /// no buffering (works with nohurup etc).
        /// </summary>
        Console = 0,
        /// <summary>
        /// Buffered write out to log file
        /// </summary>
        File = 1
    }

    /// <summary>
    /// Performance Log Trace position (i.e) start or end of function call
    /// </summary>
    public enum PerformanceTrace
    {
        /// <summary>
        /// Log entry start
        /// </summary>
        Start = 0,
        /// <summary>
        /// Log entry end
        /// </summary>
        End = 1
    }
}

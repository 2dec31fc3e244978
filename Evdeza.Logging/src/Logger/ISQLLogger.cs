namespace Evdeza.Logging.Logger
{
    /// <summary>
    /// Interface which allows logging SQL statements at a configurable log output.
    /// Useful to do timing analysis in conjunction with the performance logger.
    /// </summary>
    public interface ISQLLogger
    {
        /// <summary>
        /// Logs the supplied <c>msg</c> conditionally based on the log level
        /// set for this logger instance. Possible log levels include Debug
        /// and None.
        /// </summary>
        /// <param name="msg">
        /// String or JsonString to be written out.
        /// </param>
        void Log(System.String msg);

        /// <summary>
        /// Logs the supplied <c>msg</c> and <c>formattingValues</c> conditionally based on
        /// the log level set for this logger instance. Possible log levels include Debug
        /// and None.
        /// </summary>
        /// <param name="msg">
        /// Will include {0}, {1} and other numbers as specified in
        /// formattingValues below.
        /// </param>
        /// <param name="formattingValues">
        /// Variable length array of tokens which will be substituted
        /// accordingly in the <c>msg</c> above.
        /// </param>
        void Log(System.String msg, params object[] formattingValues);
    }
}

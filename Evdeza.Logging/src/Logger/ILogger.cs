using Evdeza.Logging.Util;

namespace Evdeza.Logging.Logger
{
    /// <summary>
    /// Interface to be implemented by all logger implementations.
    /// Enhanced to support an optional CallerInfo parameter, which allows
    /// the logger implementations to accurately record the caller class/method
    /// without parsing the stack trace manually which would be less accurate,
    /// especially when the log methods are called asynchronously.
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// Obsolete method signature which didn't have an explicit
        /// method for invoking to include caller (class/method) info.
        /// </summary>
        /// <param name="msg">
        /// Will include {0}, {1} and other numbers as specified in
        /// formattingValues below.
        /// </param>
        /// <param name="formattingValues">
        /// Variable length array of tokens which will be substituted
        /// accordingly in the <c>msg</c> above.
        /// </param>
        [System.Obsolete("Use ILogger.Debug(CallerInfo, string, params object[]) method which will include Caller details when enabled", false)]
        void Debug(string msg, params object[] formattingValues);

        /// <summary>
        /// Obsolete method signature which didn't have an explicit
        /// method for invoking to include caller (class/method) info.
        /// </summary>
        /// <param name="msg">
        /// Will include {0}, {1} and other numbers as specified in
        /// formattingValues below.
        /// </param>
        /// <param name="formattingValues">
        /// Variable length array of tokens which will be substituted
        /// accordingly in the <c>msg</c> above.
        /// </param>
        [System.Obsolete("Use ILogger.Info(CallerInfo, string, params object[]) method which will include Caller details when enabled", false)]
        void Info(string msg, params object[] formattingValues);

        /// <summary>
        /// Obsolete method signature which didn't have an explicit
        /// method for invoking to include caller (class/method) info.
        /// </summary>
        /// <param name="msg">
        /// Will include {0}, {1} and other numbers as specified in
        /// formattingValues below.
        /// </param>
        /// <param name="formattingValues">
        /// Variable length array of tokens which will be substituted
        /// accordingly in the <c>msg</c> above.
        /// </param>
        [System.Obsolete("Use ILogger.Warning(CallerInfo, string, params object[]) method which will include Caller details when enabled", false)]
        void Warning(string msg, params object[] formattingValues);

        /// <summary>
        /// Obsolete method signature which didn't have an explicit
        /// method for invoking to include caller (class/method) info.
        /// </summary>
        /// <param name="msg">
        /// Will include {0}, {1} and other numbers as specified in
        /// formattingValues below.
        /// </param>
        /// <param name="formattingValues">
        /// Variable length array of tokens which will be substituted
        /// accordingly in the <c>msg</c> above.
        /// </param>
        [System.Obsolete("Use ILogger.Error(CallerInfo, string, params object[]) method which will include Caller details when enabled", false)]
        void Error(string msg, params object[] formattingValues);

        /// <summary>
        /// Obsolete method signature which didn't have an explicit
        /// method for invoking to include caller (class/method) info.
        /// </summary>
        /// <param name="msg">
        /// Will include {0}, {1} and other numbers as specified in
        /// formattingValues below.
        /// </param>
        /// <param name="formattingValues">
        /// Variable length array of tokens which will be substituted
        /// accordingly in the <c>msg</c> above.
        /// </param>
        [System.Obsolete("Use ILogger.Fatal(CallerInfo, string, params object[]) method which will include Caller details when enabled", false)]
        void Fatal(string msg, params object[] formattingValues);

        /// <summary>
        /// Obsolete method signature which didn't have an explicit
        /// method for invoking to include caller (class/method) info.
        /// </summary>
        /// <param name="msg">
        /// Will include {0}, {1} and other numbers as specified in
        /// formattingValues below.
        /// </param>
        /// <param name="formattingValues">
        /// Variable length array of tokens which will be substituted
        /// accordingly in the <c>msg</c> above.
        /// </param>
        [System.Obsolete("Use ILogger.Log(CallerInfo, LogLevel, string, params object[]) method which will include Caller details when enabled", false)]
        void Log(LogLevel level, string msg, params object[] formattingValues);

        /// <summary>
        /// Obsolete method signature which didn't have an explicit
        /// method for invoking to include caller (class/method) info.
        /// </summary>
        /// <param name="ex">
        /// Exception whose stack needs to be output the configured log output.
        /// </param>
        [System.Obsolete("Use ILogger.PrintStackTrace(CallerInfo, Exception) method which will include Caller details when enabled", false)]
        void PrintStackTrace(System.Exception ex);

        /// <summary>
        /// Obsolete method signature which didn't have an explicit
        /// method for invoking to include caller (class/method) info.
        /// </summary>
        /// <param name="ex">
        /// Exception whose stack needs to be output the configured log output.
        /// </param>
        /// <param name="msg">
        /// Will include {0}, {1} and other numbers as specified in formattingValues below.
        /// </param>
        /// <param name="formattingValues">
        /// Variable length array of tokens which will be substituted
        /// accordingly in the <c>msg</c> above.
        /// </param>
        [System.Obsolete("Use ILogger.PrintStackTrace(CallerInfo, Exception, string, params object[]) method which will include Caller details when enabled", false)]
        void PrintStackTrace(System.Exception ex, string msg, params object[] formattingValues);

        /// <summary>
        /// Logs at debug level with caller (class/method) information included automatically.
        /// </summary>
        /// <param name="callerInfo">
        /// Caller information containing class/method as to where this message
        /// was logged, to be included in the final string.
        /// </param>
        /// <param name="msg">
        /// Will include {0}, {1} and other numbers as specified in
        /// formattingValues below.
        /// </param>
        /// <param name="formattingValues">
        /// Variable length array of tokens which will be substituted
        /// accordingly in the <c>msg</c> above.
        /// </param>
        void Debug(CallerInfo callerInfo, string msg, params object[] formattingValues);

        /// <summary>
        /// Logs at info level with caller (class/method) information included automatically.
        /// </summary>
        /// <param name="callerInfo">
        /// Caller information containing class/method as to where this message
        /// was logged, to be included in the final string.
        /// </param>
        /// <param name="msg">
        /// Will include {0}, {1} and other numbers as specified in
        /// formattingValues below.
        /// </param>
        /// <param name="formattingValues">
        /// Variable length array of tokens which will be substituted
        /// accordingly in the <c>msg</c> above.
        /// </param>
        void Info(CallerInfo callerInfo, string msg, params object[] formattingValues);

        /// <summary>
        /// Logs at warning level with caller (class/method) information included automatically.
        /// </summary>
        /// <param name="callerInfo">
        /// Caller information containing class/method as to where this message
        /// was logged, to be included in the final string.
        /// </param>
        /// <param name="msg">
        /// Will include {0}, {1} and other numbers as specified in
        /// formattingValues below.
        /// </param>
        /// <param name="formattingValues">
        /// Variable length array of tokens which will be substituted
        /// accordingly in the <c>msg</c> above.
        /// </param>
        void Warning(CallerInfo callerInfo, string msg, params object[] formattingValues);

        /// <summary>
        /// Logs at error level with caller (class/method) information included automatically.
        /// </summary>
        /// <param name="callerInfo">
        /// Caller information containing class/method as to where this message
        /// was logged, to be included in the final string.
        /// </param>
        /// <param name="msg">
        /// Will include {0}, {1} and other numbers as specified in
        /// formattingValues below.
        /// </param>
        /// <param name="formattingValues">
        /// Variable length array of tokens which will be substituted
        /// accordingly in the <c>msg</c> above.
        /// </param>
        void Error(CallerInfo callerInfo, string msg, params object[] formattingValues);

        /// <summary>
        /// Logs at fatal level with caller (class/method) information included automatically.
        /// </summary>
        /// <param name="callerInfo">
        /// Caller information containing class/method as to where this message
        /// was logged, to be included in the final string.
        /// </param>
        /// <param name="msg">
        /// Will include {0}, {1} and other numbers as specified in
        /// formattingValues below.
        /// </param>
        /// <param name="formattingValues">
        /// Variable length array of tokens which will be substituted
        /// accordingly in the <c>msg</c> above.
        /// </param>
        void Fatal(CallerInfo callerInfo, string msg, params object[] formattingValues);

        /// <summary>
        /// Logs at the specified log levelwith caller (class/method) information included automatically.
        /// </summary>
        /// <param name="callerInfo">
        /// Caller information containing class/method as to where this message
        /// was logged, to be included in the final string.
        /// </param>
        /// <param name="level">
        /// Typed value of the LogLevel. <c>LogLevel.All</c> does not work
        /// here.
        /// </param>
        /// <param name="msg">
        /// Will include {0}, {1} and other numbers as specified in
        /// formattingValues below.
        /// </param>
        /// <param name="formattingValues">
        /// Variable length array of tokens which will be substituted
        /// accordingly in the <c>msg</c> above.
        /// </param>
        void Log(CallerInfo callerInfo, LogLevel level, string msg, params object[] formattingValues);

        /// <summary>
        /// Prints the exception's call stack to the configured log output, 
        /// </summary>
        /// <param name="callerInfo">
        /// Caller information containing class/method as to where this message
        /// was logged, to be included in the final string.
        /// </param>
        /// <param name="ex">
        /// Exception whose stack needs to be output the configured log output.
        /// </param>
        void PrintStackTrace(CallerInfo callerInfo, System.Exception ex);

        /// <summary>
        /// Prints the exception's call stack to the configured log output, 
        /// with caller (class/method) information included automatically
        /// and custom message specified to be printed before the stack
        /// trace.
        /// </summary>
        /// <param name="callerInfo">
        /// Caller information containing class/method as to where this message
        /// was logged, to be included in the final string.
        /// </param>
        /// <param name="ex">
        /// Exception whose stack needs to be output the configured log output.
        /// </param>
        /// <param name="msg">
        /// Will include {0}, {1} and other numbers as specified in formattingValues below.
        /// </param>
        /// <param name="formattingValues">
        /// Variable length array of tokens which will be substituted
        /// accordingly in the <c>msg</c> above.
        /// </param>
        void PrintStackTrace(CallerInfo callerInfo, System.Exception ex, string msg, params object[] formattingValues);
    }

}

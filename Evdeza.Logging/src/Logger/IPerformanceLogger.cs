using System.Runtime.CompilerServices;
using Evdeza.Logging.Util;

namespace Evdeza.Logging.Logger
{
    /// <summary>
    /// Interface to be implemented by all performance logger
    /// implementations. Performance loggers are those which
    /// focus on gathering info useful in troubleshooting/improving
    /// performance during a given call, with timing at start and end
    /// and any custom message(s) that need to be output to the 
    /// configured logging output.
    /// </summary>
    public interface IPerformanceLogger
    {
        /// <summary>
        /// Obsolete method signature which didn't have an explicit
        /// method for invoking to include caller (class/method) info.
        /// </summary>
        /// <remarks>
        /// Used to log a message at the start of a method/function.
        /// Start time will be logged, along with using reflection
        /// to detect the caller's method name and class name.
        /// </remarks>
        [System.Obsolete("Use IPerformanceLogger.StartPerformanceTrace(CallerInfo, string, params object[]) method which will include Caller details when enabled", false)]
        void StartPerformanceTrace(object[] traceParamsAry = null, string additionalMsg = null, [CallerFilePath] string callerFile = null, [CallerMemberName] string callerMember = null);

        /// <summary>
        /// Obsolete method signature which didn't have an explicit
        /// method for invoking to include caller (class/method) info.
        /// </summary>
        /// <remarks>
        /// Used to log a message at the end of a method/function.
        /// Finish time will be logged, along with using reflection
        /// to detect the caller's method name and class name.
        /// </remarks>
        [System.Obsolete("Use IPerformanceLogger.EndPerformanceTrace(CallerInfo, string, params object[]) method which will include Caller details when enabled", false)]
        void EndPerformanceTrace(object[] traceParamsAry = null, string additionalMsg = null, [CallerFilePath] string callerFile = null, [CallerMemberName] string callerMember = null);

        /// <summary>
        /// Obsolete method signature which didn't have an explicit
        /// method for invoking to include caller (class/method) info.
        /// </summary>
        /// <param name="tracePosition">
        /// Enum value (which can be set to <c>PerformanceTrace.Unknown</c>) 
        /// indicating whether this performance log is meant be to recorded as
        /// the Entry or Exit timing points in the calling method (i.e) right at
        /// the start of the method, or right before its exit.
        /// </param>
        /// <param name="traceParamsAry">
        /// Obsolete array of objects meant to be output as csv in the log
        /// output so that they could be used to analyze anamolous performance
        /// based on the input parameters. As this requires a small amount of
        /// CPU and string building/allocation, this was consolidated into the
        /// additionalMsg string parameter which gives more flexibility.
        /// </param>
        /// <param name="additionalMsg">
        /// String with one or more format tokens to be appended to the end of
        /// the performance log output.
        /// </param>
        /// <param name="callerFile">
        /// Also obsolete (not used in our implementation of logger) fully
        /// qualified path to the file where this method was called from.
        /// By making this an Optional parameter, the compiler supplies
        /// the value without the caller having to explicity pass it in.
        /// </param>
        /// <param name="callerMember">
        /// Also obsolete (not used in our implementation of logger)
        /// Method name where this method was called from.
        /// By making this an Optional parameter, the compiler supplies
        /// the value without the caller having to explicity pass it in.
        /// </param>
        [System.Obsolete("Use IPerformanceLogger.BufferPerformanceLog(CallerInfo, PerformanceTrace, string, params object[]) method which will include Caller details when enabled", false)]
        void BufferPerformanceLog(PerformanceTrace tracePosition, object[] traceParamsAry = null, string additionalMsg = null, [CallerFilePath] string callerFile = null, [CallerMemberName] string callerMember = null);

        /// <summary>
        /// Logs info at the start of a method/function.
        /// Start time will be logged, along with using reflection
        /// </summary>
        /// <param name="callerInfo">
        /// Caller information containing class/method as to where this message
        /// was logged, to be included in the final string.
        /// </param>
        /// <param name="msg">
        /// String with one or more format tokens to be appended to the end of
        /// the performance log output.
        /// </param>
        /// <param name="formattingValues">
        /// Variable length array of tokens which will be substituted
        /// accordingly in the <c>msg</c> above.
        /// </param>
        void StartPerformanceTrace(CallerInfo callerInfo, string msg = null, params object[] formattingValues);

        /// <summary>
        /// Logs info at the end of a method/function.
        /// Finish time will be logged, along with using reflection
        /// to detect the caller's method name and class name.
        /// </summary>
        /// <param name="callerInfo">
        /// Caller information containing class/method as to where this message
        /// was logged, to be included in the final string.
        /// </param>        
        /// <param name="msg">
        /// String with one or more format tokens to be appended to the end of
        /// the performance log output.
        /// </param>
        /// <param name="formattingValues">
        /// Variable length array of tokens which will be substituted
        /// accordingly in the <c>msg</c> above.
        /// </param>

        void EndPerformanceTrace(CallerInfo callerInfo, string msg = null, params object[] formattingValues);

        /// <summary>
        /// Logs info at the specified time in the calling method.
        /// It will write immediately to the configured log output or
        /// accumulate in a buffered string and write out far less
        /// frequently.
        /// Caller's method name and class name will be detected
        /// using reflection.
        /// </summary>
        /// <param name="callerInfo">
        /// Caller information containing class/method as to where this message
        /// was logged, to be included in the final string.
        /// </param>
        /// <param name="tracePosition">
        /// Enum value (which can be set to <c>PerformanceTrace.Unknown</c>) 
        /// indicating whether this performance log is meant be to recorded as
        /// the Entry or Exit timing points in the calling method (i.e) right at
        /// the start of the method, or right before its exit.
        /// </param>
        /// <param name="msg">
        /// String with one or more format tokens to be appended to the end of
        /// the performance log output.
        /// </param>
        /// <param name="formattingValues">
        /// Variable length array of tokens which will be substituted
        /// accordingly in the <c>msg</c> above.
        /// </param>
        void BufferPerformanceLog(CallerInfo callerInfo, PerformanceTrace tracePosition, string msg = null, params object[] formattingValues);

        /// <summary>
        /// Forces the log to be flushed to the configured output by a 
        /// SQLLogger or FileLogger to prevent log loss since the 
        /// logger implementations are designed such that the log output
        /// is not written out on every call.
        /// 
        /// This is also useful when a slow-performing server needs to be
        /// restarted, for example.
        /// </summary>
        void Flush();

        /// <summary>
        /// Writes out the performance log string given a formatting string.
        /// Note that this method should never be called by anyone other
        /// than a logger implementation. For all other uses, use the
        /// other methods and the BufferPerformanceLog or StartPerformanceTrace()
        /// EndPerformanceTrace() method pair.
        /// </summary>
        /// <param name="callerInfo">
        /// Caller information containing class/method as to where this message
        /// was logged, to be included in the final string.
        /// </param>
        /// <param name="tracePosition">
        /// Enum value (which can be set to <c>PerformanceTrace.Unknown</c>) 
        /// indicating whether this performance log is meant be to recorded as
        /// the Entry or Exit timing points in the calling method (i.e) right at
        /// the start of the method, or right before its exit.
        /// </param>
        /// <param name="msg">
        /// String with one or more format tokens to be appended to the end of
        /// the performance log output.
        /// </param>
        /// <param name="formattingValues">
        /// Variable length array of tokens which will be substituted
        /// accordingly in the <c>msg</c> above.
        /// </param>
        void WritePerformanceLog(CallerInfo callerInfo, PerformanceTrace tracePosition, string msg = null, params object[] formattingValues);
    }
}

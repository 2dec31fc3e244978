/*
 * Formats log lines and writes them either to the console or to a file opened for appending, and
 * drops lines below the configured level. Every public overload passes through Log, which filters
 * the line and builds it, and then through Write. Write opens the file on the first line and
 * starts the flush timer. Write and Flush take the same lock, so the timer thread, the
 * process-exit handler and callers never write to the writer at the same moment.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Evdeza.Logging.Util;

namespace Evdeza.Logging.Logger
{
    /// <summary>
    /// Writes each line (time, level, caller class and method, message) to its
    /// <see cref="LoggingTarget"/>: the console unbuffered, or a buffered file that is
    /// flushed every second and when the process exits. Safe from several threads; a
    /// failure to write is swallowed, so logging never throws to its caller.
    /// </summary>
    public sealed class TargetLogger : ILogger
    {
        /// <summary>
        /// Guards _fileWriter and _flushTimer; Write and Flush take it, including when Flush runs
        /// on the timer's thread.
        /// </summary>
        private readonly object _sync = new object();
        private readonly LoggingTarget _target;
        private readonly LogLevel _level;
        private readonly string _filePath;
        /// <summary>
        /// Null until the first file line is written; a file logger that never writes never touches
        /// the disk.
        /// </summary>
        private StreamWriter _fileWriter;
        /// <summary>
        /// Kept in a field so the timer stays referenced, and keeps firing, as long as the logger
        /// is.
        /// </summary>
        private Timer _flushTimer;

        public TargetLogger(LoggingTarget target, LogLevel level, string filePath = null)
        {
            _target = target;
            _level = level;
            _filePath = filePath;
        }

        public void Debug(CallerInfo callerInfo, string msg, params object[] formattingValues) => Log(callerInfo, LogLevel.Debug, msg, formattingValues);
        public void Info(CallerInfo callerInfo, string msg, params object[] formattingValues) => Log(callerInfo, LogLevel.Info, msg, formattingValues);
        public void Warning(CallerInfo callerInfo, string msg, params object[] formattingValues) => Log(callerInfo, LogLevel.Warning, msg, formattingValues);
        public void Error(CallerInfo callerInfo, string msg, params object[] formattingValues) => Log(callerInfo, LogLevel.Error, msg, formattingValues);
        public void Fatal(CallerInfo callerInfo, string msg, params object[] formattingValues) => Log(callerInfo, LogLevel.Fatal, msg, formattingValues);

        /// <summary>
        /// With a logger at Info (2), Debug (1) returns early and Info and above pass; a logger at
        /// None (6) drops even Fatal (5).
        /// </summary>
        public void Log(CallerInfo callerInfo, LogLevel level, string msg, params object[] formattingValues)
        {
            // All and None are thresholds, not levels a line can have.
            if (level == LogLevel.All || level == LogLevel.None || level < _level)
                return;
            // The obsolete overloads pass no caller info, so their lines read "... [INFO] :
            // message".
            string caller = callerInfo == null ? "" : callerInfo.ClassName + "." + callerInfo.MethodName;
            // Local time in a fixed pattern with the invariant culture, so digits and separators
            // don't vary by machine; the level name is upper-cased, so Warning prints as WARNING.
            Write(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + " [" + level.ToString().ToUpperInvariant() + "] " + caller + ": " + Format(msg, formattingValues));
        }

        public void PrintStackTrace(CallerInfo callerInfo, Exception ex) => PrintStackTrace(callerInfo, ex, null);

        public void PrintStackTrace(CallerInfo callerInfo, Exception ex, string msg, params object[] formattingValues)
        {
            string text = msg == null ? "" : Format(msg, formattingValues) + Environment.NewLine;
            // The combined text goes in as the only value of "{0}", so braces in the message or
            // the stack trace are never parsed as format items. The line holds the formatted
            // message, a newline, then the exception's ToString().
            Log(callerInfo, LogLevel.Error, "{0}", text + ex);
        }

#pragma warning disable CS0618 // the interface's obsolete forms, without caller info
        public void Debug(string msg, params object[] formattingValues) => Log(null, LogLevel.Debug, msg, formattingValues);
        public void Info(string msg, params object[] formattingValues) => Log(null, LogLevel.Info, msg, formattingValues);
        public void Warning(string msg, params object[] formattingValues) => Log(null, LogLevel.Warning, msg, formattingValues);
        public void Error(string msg, params object[] formattingValues) => Log(null, LogLevel.Error, msg, formattingValues);
        public void Fatal(string msg, params object[] formattingValues) => Log(null, LogLevel.Fatal, msg, formattingValues);
        public void Log(LogLevel level, string msg, params object[] formattingValues) => Log(null, level, msg, formattingValues);
        public void PrintStackTrace(Exception ex) => PrintStackTrace(null, ex, null);
        public void PrintStackTrace(Exception ex, string msg, params object[] formattingValues) => PrintStackTrace(null, ex, msg, formattingValues);
#pragma warning restore CS0618

        /// <summary>
        /// Writes out what the file target holds in its buffer.
        /// </summary>
        public void Flush()
        {
            lock (_sync)
            {
                // Null-conditional because Flush can run before any line opened the file, as on
                // the console target; a failed flush is ignored, so the timer callback never
                // throws.
                try { _fileWriter?.Flush(); }
                catch (Exception) { }
            }
        }

        // A message with no values is plain text: it may hold braces (exception messages do).
        private static string Format(string msg, object[] formattingValues)
        {
            if (formattingValues == null || formattingValues.Length == 0)
                return msg ?? "";
            try
            {
                // The invariant culture makes numbers and dates in values format the same on every
                // machine.
                return string.Format(CultureInfo.InvariantCulture, msg ?? "", formattingValues);
            }
            catch (FormatException)
            {
                // A message whose braces don't fit its values is kept as written, with the values
                // appended: "bad {json}" with 5 gives "bad {json} 5".
                return msg + " " + string.Join(", ", formattingValues);
            }
        }

        private void Write(string line)
        {
            lock (_sync)
            {
                try
                {
                    if (_target == LoggingTarget.Console)
                    {
                        // The console target writes and flushes each line at once, and never opens
                        // a file or starts the timer.
                        Console.Out.WriteLine(line);
                        Console.Out.Flush();
                        return;
                    }
                    // If opening fails, the exception is swallowed and _fileWriter stays null, so
                    // the next line tries to open the file again.
                    if (_fileWriter == null)
                    {
                        // GetFullPath resolves a relative path against the current directory
                        // before its folder is created; CreateDirectory does nothing when the
                        // folder already exists.
                        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_filePath)));
                        // Append keeps the lines of earlier runs; FileShare.ReadWrite lets other
                        // readers open the file while this writer holds it.
                        _fileWriter = new StreamWriter(new FileStream(_filePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite));
                        // The first flush comes after one second and then every second, so
                        // buffered lines reach the disk within about a second.
                        _flushTimer = new Timer(_ => Flush(), null, 1000, 1000);
                        // Writes out what is still buffered when the process exits, since the
                        // timer alone could leave up to a second of lines unwritten.
                        AppDomain.CurrentDomain.ProcessExit += (s, e) => Flush();
                    }
                    _fileWriter.WriteLine(line);
                }
                catch (Exception)
                {
                    // Logging must never take the program down.
                }
            }
        }
    }
}

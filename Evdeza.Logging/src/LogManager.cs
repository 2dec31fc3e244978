using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Evdeza.Logging.Logger;
using Evdeza.Logging.Util;

namespace Evdeza.Logging
{
    /// <summary>
    /// Entry point of the library: hands out the program's logger and the caller
    /// information that goes with each line.
    /// </summary>
    public static class LogManager
    {
        private static readonly Lazy<ILogger> _logger = new Lazy<ILogger>(() =>
            new TargetLogger(LoggingTarget.File, LogLevel.Info, DefaultLogFilePath()));

        /// <summary>
        /// The program's logger: a buffered file under the user's local application data
        /// folder (for an MSIX package, the package's own), shared by every caller.
        /// </summary>
        public static ILogger GetLogger()
        {
            return _logger.Value;
        }

        /// <summary>
        /// Caller information filled in by the compiler at the call site; call it with no
        /// arguments.
        /// </summary>
        public static CallerInfo GetCallerInfo([CallerMemberName] string memberName = "",
            [CallerFilePath] string filePath = "", [CallerLineNumber] int lineNumber = 0)
        {
            return new CallerInfo(memberName, filePath, lineNumber);
        }

        private static string DefaultLogFilePath()
        {
            string name = Assembly.GetEntryAssembly()?.GetName().Name ?? "Evdeza";
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Logs", name + ".log");
        }
    }
}

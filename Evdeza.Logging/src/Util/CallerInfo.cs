using System;

namespace Evdeza.Logging.Util
{
    /// <summary>
    /// Where a log line was written from, as the compiler gives it at the call site
    /// (see <see cref="LogManager.GetCallerInfo"/>), never read from the stack trace.
    /// </summary>
    public class CallerInfo
    {
        public CallerInfo(string methodName, string filePath, int lineNumber)
        {
            MethodName = methodName ?? string.Empty;
            FilePath = filePath ?? string.Empty;
            LineNumber = lineNumber;
            // The class is named after its file: "HomeViewModel.WebMessages.cs" and "HomeView.xaml.cs"
            // both hold pieces of the class before the first dot. The path may come from a
            // Windows build, so both separators are split on.
            string fileName = FilePath.Substring(FilePath.LastIndexOfAny(new[] { '/', '\\' }) + 1);
            int dot = fileName.IndexOf('.');
            ClassName = dot < 0 ? fileName : fileName.Substring(0, dot);
        }

        public string ClassName { get; }
        public string MethodName { get; }
        public string FilePath { get; }
        public int LineNumber { get; }
    }
}

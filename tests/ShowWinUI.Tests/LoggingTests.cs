/*
 * Tests CallerInfo and the file target end to end. Each test logs into its own temporary folder,
 * then flushes and reads the file back while the logger still holds it open.
 */
using System.Text.RegularExpressions;
using Evdeza.Logging;
using Evdeza.Logging.Logger;
using Evdeza.Logging.Util;
using Xunit;

namespace ShowWinUI.Tests
{
    public class LoggingTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets a fresh folder.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "ShowWinUI.Tests", Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // The logger keeps its file open, which Windows would refuse to delete.
            try { Directory.Delete(_dir, true); }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
        }

        [Fact]
        public void GetCallerInfo_NamesCallingMethodAndClassFromFileName()
        {
            // Called with no arguments, so the compiler fills in this method's name and this
            // file's path.
            CallerInfo info = LogManager.GetCallerInfo();

            Assert.Equal(nameof(GetCallerInfo_NamesCallingMethodAndClassFromFileName), info.MethodName);
            Assert.Equal(nameof(LoggingTests), info.ClassName);
        }

        [Fact]
        public void GetCallerInfo_TakesClassBeforeFirstDotOfWindowsPath()
        {
            // A backslash path and a file name with two dots: the class is the part before the
            // first dot.
            CallerInfo info = LogManager.GetCallerInfo("Load", @"C:\x\HomeViewModel.WebMessages.cs", 10);

            Assert.Equal("HomeViewModel", info.ClassName);
        }

        [Fact]
        public void Logger_DropsLinesBelowItsLevel()
        {
            string path = Path.Combine(_dir, "level.log");
            // At Error the Info line is dropped, so exactly one line reaches the file.
            var logger = new TargetLogger(LoggingTarget.File, LogLevel.Error, path);

            logger.Info(LogManager.GetCallerInfo(), "info line");
            logger.Error(LogManager.GetCallerInfo(), "error line");

            string line = Assert.Single(ReadLines(logger, path));
            Assert.EndsWith(": error line", line);
        }

        /// <summary>
        /// The first case passes no values, so its braces stay literal; the third has values that
        /// don't fit the braces, so they are appended.
        /// </summary>
        [Theory]
        [InlineData("bad {json}", "bad {json}")]
        [InlineData("count={0}", "count=5", 5)]
        [InlineData("bad {json}", "bad {json} 5", 5)]
        public void Logger_FormatsMessageOnlyWhenGivenValues(string msg, string expected, params object[] values)
        {
            string path = Path.Combine(_dir, "format.log");
            var logger = new TargetLogger(LoggingTarget.File, LogLevel.All, path);

            logger.Info(LogManager.GetCallerInfo(), msg, values);

            Assert.EndsWith(": " + expected, Assert.Single(ReadLines(logger, path)));
        }

        [Fact]
        public void FileTarget_WritesTimeLevelCallerAndMessageToGivenPath()
        {
            // The sub folder does not exist yet, so the first write has to create it.
            string path = Path.Combine(_dir, "sub", "app.log");
            var logger = new TargetLogger(LoggingTarget.File, LogLevel.Info, path);

            logger.Warning(LogManager.GetCallerInfo(), "saved");

            Assert.Matches(
                @"^\d{4}-\d{2}-\d{2} \d{2}:\d{2}:\d{2}\.\d{3} \[WARNING\] LoggingTests\.FileTarget_WritesTimeLevelCallerAndMessageToGivenPath: saved$",
                Assert.Single(ReadLines(logger, path)));
        }

        private static string[] ReadLines(TargetLogger logger, string path)
        {
            // The file target buffers its lines, so nothing is on disk until this flush.
            logger.Flush();
            // The logger still holds the file open for writing.
            using var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            using var reader = new StreamReader(stream);
            // RemoveEmptyEntries drops the empty piece after the newline that ends the last line.
            return reader.ReadToEnd().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}

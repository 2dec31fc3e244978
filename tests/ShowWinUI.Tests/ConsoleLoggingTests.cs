/*
 * Checks that the console target writes a complete line straight to Console.Out, by pointing
 * Console.Out at a StringWriter for the call.
 */
using Evdeza.Logging;
using Evdeza.Logging.Logger;
using Evdeza.Logging.Util;
using Xunit;

namespace ShowWinUI.Tests
{
    /// <summary>
    /// Tests that swap Console.Out, which is process-wide, so none run alongside other tests.
    /// </summary>
    [CollectionDefinition(nameof(ConsoleCollection), DisableParallelization = true)]
    public class ConsoleCollection { }

    /// <summary>
    /// Joins the collection that runs without parallelism, since Console.Out is shared by the whole
    /// process.
    /// </summary>
    [Collection(nameof(ConsoleCollection))]
    public class ConsoleLoggingTests
    {
        [Fact]
        public void ConsoleTarget_WritesLineToConsoleOut()
        {
            var logger = new TargetLogger(LoggingTarget.Console, LogLevel.Info);
            var output = new StringWriter();
            TextWriter original = Console.Out;
            Console.SetOut(output);
            try
            {
                logger.Error(LogManager.GetCallerInfo(), "to console");
            }
            finally
            {
                Console.SetOut(original);
            }

            // EndsWith skips the timestamp. The class name comes from this file's name, and the
            // trailing newline comes from WriteLine.
            Assert.EndsWith(" [ERROR] ConsoleLoggingTests.ConsoleTarget_WritesLineToConsoleOut: to console" + Environment.NewLine, output.ToString());
        }
    }
}

/*
 * Checks logging through log4net by reading events that LogCapture keeps in memory. Each test
 * filters the events by a logger name containing a fresh GUID, so events from other tests in the
 * same repository do not mix in. Lines renders each event as its level, its message and, when
 * present, "!" plus the exception message.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using ZendeBex.ILog;
using ZendeBex.Log;

namespace Octave.Tests.ZendeBex
{
    // Diagnostic logging through log4net.
    public class LoggingTests
    {
        private static string[] Lines(string loggerName, string repository = null) =>
            LogCapture.Events(repository).Where(e => e.LoggerName == loggerName)
                .Select(e => e.Level.Name + " " + e.RenderedMessage + (e.ExceptionObject == null ? "" : " !" + e.ExceptionObject.Message))
                .ToArray();

        /// <summary>
        /// A null repository uses log4net's default repository, while a name uses a separate
        /// repository created for it.
        /// </summary>
        [Theory]
        [InlineData(null)]
        [InlineData("octave-logging")]
        public void GetLogger_WritesEachLevelThroughLog4Net(string repository)
        {
            // Called first so the memory appender is attached before the logger writes; events
            // logged earlier would not be captured.
            LogCapture.Events(repository);
            var name = "Logging." + Guid.NewGuid().ToString("N");
            ILoggerFactory factory = new LoggerFactory();
            var logger = repository == null ? factory.GetLogger(name) : factory.GetLogger(name, repository);

            logger.Debug("d");
            logger.Info("i");
            logger.Warn("w");
            logger.Error("e", new InvalidOperationException("boom"));
            logger.Fatal("f", "Caller");

            // Messages are prefixed with the calling method's name. Fatal's extra argument
            // replaces that prefix with "Caller".
            Assert.Equal(new[]
            {
                "DEBUG GetLogger_WritesEachLevelThroughLog4Net: d",
                "INFO GetLogger_WritesEachLevelThroughLog4Net: i",
                "WARN GetLogger_WritesEachLevelThroughLog4Net: w",
                "ERROR GetLogger_WritesEachLevelThroughLog4Net: e !boom",
                "FATAL Caller: f",
            }, Lines(name, repository));
        }

        /// <summary>
        /// "abcdef" cut to 3 logs "abc" at WARN. A length of 10 keeps the whole message. A length
        /// of 0 logs nothing.
        /// </summary>
        [Theory]
        [InlineData("abcdef", 3, Level.Warning, "WARN S: abc")]
        [InlineData("abc", 10, Level.Fatal, "FATAL S: abc")]
        [InlineData("abc", 0, Level.Info, null)]
        public void Substring_LogsTheCutMessageAtTheGivenLevel(string message, int length, Level level, string expected)
        {
            LogCapture.Events();
            var name = "Logging." + Guid.NewGuid().ToString("N");
            // The last argument becomes the "S" prefix in the rendered line.
            new LoggerFactory().GetLogger(name, null).Substring(message, length, level, "S");

            Assert.Equal(expected == null ? new string[0] : new[] { expected }, Lines(name));
        }

        [Fact]
        public void ScopeTracer_WritesMatchingInAndOutLines()
        {
            LogCapture.Events();
            // ScopeTracer.Logger is static, so setting it here affects every later use of
            // ScopeTracer.
            ScopeTracer.Logger = new LoggerFactory().GetLogger("ScopeTracer", null);
            var token = Guid.NewGuid().ToString("N");

            // The super context is clipped to what is left after the start index.
            using (ScopeTracer.CreateTracer("xx" + token, 2, 1000, "Meter{0}", 1)) { }

            // The default repository holds events from all tests. The unique token picks out just
            // this tracer's entry and exit lines.
            var lines = LogCapture.Events().Select(e => e.RenderedMessage).Where(m => m.EndsWith(token)).ToArray();
            Assert.Equal(2, lines.Length);
            // "xx" is skipped by the start index of 2, and "Meter{0}" is formatted with 1. The Out
            // line must repeat the number captured from the In line.
            var match = Regex.Match(lines[0], @"^#(\d+) In: Meter1: " + token + "$");
            Assert.True(match.Success, lines[0]);
            Assert.Equal($"#{match.Groups[1].Value} Out: Meter1: {token}", lines[1]);
        }
    }
}

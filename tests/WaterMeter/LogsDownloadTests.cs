/*
 * Downloads the meter's four logs into a text file through a LogsDownloadManager from the kernel,
 * parses the file back into per-log rows, and clears the logs. The Download helper is shared by
 * both full downloads. A disconnected session must produce a failure state and no file.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Ninject;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.Communication.Service.Operations.MeterLogs;
using Octave.Tests.Communication;
using Octave.WaterMeter.MeterLogs;
using Xunit;

namespace Octave.Tests.WaterMeter
{
    /// <summary>Downloading the meter's logs into a file and clearing them (LogsDownloadManager as the program gets it).</summary>
    public class LogsDownloadTests
    {
        private static readonly string[] Names = { "First Log", "Second Log", "Flow Events Log", "System Events Log" };

        /// <summary>Downloads all four logs into a new file; gives the outcome and each log's rows (lines that start with a date).</summary>
        private static (bool Success, object State, string[][] Rows, string Text) Download(LogsDownloadManager manager)
        {
            // Each download gets its own temp folder, so the file read back is always the one this
            // call wrote.
            manager.PathFile = Path.Combine(MeterSession.TempFolder(), "logs.txt");
            var (success, state) = MeterSession.First<(bool, object)>(done => manager.DownloadLogs(true, true, true, true, _ => { }, (ok, s) => done((ok, s))));
            var text = File.ReadAllText(manager.PathFile);
            // Headings are matched as whole lines (Multiline with an optional \r for CRLF files).
            // Skip(1) drops any text before the first heading.
            var sections = Regex.Split(text, "^(?:" + string.Join("|", Names) + ")\r?$", RegexOptions.Multiline).Skip(1);
            // Only lines that start with a dd/dd/dd date and a digit count as rows. Spaces are
            // removed, so "05/03/24 12:00" becomes "05/03/2412:00" as in the expected strings.
            var rows = sections.Select(s => s.Split('\n').Where(l => Regex.IsMatch(l, @"^\d\d/\d\d/\d\d \d")).Select(l => l.Replace(" ", "").TrimEnd('\r')).ToArray()).ToArray();
            return (success, state, rows, text);
        }

        [Fact]
        public void DownloadLogs_WritesEachLogIntoTheFile_AndClearLogsEmptiesThem()
        {
            var meter = MeterSession.Connect();
            // The meter clock is set and saved so that, with LogTime.Meter, the hourly logs end at
            // 05/03/24 12:00.
            meter.RTCDateTime.SystemDateTime = new DateTime(2024, 3, 5, 12, 0, 0);
            Assert.Equal(ResponseStatus.Success, MeterSession.Save(meter));
            var manager = Meter.Kernel.Get<LogsDownloadManager>();
            manager.LogTime = LogTime.Meter;
            // European format writes dates day first, e.g. 5 March 2024 as 05/03/24.
            manager.LogFormat = LogFormat.European;
            manager.LogPrecision = 2;

            var (success, state, rows, text) = Download(manager);

            Assert.True(success);
            Assert.Equal(OperationExtendedStatus.Success, state);
            Assert.Equal(Names, Regex.Matches(text, "^[A-Z].* Log\r?$", RegexOptions.Multiline).Cast<Match>().Select(m => m.Value.TrimEnd('\r')));
            // Rows per log in heading order. For the first log, 48 hourly rows ending at 05/03
            // 12:00 start 47 hours earlier, at 03/03 13:00, which is the first row asserted next.
            Assert.Equal(new[] { 48, 24, 12, 6 }, rows.Select(r => r.Length));
            // Hourly data logs end at the meter's clock; the stand-in's values are 0.25 (i + 1)(log + 1), at precision 2.
            Assert.Equal(new[] { "03/03/2413:00\t0.0025\t0", "05/03/2412:00\t0.12\t0.0047" }, new[] { rows[0].First(), rows[0].Last() });
            Assert.Equal("05/03/2412:00\t0.12\t0.0023", rows[1].Last());

            // ClearLogs reports through a callback; First waits for its first response.
            var cleared = MeterSession.First<MeterResponseBase>(done => manager.ClearLogs(r => done(r)));
            (success, _, rows, text) = Download(manager);

            Assert.Equal(ResponseStatus.Success, cleared.ResponseStatus);
            Assert.True(success);
            // After clearing, every section has no dated row and shows a placeholder instead: two
            // sections one text, two the other.
            Assert.All(rows, r => Assert.Empty(r));
            Assert.Equal(2, Regex.Matches(text, @"\*\*\* NO LOGS \*\*\*").Count);
            Assert.Equal(2, Regex.Matches(text, @"\*\*\* NO EVENTS LOGS \*\*\*").Count);
        }

        [Fact]
        public void DownloadLogs_ReportsFailureAndWritesNothingWhenTheMeterDoesNotAnswer()
        {
            // With no session open, the download must fail before anything is written.
            MeterSession.Disconnect();
            var manager = Meter.Kernel.Get<LogsDownloadManager>();
            manager.PathFile = Path.Combine(MeterSession.TempFolder(), "logs.txt");

            var (success, state) = MeterSession.First<(bool, object)>(done => manager.DownloadLogs(true, true, true, true, _ => { }, (ok, s) => done((ok, s))));

            Assert.False(success);
            Assert.Equal(OperationExtendedStatus.Failure, state);
            // The file must not even be created when the meter does not answer.
            Assert.False(File.Exists(manager.PathFile));
        }
    }
}

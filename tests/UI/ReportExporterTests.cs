/*
 * Exports a report for a meter model to disk and checks the resulting zip. A fresh output folder
 * holds one CSV recording and one image. The success case expects the zip to contain the PDF and
 * the recording. When either file is missing, the export must report failure and write no zip.
 * Each test sets RecordingOutputFolderPath back to Ui.Folder in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ionic.Zip;
using Octave.Tests.Communication;
using Octave.UI.Properties;
using Octave.UI.Report;
using Xunit;

namespace Octave.Tests.UI
{
    // The report export (the PDF and the zip).
    public class ReportExporterTests
    {
        private static (bool Failed, string[] Zips) Export(string recording, string image)
        {
            // The model is taken from a connection and the link is then closed, so the export runs
            // without an open connection.
            var meter = Ui.Connect();
            Ui.Disconnect();
            var failed = Meter.Await<bool>(done => ReportExporter.Export(meter, e => done(e), ExportType.Disk, "Seen on site",
                new List<string> { recording }, new List<string> { image }));
            // Only zips ending in this suffix are counted, so a missing zip gives an empty array.
            return (failed, Directory.GetFiles(Ui.Settings.RecordingOutputFolderPath, "*_0000000000012345.zip"));
        }

        private static (string Recording, string Image) Files()
        {
            // The new folder becomes the recording output folder, so the zip is written next to
            // the two input files.
            var folder = Ui.Settings.RecordingOutputFolderPath = Path.Combine(Ui.Folder, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var recording = Path.Combine(folder, "recording.csv");
            File.WriteAllText(recording, "Time,Flow\n00:00:01,1.5\n");
            var image = Path.Combine(folder, "meter.png");
            File.WriteAllBytes(image, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg=="));
            return (recording, image);
        }

        [Fact]
        public void Export_ZipsTheReportPdfWithTheRecordings()
        {
            var (recording, image) = Files();
            try
            {
                var (failed, zips) = Export(recording, image);

                Assert.False(failed);
                using (var zip = ZipFile.Read(Assert.Single(zips)))
                {
                    // Entries are sorted before comparing, so their order inside the zip does not
                    // matter.
                    Assert.Equal(new[] { "Recording Logs/recording.csv", "Report.pdf" }, zip.EntryFileNames.OrderBy(n => n));
                    var pdf = new MemoryStream();
                    zip["Report.pdf"].Extract(pdf);
                    // The first four bytes must be the PDF header "%PDF".
                    Assert.StartsWith("%PDF", System.Text.Encoding.ASCII.GetString(pdf.ToArray(), 0, 4));
                    var csv = new MemoryStream();
                    zip["Recording Logs/recording.csv"].Extract(csv);
                    // The zipped recording must be byte-for-byte the CSV written by Files.
                    Assert.Equal(File.ReadAllBytes(recording), csv.ToArray());
                }
            }
            finally
            {
                Ui.Settings.RecordingOutputFolderPath = Ui.Folder;
            }
        }

        [Theory]
        [InlineData("recording")]
        [InlineData("image")]
        public void Export_WithAMissingFile_ReportsTheFailureAndWritesNoZip(string missing)
        {
            var (recording, image) = Files();
            try
            {
                // Only one of the two inputs is deleted, so each case checks that either file
                // missing fails the export.
                File.Delete(missing == "recording" ? recording : image);

                var (failed, zips) = Export(recording, image);

                Assert.True(failed);
                Assert.Empty(zips);
            }
            finally
            {
                Ui.Settings.RecordingOutputFolderPath = Ui.Folder;
            }
        }
    }
}

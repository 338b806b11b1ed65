using System;
using System.IO;
using System.Linq;
using System.Threading;
using Ninject;
using Octave.Tests.Communication;
using Octave.WaterMeter.MeterLogic.DataObjects;
using Octave.WaterMeter.Recording;
using Octave.WaterMeter.Security;
using Xunit;

namespace Octave.Tests.WaterMeter
{
    /// <summary>Recording through the kernel's RecordingManager; the stand-in writes the recording file.</summary>
    public class RecordingManagerTests
    {
        private static RecordingManager Manager => Meter.Kernel.Get<RecordingManager>();

        /// <summary>
        /// The stand-in heads its file with the type mask and interval it was started with: a distributor
        /// always records the output stream, and only auto mode has an interval (minutes, sent in seconds).
        /// </summary>
        [Theory]
        [InlineData(UserLevel.Administrator, RecordingType.DebugTrace | RecordingType.OutputStream, RecordingMode.Auto, "# mask=5 interval=300")]
        [InlineData(UserLevel.Distributor, RecordingType.DebugTrace, RecordingMode.Manual, "# mask=1 interval=-1")]
        public void StartRecording_RecordsAsConfigured_UntilStopped(UserLevel user, RecordingType type, RecordingMode mode, string header)
        {
            var folder = MeterSession.TempFolder();
            MeterSession.Connect();
            var configuration = new RecordingConfiguration(1000, 100, folder, "Rec", 5, mode, type, 1000, user);

            Assert.True(MeterSession.First<bool>(done => Manager.StartRecording(configuration, EventType.Short, ok => done(ok))));
            Assert.True(Manager.Recording);
            Thread.Sleep(800);
            Manager.StopRecording();
            Assert.False(Manager.Recording);
            Thread.Sleep(400);

            var file = Directory.GetFiles(folder, "Rec_*.txt").Single();
            var lines = File.ReadAllLines(file);
            Assert.Equal(header, lines[0]);
            Assert.True(lines.Length >= 3, "no line recorded");
            Thread.Sleep(600);
            Assert.Equal(lines.Length, File.ReadAllLines(file).Length);
        }

        [Fact]
        public void LoadLastRecordingOutput_ReturnsTheTextFilesOfTheNewestMinute()
        {
            var folder = MeterSession.TempFolder();
            string Make(string name, DateTime created)
            {
                var path = Path.Combine(folder, name);
                File.WriteAllText(path, "output");
                // Mono on Linux reports the earlier of the change and write times as the creation time.
                File.SetCreationTime(path, created);
                File.SetLastWriteTime(path, created);
                return path;
            }
            var minute = new DateTime(2024, 3, 5, 10, 15, 0);
            Make("earlier.txt", minute.AddSeconds(-1));
            var first = Make("first.txt", minute);
            var last = Make("last.txt", minute.AddSeconds(59));
            Make("other.csv", minute.AddMinutes(5));

            Assert.Equal(new[] { first, last }, Manager.LoadLastRecordingOutput(folder).OrderBy(p => p));
            Assert.Empty(Manager.LoadLastRecordingOutput(MeterSession.TempFolder()));
            Assert.Throws<DirectoryNotFoundException>(() => Manager.LoadLastRecordingOutput(Path.Combine(folder, "missing")));
        }
    }
}

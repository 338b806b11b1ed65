/*
 * Tests recording to files, the events mode, and which event objects reach the events callback. It
 * works through a signed-in Session or through Session.ConnectWithEvents, whose returned
 * collection gathers the received events. TestConfig.WaitFor polls where an event or file is
 * expected, and fixed sleeps are used only where an absence or a stopped change must be shown.
 * Each test that turns events mode on turns it off in finally, and the tests that change the meter
 * event type set it back to 2.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.Communication.Service.Operations.Get;
using Octave.Communication.Service.Operations.Recording;
using Octave.Communication.Service.Operations.Set;
using Octave.Tests.ZendeBex;
using Xunit;

namespace Octave.Tests.Communication
{
    // Recording, events mode, events through the callback, LCD update events.
    public class RecordingAndEventsTests
    {
        /// <summary>
        /// The folder and the base name "Recording" reappear in the asserted file name, and the
        /// final 7 is the event type the test then reads back.
        /// </summary>
        private static StartRecordingOperation StartRecording(string folder) =>
            Session.Execute(new StartRecordingOperation(1024, 4096, folder, 0xFF, 1, "Recording", 1000, 7));

        [Fact]
        public void Recording_WritesIntoTheFolderAndBaseNameSet_UntilStopped()
        {
            Session.SignIn();
            // A fresh GUID folder under the temp path keeps runs apart; finally deletes it
            // recursively.
            var folder = Path.Combine(Path.GetTempPath(), "octave-tests", Guid.NewGuid().ToString("N"));
            try
            {
                Assert.Equal(ResponseStatus.Success, StartRecording(folder).OperationStatus);
                // The event type chosen for the recording (7, extended long) is the one the meter sends.
                Assert.Equal(7, Session.Execute(new GetDisplaySettingsOperation()).MeterEventTypeDTO.EventType);
                // Waits until some file in the folder has more than four lines, not just until the
                // folder exists.
                TestConfig.WaitFor(() => Directory.Exists(folder) && Directory.GetFiles(folder).Any(f => File.ReadAllLines(f).Length > 4), "recorded lines");
                var file = Assert.Single(Directory.GetFiles(folder));
                // The name must be the base name, an underscore, eight digits, an underscore, six
                // digits and .txt.
                Assert.Matches(@"^Recording_\d{8}_\d{6}\.txt$", Path.GetFileName(file));
                // A start refused by the meter reports the meter's status, not that of the steps after it.
                Assert.Equal(ResponseStatus.AlreadyRecording, StartRecording(folder).OperationStatus);

                Assert.Equal(ResponseStatus.Success, Session.Execute(new StopRecordingOperation()).OperationStatus);
                // The length is taken after the stop and compared a second later; a larger file
                // would mean recording went on.
                var length = new FileInfo(file).Length;
                Thread.Sleep(1000);
                Assert.Equal(length, new FileInfo(file).Length);
            }
            finally
            {
                Session.SetEventsMode(false);
                SetEventType(2);
                // Events mode off and event type 2 run before the folder is deleted.
                if (Directory.Exists(folder)) Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void EventsMode_DeliversMeterEventsAndLcdUpdates_UntilTurnedOff()
        {
            var events = Session.ConnectWithEvents();

            Session.SetEventsMode(true);
            // Any of the three meter event classes counts, since the event type set on the meter
            // is not fixed by this test.
            TestConfig.WaitFor(() => events.Any(e => e is ShortMSIEvent || e is Full1HzMSIEvent || e is Full1HzExtendedMSIEvent), "a meter event");
            // The LCD timer alternates between an inactive update and one read from the (Octave) meter.
            TestConfig.WaitFor(() => events.OfType<LCDUpdateEvent>().Any(e => e.Active && !e.Sonata), "an active LCD update");
            TestConfig.WaitFor(() => events.OfType<LCDUpdateEvent>().Any(e => !e.Active), "an inactive LCD update");

            // After events are turned off, 1.5 s lets events still in transit arrive, the queue is
            // drained, and the next 2.5 s must bring nothing.
            Session.SetEventsMode(false);
            Thread.Sleep(1500);
            while (events.TryDequeue(out _)) { }
            Thread.Sleep(2500);
            Assert.Empty(events);
        }

        [Theory]
        [InlineData(2, EventObjectType.ShortMSI)]
        [InlineData(3, EventObjectType.Full1HzMSI)]
        [InlineData(7, EventObjectType.Full1HzExtendedMSI)]
        public void MeterEventType_SelectsTheEventThatReachesTheCallback(ushort eventType, EventObjectType expected)
        {
            var events = Session.ConnectWithEvents();
            try
            {
                Assert.Equal(ResponseStatus.Success, SetEventType(eventType));
                Session.SetEventsMode(true);
                // Waits for at least one event of the chosen type before inspecting the
                // collection.
                TestConfig.WaitFor(() => events.Any(e => e.EventObjectType == expected), expected + " events");

                var received = events.First(e => e.EventObjectType == expected);
                // Each event class has its own Agc1, so the chain reads it from the matching type;
                // the final cast throws if the event is none of the three.
                var agc = received is ShortMSIEvent s ? s.Agc1 : received is Full1HzMSIEvent f ? f.Agc1 : ((Full1HzExtendedMSIEvent)received).Agc1;
                Assert.Equal(120, agc);
                // Apart from LCD updates, only the chosen event type may have been received.
                Assert.DoesNotContain(events, e => e.EventObjectType != expected && e.EventObjectType != EventObjectType.LCDUpdate);
            }
            finally
            {
                Session.SetEventsMode(false);
                SetEventType(2);
            }
        }

        /// <summary>
        /// Builds the display Set with null for everything except the event type.
        /// </summary>
        private static ResponseStatus SetEventType(ushort eventType) =>
            Session.Execute(new SetDisplaySettingsOperation(null, new MeterEventTypeDTO { EventType = eventType }, null, null, null, null)).OperationStatus;
    }
}

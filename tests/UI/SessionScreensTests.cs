using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using Ionic.Zip;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.UI.Messages;
using Octave.UI.Messages.ProgressIndicatorMessages;
using Octave.UI.Messages.RecordingIndicatorMessages;
using Octave.UI.Messages.WaterMeterMessages;
using Octave.UI.ViewModel.ContentViewModels;
using Octave.UI.ViewModel.MainViewModels.MainView;
using Octave.WaterMeter.Recording;
using Octave.Tests.ZendeBex;
using Xunit;

namespace Octave.Tests.UI
{
    // The Reports screen's recording and report, and the way back to the welcome view
    // when the user disconnects or the meter's link is lost.
    public class SessionScreensTests
    {
        private const int CommTimeout = 6, Inactivity = 10001, EndLimitRec = 10002;

        private static void RaiseDriverEvent(int code) => StandIn.Hook<StandIn.RaiseEvent>("StandInRaiseEvent")(code);

        /// <summary>
        /// The user stops a recording from the recording indicator (UserStoppedRecordingMessage), or the meter
        /// ends it (EndLimitRec event, which also closes the indicator); either way the report the screen saves
        /// carries that recording's output. Both are raised on the tests' UI thread, where the program's handlers run.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Reports_RecordingStartedAndStopped_GoesIntoTheSavedReport(bool meterEndsIt)
        {
            var folder = Ui.Settings.RecordingOutputFolderPath = Path.Combine(Ui.Folder, Guid.NewGuid().ToString("N"));
            var indicator = new TaskCompletionSource<bool>();
            var exported = new TaskCompletionSource<bool>();
            Messenger.Default.Register<CloseRecordingIndicatorMessage>(this, _ => indicator.TrySetResult(true));
            Messenger.Default.Register<CloseProgressIndicatorMessage>(this, _ => exported.TrySetResult(true));
            var recorder = Ui.Get<RecordingManager>();
            Ui.Connect();
            var screen = Ui.Run(() => Ui.Get<ReportsViewModel>());
            try
            {
                Ui.Run(() => screen.StartRecordingCommand.Execute(null));
                Ui.Settle();
                Assert.True(recorder.Recording);
                TestConfig.WaitFor(() => Directory.GetFiles(folder).Any(f => File.ReadAllLines(f).Length > 3), "recorded lines");

                Ui.Run(() => { if (meterEndsIt) RaiseDriverEvent(EndLimitRec); else Messenger.Default.Send(new UserStoppedRecordingMessage()); });
                Ui.Settle();
                Assert.False(recorder.Recording);
                Assert.False(string.IsNullOrEmpty(screen.RecordingFinishedMessage));
                Assert.Equal(meterEndsIt, indicator.Task.IsCompleted);
                Ui.Run(() => screen.SaveReportCommand.Execute(null));

                Assert.True(exported.Task.Wait(30000), "the report was not saved");
                var recording = Path.GetFileName(Assert.Single(Directory.GetFiles(folder, "*.txt")));
                using (var zip = ZipFile.Read(Assert.Single(Directory.GetFiles(folder, "*_0000000000012345.zip"))))
                    Assert.Equal(new[] { "Recording Logs/" + recording, "Report.pdf" }, zip.EntryFileNames.OrderBy(n => n));
            }
            finally
            {
                Messenger.Default.Unregister(this);
                screen.Cleanup();
                if (recorder.Recording) recorder.StopRecording();
                Ui.Settings.RecordingOutputFolderPath = Ui.Folder;
                Ui.Disconnect();
            }
        }

        /// <summary>
        /// MeterServiceManager turns the driver's CommTimeout and Inactivity events into WaterMeterLostConnectionMessage;
        /// the main view answers it with the same Disconnect as its Disconnect button (MainViewUserControlViewModel
        /// holds a WPF GraphWindow, so it is not made under Mono: the test answers as it does), and a done
        /// Disconnect sends the main window back to the welcome view.
        /// </summary>
        [Theory]
        [InlineData(0)]
        [InlineData(CommTimeout)]
        [InlineData(Inactivity)]
        public void DisconnectAndLostConnection_GoBackToTheWelcomeView(int driverEvent)
        {
            var view = new TaskCompletionSource<MainViewType>();
            var disconnected = new TaskCompletionSource<ResponseStatus>();
            void Disconnect() => Ui.Manager.Disconnect(s => disconnected.TrySetResult(s));
            Messenger.Default.Register<MainWindowNavigationMessage>(this, m => view.TrySetResult(m.MainViewType));
            Messenger.Default.Register<WaterMeterLostConnectionMessage>(this, _ => Disconnect());
            Ui.Connect();
            var folder = Ui.Settings.ConfigurationFileFolder = Path.Combine(Ui.Folder, Guid.NewGuid().ToString("N"));
            try
            {
                Ui.Run(() => { if (driverEvent == 0) Disconnect(); else RaiseDriverEvent(driverEvent); });

                Assert.True(view.Task.Wait(30000), "the main window stayed on the main view");
                Assert.Equal((ResponseStatus.Success, MainViewType.WelcomeView), (disconnected.Task.Result, view.Task.Result));
                Assert.False(Ui.Manager.GetCurrentMeterCommService().IsConnected());
                Assert.Single(Directory.GetFiles(folder, "0000000000012345_Configuration_OFF_*"));
            }
            finally
            {
                Messenger.Default.Unregister(this);
                Ui.Settings.ConfigurationFileFolder = Ui.Folder;
                Ui.Disconnect();
            }
        }
    }

    /// <summary>
    /// The stand-in's test hooks (StandInRaiseEvent raises a driver event, StandInCount tells how often a command
    /// without data was carried out), from the library the program has loaded: the tests' assembly has no dllmap to it.
    /// </summary>
    internal static class StandIn
    {
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] public delegate void RaiseEvent(int code);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] public delegate int Count(string command);

        public static T Hook<T>(string name) where T : Delegate
        {
            var library = File.ReadLines("/proc/self/maps").Select(l => l.Split(' ').Last()).First(p => p.EndsWith("libOctaveComm.so"));
            return (T)Marshal.GetDelegateForFunctionPointer(dlsym(dlopen(library, 2), name), typeof(T));
        }

        [DllImport("libdl.so.2")] private static extern IntPtr dlopen(string file, int mode);
        [DllImport("libdl.so.2")] private static extern IntPtr dlsym(IntPtr handle, string name);
    }
}

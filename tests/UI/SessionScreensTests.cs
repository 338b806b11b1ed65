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
    // Issue 7, jobs 18 and 19: the Reports screen's recording and report, and the way back to the welcome view
    // when the user disconnects or the meter's link is lost.
    public class SessionScreensTests
    {
        private const int CommTimeout = 6, Inactivity = 10001, EndLimitRec = 10002;

        /// <summary>
        /// The stand-in's hook that raises a driver event (StandInRaiseEvent), taken from the library the program
        /// has loaded: the tests' assembly has no dllmap to it.
        /// </summary>
        private static void RaiseDriverEvent(int code)
        {
            var library = File.ReadLines("/proc/self/maps").Select(l => l.Split(' ').Last()).First(p => p.EndsWith("libOctaveComm.so"));
            var raise = dlsym(dlopen(library, 2), "StandInRaiseEvent");
            ((RaiseEvent)Marshal.GetDelegateForFunctionPointer(raise, typeof(RaiseEvent)))(code);
        }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] private delegate void RaiseEvent(int code);

        [DllImport("libdl.so.2")] private static extern IntPtr dlopen(string file, int mode);
        [DllImport("libdl.so.2")] private static extern IntPtr dlsym(IntPtr handle, string name);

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
}

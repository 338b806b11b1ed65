/*
 * Exercises the LCD test, logs and zero-flow calibration screens, plus the graph window, by
 * running their commands through Ui.Run and then reading the meter's state back. Most read-backs
 * disconnect and reconnect so the model comes from the meter again. The LCD test reads the work
 * mode straight from an exported function of the loaded libOctaveComm.so, found through
 * /proc/self/maps and libdl. Tests that change meter settings keep the earlier values and write
 * them back in finally. Those that register messenger handlers unregister them there, since the
 * meter, settings and messenger are shared across tests.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.Tests.Communication;
using Octave.UI.Messages;
using Octave.UI.Messages.WaterMeterMessages;
using Octave.UI.Properties;
using Octave.UI.ViewModel.ContentViewModels;
using Octave.UI.ViewModel.CustomControlsViewModel.GraphWindow;
using Octave.WaterMeter.MeterLogic;
using Octave.WaterMeter.MeterLogic.DataObjects;
using Octave.WaterMeter.MeterLogs;
using Octave.WaterMeter.ZeroFlowCalibration;
using Xunit;

namespace Octave.Tests.UI
{
    // LCD test, logs and zero-flow calibration, each through its screen's view model and
    // MeterServiceManager, read back from the meter.
    public class ToolScreensTests
    {
        /// <summary>
        /// A full disconnect and connect returns the water meter model as it is read on the new
        /// connection.
        /// </summary>
        private static IWaterMeter Reconnect()
        {
            Ui.Disconnect();
            return Ui.Connect();
        }

        /// <summary>
        /// Resolves the view model inside Ui.Run, the same way the screens' commands are run.
        /// </summary>
        private static T Screen<T>() => Ui.Run(() => Ui.Get<T>());

        /// <summary>
        /// Settle follows the command, so device calls it started have finished before the test
        /// reads results.
        /// </summary>
        private static void Execute(RelayCommand command)
        {
            Ui.Run(() => command.Execute(null));
            Ui.Settle();
        }

        /// <summary>
        /// Cdecl signature of the hook: it takes no arguments and returns the current work mode as
        /// an int.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] private delegate int LcdWorkMode();

        [DllImport("libdl.so.2")] private static extern IntPtr dlopen(string file, int mode);
        [DllImport("libdl.so.2")] private static extern IntPtr dlsym(IntPtr handle, string name);

        /// <summary>The LCD work mode the meter holds, from the stand-in's hook StandInLCDWorkMode in the library the program loaded.</summary>
        private static int MetersLcdMode()
        {
            // Scans the process's memory map for the already loaded libOctaveComm.so, taking the
            // path as the last space-separated field; First throws if no line ends with that name.
            var library = File.ReadLines("/proc/self/maps").Select(l => l.Split(' ').Last()).First(p => p.EndsWith("libOctaveComm.so"));
            // dlopen on a library that is already loaded returns a handle to that same instance,
            // so the hook sees the state the program's calls changed.
            return ((LcdWorkMode)Marshal.GetDelegateForFunctionPointer(dlsym(dlopen(library, 2), "StandInLCDWorkMode"), typeof(LcdWorkMode)))();
        }

        [Fact]
        public void LcdTest_EachButtonSetsItsWorkModeOnTheMeter()
        {
            Reconnect();
            var screen = Screen<LCDTestViewModel>();

            // Buttons are pressed in this order and the mode is read after each press, so the
            // array pairs each button with the mode it left.
            var modes = new[] { screen.TestAllOnCommand, screen.TestAllOffCommand, screen.TestOddCommand, screen.TestEvenCommand, screen.TestNormalCommand }
                .Select(button => { Execute(button); return MetersLcdMode(); }).ToArray();

            // All on, all off, odd and even give modes 1 to 4; normal returns the meter to 0.
            Assert.Equal(new[] { 1, 2, 3, 4, 0 }, modes);
            screen.Cleanup();
        }

        /// <summary>
        /// Names of LogsViewModel properties, accessed by reflection so each setting is changed and
        /// compared the same way.
        /// </summary>
        private static readonly string[] LogSettings =
        {
            "SelectedFirstLogMode", "SelectedSecondLogMode", "LeakageSelected", "ReverseFlowSelected", "DryPipeSelected", "FlowAlarmCutoffSelected",
            "WaterBurstSelected", "FreezeAlarmSelected", "LowBatterySelected", "CriticalChangeSelected", "MeasurementFailSelected", "ServiceRequiredSelected",
            "TamperDetectionSelected", "UnitsChangedSelected", "WatchdogSelected", "PSCommunicationErrorSelected", "PSLowPressureSelected", "PSHighPressureSelected",
        };

        /// <summary>
        /// A name with no matching public property makes GetProperty return null, and the call then
        /// throws NullReferenceException.
        /// </summary>
        private static object Setting(LogsViewModel screen, string name) => typeof(LogsViewModel).GetProperty(name).GetValue(screen);

        [Fact]
        public void Logs_EachSettingIsWrittenToTheMetersLogConfiguration_AndReadBack()
        {
            var before = Reconnect().LogParamConfig.ToDTO();
            var screen = Screen<LogsViewModel>();
            try
            {
                Ui.Run(() =>
                {
                    // Bool settings are inverted, and the two log modes are mapped through 1 -
                    // value, so 0 becomes 1 and 1 becomes 0.
                    foreach (var name in LogSettings)
                        typeof(LogsViewModel).GetProperty(name).SetValue(screen, Setting(screen, name) is bool on ? !on : (object)(LogMode)(1 - (int)Setting(screen, name)));
                    // Changes the first duration while keeping it within 1 to 59: 59 becomes 1 and
                    // 10 becomes 11.
                    screen.FirstLogDuration = (ushort)(screen.FirstLogDuration % 59 + 1);
                    // The second duration is increased by one.
                    screen.SecondLogDuration = (ushort)(screen.SecondLogDuration + 1);
                });
                Execute(screen.SaveChangesCommand);

                // The configuration is read after a reconnect, so the checks below compare the
                // edited screen against what the meter holds.
                var config = Reconnect().LogParamConfig;
                var shown = Screen<LogsViewModel>();
                Assert.Equal((screen.SelectedFirstLogMode, screen.FirstLogDuration, screen.SecondLogDuration), (config.FirstLog.Mode, config.FirstLog.Duration, config.SecondLog.Duration));
                // Leakage and low battery are checked against their mask bits in the flow and
                // system alarm fields.
                Assert.Equal(screen.LeakageSelected, config.LogFlowAlarm.Enable.HasFlag(LogFlowAlarmMask.Leakage));
                Assert.Equal(screen.LowBatterySelected, config.LogSysAlarm.Enable.HasFlag(LogSysAlarmMask.Battery));
                // Pairing each value with its name makes a failure show which setting differs on a
                // newly opened screen.
                Assert.All(LogSettings, name => Assert.Equal((name, Setting(screen, name)), (name, Setting(shown, name))));
                Assert.Equal((screen.FirstLogDuration, screen.SecondLogDuration), (shown.FirstLogDuration, shown.SecondLogDuration));
                shown.Cleanup();
            }
            finally
            {
                // The model is reset to the saved configuration and written back, so the meter
                // keeps its earlier log settings for later tests.
                Ui.Manager.GetCurrentWaterMeter().LogParamConfig.Update(before);
                Ui.Run(() => Ui.Manager.SetLogParamConfigSettings(false));
                Ui.Settle();
                screen.Cleanup();
            }
        }

        [Fact]
        public void Logs_AreDownloadedIntoTheChosenFolder_AndClearedOnTheMeter()
        {
            Reconnect();
            var screen = Screen<LogsViewModel>();
            var logsPath = Ui.Settings.MeterLogsPath;
            // Each download goes to a new folder, so exactly one LOGS file is expected there;
            // Single throws otherwise.
            string Download()
            {
                screen.FilePath = Path.Combine(Ui.Folder, Guid.NewGuid().ToString("N"), "logs");
                Execute(screen.DownloadLogsCommand);
                return File.ReadAllText(Directory.GetFiles(screen.FilePath, "0000000000012345_LOGS_*.txt").Single());
            }
            try
            {
                var full = Download();
                // ClearLogs asks first (a WPF question box); on Yes it clears through the kernel's LogsDownloadManager.
                var cleared = Meter.Await<MeterResponseBase>(done => Ui.Run(() => Ui.Get<LogsDownloadManager>().ClearLogs(r => done(r))));
                var empty = Download();

                // The chosen folder is also saved as the settings' MeterLogsPath; finally restores
                // and saves the earlier path.
                Assert.Equal(screen.FilePath, new Settings().MeterLogsPath);
                Assert.All(new[] { "First Log", "Second Log", "Flow Events Log", "System Events Log" }, name => Assert.Contains(name, full));
                Assert.Equal(ResponseStatus.Success, cleared.ResponseStatus);
                // Splitting on a marker that occurs twice yields three pieces, hence the minus one
                // when counting occurrences.
                Assert.Equal(2, empty.Split(new[] { "*** NO LOGS ***" }, StringSplitOptions.None).Length - 1);
                Assert.Equal(2, empty.Split(new[] { "*** NO EVENTS LOGS ***" }, StringSplitOptions.None).Length - 1);
                // The full download holds neither kind of marker.
                Assert.DoesNotContain("*** NO", full);
            }
            finally
            {
                Ui.Settings.MeterLogsPath = logsPath;
                Ui.Settings.Save();
                screen.Cleanup();
            }
        }

        /// <summary>
        /// The meter's last calibration event ends the run on an event thread, and the screen shows the results through the
        /// WPF dispatcher (Mono's Dispatcher.BeginInvoke is not implemented, which also stops that event's broadcast): the
        /// results are entered here as the meter's calibration events carry them, and written with the screen's Update.
        /// </summary>
        [Fact]
        public void ZeroFlowCalibration_RunsOnTheMeter_AndItsResultsAreWrittenToIt()
        {
            var calibration = Reconnect().CalibrationParametersMCU;
            // The meter's calibration values are kept so finally can write them back.
            var (dsos, dzc) = (calibration.DSOS, calibration.DZC);
            var screen = Screen<ZeroFlowCalibrationViewModel>();
            var events = new ConcurrentQueue<CalibrationCalculationEvent>();
            var ended = new ManualResetEventSlim();
            // Only calibration events are collected; the last one carries the final results.
            Messenger.Default.Register<WaterMeterEventReceivedMessage>(this, m => { if (m.Event is CalibrationCalculationEvent e) events.Enqueue(e); });
            // An EnableEventsMessage is taken as the sign that the calibration run has ended.
            Messenger.Default.Register<EnableEventsMessage>(this, m => ended.Set());
            try
            {
                // The run uses a temperature of 20 degrees and 3 cycles.
                Ui.Run(() => (screen.Temperature, screen.CycleNumber) = (20f, 3));
                Execute(screen.StartCalibrationCommand);
                Assert.True(ended.Wait(30000), "The calibration did not end");
                var results = events.Last().CalculationParameters;
                // The results are put on the screen with the result area shown, then UpdateCommand
                // writes them to the meter.
                Ui.Run(() => (screen.ResultDsos, screen.ResultDzc, screen.ResultContainerVisible) = (results.Speed, results.ZeroFlow, true));
                Execute(screen.UpdateCommand);

                // The stand-in's speed of sound at 20 degrees: 1402.4 + 5.04 T - 0.058 T^2.
                Assert.Equal((1480.0, 0.05f), (Math.Round(results.Speed, 2), results.ZeroFlow));
                // With T = 20 the formula above gives 1402.4 + 100.8 - 23.2 = 1480.0, and the
                // screen's own calculated value must come from the same helper.
                Assert.Equal(ZeroFlowCalibrationHelper.SOSForTemperature(20), screen.CalculatedSOS);
                // After a completed update the result area is hidden and nothing is left unsaved.
                Assert.False(screen.ResultContainerVisible || screen.IsDirty);
                calibration = Reconnect().CalibrationParametersMCU;
                var shown = Screen<ZeroFlowCalibrationViewModel>();
                // The values are read back after a reconnect and rounded, which absorbs the
                // float-to-double conversion.
                Assert.Equal((1480.0, 0.05), (Math.Round(calibration.DSOS, 2), Math.Round(calibration.DZC, 4)));
                Assert.Equal((1480.0, 0.05), (Math.Round(shown.Dsos, 2), Math.Round(shown.Dzc, 4)));
                shown.Cleanup();
            }
            finally
            {
                Messenger.Default.Unregister(this);
                // The saved values are written back as floats through the manager, waiting for its
                // status.
                Meter.Await<ResponseStatus>(done => Ui.Run(() => Ui.Manager.SetZeroFlowCalibrationResults((float)dsos, (float)dzc, s => done(s), false)));
                screen.Cleanup();
            }
        }

        /// <summary>The graph window's flow chart plots the volume flow of each full reading that MeterServiceManager passes on.</summary>
        [Fact]
        public void GraphWindow_PlotsTheVolumeFlowOfAFullReading()
        {
            // The view model is created inside Ui.Run so it receives the message sent below.
            var graph = Ui.Run(() => new GraphUserControlViewModel());
            try
            {
                // CalibFactor is set to a value different from VolFlow, so plotting the wrong
                // field fails the check.
                Ui.Run(() => Messenger.Default.Send(new WaterMeterEventReceivedMessage(new Full1HzMSIEvent { VolFlow = 7.5f, CalibFactor = 1.25f })));

                Assert.Equal(7.5, graph.FlowRateLastValue);
            }
            finally
            {
                // Cleanup unregisters the view model from the messenger, so later messages no
                // longer reach it.
                graph.Cleanup();
            }
        }
    }
}

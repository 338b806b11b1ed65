using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.Tests.Communication;
using Octave.Tests.WaterMeter;
using Octave.UI.Messages.ProgressIndicatorMessages;
using Octave.UI.ViewModel.ContentViewModels;
using Octave.WaterMeter.MeterLogic;
using Octave.WaterMeter.MeterLogic.DataObjects;
using Xunit;

namespace Octave.Tests.UI
{
    // The Memory (reset), special functions and totalizer screens' buttons, through
    // MeterServiceManager, WaterMeter, 008 and the stand-in. The success and error notices these calls show
    // (SystemNotification) are WPF windows, which Mono cannot show: they are not observed here.
    public class MaintenanceScreensTests
    {
        /// <summary>
        /// Runs a job on the meter the program signed in to and read (the login's role is what a restore signs in
        /// with again after the meter's reboot), then puts back the firmware and settings it had.
        /// </summary>
        private static void OnMeter(Action<IWaterMeter> job) => Ui.KeepingMeterSettings(() =>
        {
            MeterSession.Disconnect();
            Assert.Equal(ResponseStatus.Success, Meter.Await<ResponseStatus>(done =>
                Ui.Run(() => Ui.Manager.Login(new List<string> { "distrib1" }, (t, s) => done(s), false))));
            job(Ui.Connect());
        });

        private static T Screen<T>() where T : ContentViewModelBase => SettingsScreensTests.Screen<T>();

        /// <summary>Presses a screen's button and waits for the device calls it started.</summary>
        private static void Press(RelayCommand command)
        {
            Ui.Run(() => command.Execute(null));
            Ui.Settle();
        }

        /// <summary>Edits the program's meter model and writes it all to the meter (SetMeterData).</summary>
        private static void Write(Action<IWaterMeter> edit)
        {
            edit(Ui.Manager.GetCurrentWaterMeter());
            Assert.Equal(ResponseStatus.Success, Meter.Await<ResponseStatus>(done => Ui.Run(() => Ui.Manager.SetMeterData(s => done(s), false))));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Memory_SavedSettings_AreRestoredOntoTheMeterAndIntoTheModel(bool distributor) => OnMeter(meter =>
        {
            var screen = Screen<ResetViewModel>();
            Write(m => m.Geometry.Length = 321);
            Press(distributor ? screen.SaveDistributorCommand : screen.SaveFactoryCommand);
            Write(m => m.Geometry.Length = 328);

            Press(distributor ? screen.RestoreDistributorCommand : screen.RestoreFactoryCommand);
            screen.Cleanup();

            Assert.Equal(321, Ui.Manager.GetCurrentWaterMeter().Geometry.Length);
            Ui.Disconnect();
            Assert.Equal(321, Ui.Connect().Geometry.Length);
        });

        /// <summary>
        /// The reads fill the screen. The commands that leave nothing to read back are counted by the stand-in; the
        /// specific alarms reset also clears the screen's selection only when the meter took it.
        /// </summary>
        [Fact]
        public void SpecialFunctions_ReadTheMeter_AndItsCommandsAreCarriedOut() => OnMeter(meter =>
        {
            var screen = Screen<SpecialFunctionsViewModel>();
            var count = StandIn.Hook<StandIn.Count>("StandInCount");
            var commands = new[] { "DoAccelerometerCalibration", "ResetAlarms", "ResetSpecificAlarms", "Stage2Calibration" };
            var before = commands.Select(c => count(c)).ToArray();
            Ui.Run(() => { screen.Stage2Gain = 321; screen.AlarmLeakageSelected = screen.AlarmLowBatterySelected = true; });

            foreach (var button in new[] { screen.ReadAccelerometerCommand, screen.ReadPressureValueCommand, screen.CalibrateAccelerometerCommand,
                         screen.ResetAlarmsCommand, screen.ResetSpecificAlarmsCommand, screen.Stage2CalibrationCommand, screen.SetDflowStageTimeCommand })
                Press(button);
            screen.Cleanup();

            Assert.Equal(((byte?)0, (short?)0, (short?)0, (short?)1000), (screen.AccStateMachine, screen.AccelerometerX, screen.AccelerometerY, screen.AccelerometerZ));
            Assert.Equal(3f, screen.PressureValue);
            Assert.Equal(before.Select(n => n + 1), commands.Select(c => count(c)));
            Assert.False(screen.AlarmLeakageSelected || screen.AlarmLowBatterySelected);
            Ui.Disconnect();
            Assert.Equal(321, Ui.Connect().FlowStageTime.DflowStageTime);
        });

        /// <summary>The update's end is seen by the progress indicator closing; its outcome notice is a WPF window.</summary>
        [Fact]
        public void SpecialFunctions_FirmwareUpdate_RunsTheNewImageOnTheMeter() => OnMeter(meter =>
        {
            var closed = new TaskCompletionSource<bool>();
            Messenger.Default.Register<CloseProgressIndicatorMessage>(this, _ => closed.TrySetResult(true));
            var screen = Screen<SpecialFunctionsViewModel>();
            try
            {
                screen.ImageFilePath = MeterSession.FirmwareFile(4, 17, 1);
                Assert.True(screen.UpdateFirmWareEnabled);

                Press(screen.UpdateFirmWareCommand);

                Assert.True(closed.Task.Wait(30000), "the update did not finish");
                Ui.Disconnect();
                Assert.Equal("4.17.1", Ui.Connect().FWSoftwareVersion.Device.ToString());
            }
            finally
            {
                Messenger.Default.Unregister(this);
                screen.Cleanup();
            }
        });

        /// <summary>The simulation saved on the screen drives the meter's flow (1.5 m3/h without it), so the totalizer counts it.</summary>
        [Fact]
        public void Totalizer_ReadBackedUpAndReset_AndTheSimulatedFlowIsCounted_AndReadBack() => OnMeter(meter =>
        {
            var screen = Screen<TotalizerDataViewModel>();
            Press(screen.ReadVolumeTotalizerBackupCommand);
            var resets = screen.VolumeTotalizerBackupCounter;
            Press(screen.ResetAccumulationCommand);
            Press(screen.ReadVolumeTotalizerCommand);
            Press(screen.ReadVolumeTotalizerBackupCommand);
            Assert.InRange(screen.VolumeTotalizerPositive.Value, 0, 0.01);
            Assert.Equal((resets + 1, 0.0), (screen.VolumeTotalizerBackupCounter, Math.Round(screen.VolumeTotalizerBackupPositive.Value, 2)));

            Ui.Run(() => { screen.SimulationMode = SimulationMode.Simulator; screen.Flow = 3600; screen.PosVolume = 12; screen.NegVolume = 3; });
            Press(screen.SaveChangesCommand);
            var clock = Stopwatch.StartNew();
            Press(screen.ReadVolumeTotalizerCommand);
            var start = screen.VolumeTotalizerPositive.Value;
            Thread.Sleep(500);
            Press(screen.ReadVolumeTotalizerCommand);
            Assert.InRange(screen.VolumeTotalizerPositive.Value - start, 0.45, clock.Elapsed.TotalSeconds + 0.05);
            screen.Cleanup();
            Ui.Disconnect();
            Ui.Connect();
            var again = Screen<TotalizerDataViewModel>();
            again.Cleanup();
            Assert.Equal((SimulationMode.Simulator, 3600.0, 12.0, 3.0), (again.SimulationMode, again.Flow, again.PosVolume, again.NegVolume));
        });
    }
}

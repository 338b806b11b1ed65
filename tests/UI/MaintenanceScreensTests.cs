using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json.Linq;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.Communication.OctaveComm.Wrapper;
using Octave.Tests.Communication;
using Octave.Tests.WaterMeter;
using Octave.Tests.ZendeBex;
using Octave.UI.Messages.ProgressIndicatorMessages;
using Octave.UI.ViewModel.ContentViewModels;
using Octave.WaterMeter.MeterLogic;
using Octave.WaterMeter.MeterLogic.DataObjects;
using Xunit;

namespace Octave.Tests.UI
{
    // Issue 7, jobs 15-17: the Memory (reset), special functions and totalizer screens' buttons, through
    // MeterServiceManager, WaterMeter, 008 and the stand-in. The success and error notices these calls show
    // (SystemNotification) are WPF windows, which Mono cannot show: they are not observed here.
    public class MaintenanceScreensTests
    {
        /// <summary>
        /// Runs a job on the meter the program signed in to and read (the login's role is what a restore signs in
        /// with again after the meter's reboot), then puts back the firmware and settings it had.
        /// </summary>
        private static void OnMeter(Action<IWaterMeter> job)
        {
            MeterSession.Connect();
            var (configuration, functions) = (MeterSession.LastConfiguration, MeterSession.LastFunctions);
            MeterSession.Disconnect();
            try
            {
                Assert.Equal(ResponseStatus.Success, Meter.Await<ResponseStatus>(done =>
                    Ui.Run(() => Ui.Manager.Login(new List<string> { "distrib1" }, (t, s) => done(s), false))));
                job(Ui.Connect());
            }
            finally
            {
                Ui.Disconnect();
                var meter = MeterSession.Connect();
                meter.UpdateMeterConfiguration(configuration, functions);
                MeterSession.Save(meter);
                MeterSession.Disconnect();
            }
        }

        private static T Screen<T>() where T : ContentViewModelBase => Ui.Run(() => Ui.Get<T>());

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
        /// The reads fill the screen. The commands that leave nothing to read back are seen in the usage records the
        /// program posts to the data collector; they are pressed off the tests' UI thread, so the device call and the
        /// record's upload run on the thread pool as under WPF (on the UI thread the upload would wait for itself).
        /// </summary>
        [Fact]
        public void SpecialFunctions_ReadTheMeter_AndItsCommandsAreCarriedOut() => OnMeter(meter =>
        {
            var screen = Screen<SpecialFunctionsViewModel>();
            Ui.Run(() => screen.Stage2Gain = 321);
            Press(screen.ReadAccelerometerCommand);
            Press(screen.ReadPressureValueCommand);
            Press(screen.SetDflowStageTimeCommand);
            Assert.Equal(((byte?)0, (short?)0, (short?)0, (short?)1000), (screen.AccStateMachine, screen.AccelerometerX, screen.AccelerometerY, screen.AccelerometerZ));
            Assert.Equal(3f, screen.PressureValue);

            var user = Guid.NewGuid().ToString("N");
            (OctaveCommWrapper.Token, OctaveCommWrapper.UserName, OctaveCommWrapper.Userid) = ("job16-token", "job16", user);
            try
            {
                screen.AlarmLeakageSelected = screen.AlarmLowBatterySelected = true;
                JObject Record(string command) => Meter.Collector.Requests.Where(r => r.Body.Contains(user)).Select(r => JObject.Parse(r.Body))
                    .FirstOrDefault(r => (string)r["CommandName"] == command);
                foreach (var (button, command) in new[] { (screen.CalibrateAccelerometerCommand, "MSI_DOACCMCALIBRATION"), (screen.ResetAlarmsCommand, "MSI_RESET_ALARMS"),
                             (screen.ResetSpecificAlarmsCommand, "MSI_RESET_SPEC_ALARM"), (screen.Stage2CalibrationCommand, "MSI_SET_STAGE2") })
                {
                    button.Execute(null);
                    TestConfig.WaitFor(() => Record(command) != null, command);
                    Assert.Equal("Success", (string)Record(command)["CommandResult"]);
                }
                Console.WriteLine(Record("MSI_RESET_SPEC_ALARM"));
                TestConfig.WaitFor(() => !screen.AlarmLeakageSelected && !screen.AlarmLowBatterySelected, "the selection cleared after the reset");
            }
            finally
            {
                OctaveCommWrapper.Token = OctaveCommWrapper.UserName = OctaveCommWrapper.Userid = null;
                screen.Cleanup();
            }
            Ui.Disconnect();
            Assert.Equal(321, Ui.Connect().FlowStageTime.DflowStageTime);
        });
        /// <summary>The simulation saved on the screen drives the meter's flow, so the totalizer counts it.</summary>
        [Fact]
        public void Totalizer_SimulatedFlowIsCounted_BackedUpAndReset_AndTheSimulationIsReadBack() => OnMeter(meter =>
        {
            var screen = Screen<TotalizerDataViewModel>();
            Ui.Run(() => { screen.SimulationMode = SimulationMode.Simulator; screen.Flow = 3600; screen.PosVolume = 12; screen.NegVolume = 3; });
            Press(screen.SaveChangesCommand);

            Press(screen.ReadVolumeTotalizerCommand);
            var start = screen.VolumeTotalizerPositive.Value;
            Thread.Sleep(500);
            Press(screen.ReadVolumeTotalizerCommand);
            Press(screen.ReadVolumeTotalizerBackupCommand);
            var resets = screen.VolumeTotalizerBackupCounter;
            Assert.InRange(screen.VolumeTotalizerPositive.Value - start, 0.4, 2);
            Press(screen.ResetAccumulationCommand);
            Press(screen.ReadVolumeTotalizerCommand);
            Press(screen.ReadVolumeTotalizerBackupCommand);
            screen.Cleanup();

            Assert.InRange(screen.VolumeTotalizerPositive.Value, 0, 0.3);
            Assert.Equal(resets + 1, screen.VolumeTotalizerBackupCounter);
            Ui.Disconnect();
            Ui.Connect();
            var again = Screen<TotalizerDataViewModel>();
            again.Cleanup();
            Assert.Equal((SimulationMode.Simulator, 3600.0, 12.0, 3.0), (again.SimulationMode, again.Flow, again.PosVolume, again.NegVolume));
        });
    }
}

/*
 * Exercises maintenance commands on a signed-in meter session: volume and accumulator-counter
 * resets, saving and restoring factory or distributor settings, test mode, alarm resets and LCD
 * work mode. Each test signs in through Session first. It then drives Meter.Service either through
 * Session.Run, for commands that report through a completion delegate, or directly, for calls that
 * return a response. Most checks compare the command type and status echoed in each response. The
 * restore test depends on a fixed order: save, then change a setting, then restore, so the
 * restored value can only come from the saved copy.
 */
using System;
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.Communication.Service.DataObjects;
using Octave.Communication.Service.Delegates;
using Octave.Communication.Service.Operations.Get;
using Octave.Communication.Service.Operations.Set;
using Xunit;

namespace Octave.Tests.Communication
{
    // Reset volume and accumulator, factory and distributor save and restore, alarm resets, LCD work mode, test mode.
    public class MaintenanceTests
    {
        [Fact]
        public void ResetVolume_ZeroesTheTotalizer_AndResetAccumulatorCounter_ClearsTheResetCount()
        {
            Session.SignIn();

            // The reset runs before any read, so the totalizer read that follows must show the
            // zeroed volume.
            var reset = Session.Run<GeneralResponse>(Meter.Service.ResetVolume);
            var totalizer = Session.Run<GetVolumeTotalizerResponse>(Meter.Service.GetVolumeTotalizer).VolumeTotalizerDTO;
            // The backup counter is read after the reset but before the counter is cleared, so it
            // must still count the reset just made.
            var counted = Session.Run<GetVolumeTotalizerBackupResponse>(Meter.Service.GetVolumeTotalizerBackup).VolumeTotalizerBackupDTO;
            var cleared = Session.Run<GeneralResponse>(Meter.Service.ResetAccumulatorCounter);
            var after = Session.Run<GetVolumeTotalizerBackupResponse>(Meter.Service.GetVolumeTotalizerBackup).VolumeTotalizerBackupDTO;

            Assert.Equal((MeterCommandType.ResetAccumulation, ResponseStatus.Success), (reset.ResponseType, reset.ResponseStatus));
            // Positive plus negative volume must fall in [0, 0.01], compared as doubles, which
            // allows a small remainder rather than an exact zero.
            Assert.InRange(totalizer.DPositiveVolume + totalizer.DNegativeVolume, 0, 0.01);
            Assert.True(counted.Counter > 0);
            Assert.Equal((MeterCommandType.ResetAccumulatorCounter, ResponseStatus.Success), (cleared.ResponseType, cleared.ResponseStatus));
            // The same backup read as before the clear, now expected at exactly 0.
            Assert.Equal(0, after.Counter);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Restore_BringsBackTheSavedSettings_AndReloadsThemAfterTheReboot(bool distributor)
        {
            Session.SignIn();
            var saved = Session.Execute(new GetLogParamConfigOperation()).LogParamConfigDTO;
            // Two method groups have no common type for the conditional, so one side is cast to
            // the Action type that Session.Run takes.
            var save = Session.Run<GeneralResponse>(distributor ? (Action<SingleOperationCompletedDelegate>)Meter.Service.SaveDistributor : Meter.Service.SaveFactorySettings);
            Assert.Equal(ResponseStatus.Success, save.ResponseStatus);
            var duration = saved.FirstLog.Duration;
            // Duration changes only after the save, so the saved copy holds the old value; for
            // example, 60 becomes 67 here, and the restore must bring back 60.
            saved.FirstLog.Duration = (ushort)(duration + 7);
            Assert.Equal(ResponseStatus.Success, Session.Execute(new SetLogParamConfigOperation(saved)).OperationStatus);

            // Restore reports through a four-argument LoadMeterDataCompletionDelegate; the lambda
            // keeps only the status and configuration, and the progress callback ignores its
            // argument.
            var (status, configuration) = Meter.Await<(ResponseStatus, ConfigurationDTO)>(done =>
            {
                LoadMeterDataCompletionDelegate completed = (type, s, c, f) => done((s, c));
                if (distributor) Meter.Service.RestoreDistributor(_ => { }, completed);
                else Meter.Service.RestoreFactorySettings(_ => { }, completed);
            });

            Assert.Equal(ResponseStatus.Success, status);
            // Checked twice: once in the configuration the restore hands back, and once by a fresh
            // Get, which shows the meter itself holds the saved duration again.
            Assert.Equal(duration, configuration.LogParamConfigDTO.FirstLog.Duration);
            Assert.Equal(duration, Session.Execute(new GetLogParamConfigOperation()).LogParamConfigDTO.FirstLog.Duration);
        }

        [Fact]
        public void TestMode_IsSetAndReadBack_AndAlarmResetsAndLcdWorkModeAreAccepted()
        {
            Session.SignIn();
            // The finally block puts test mode back to 0 even when an assertion fails, so later
            // tests do not start in test mode.
            try
            {
                Assert.Equal(ResponseStatus.Success, Meter.Service.SetTestMode(1).ResponseStatus);
                Assert.Equal(1, Meter.Service.GetTestMode().TestModeDTO.State);
            }
            finally
            {
                Meter.Service.SetTestMode(0);
            }
            // This read is outside the try, so it checks that the reset in finally took effect.
            Assert.Equal(0, Meter.Service.GetTestMode().TestModeDTO.State);

            var alarms = Session.Run<GeneralResponse>(Meter.Service.ResetAlarms);
            var specific = Session.Run<GeneralResponse>(done => Meter.Service.ResetSpecificAlarms(
                new ResetSpecificAlarmDTO { FlowAlarm = new LogFlowAlarmDTO { Mask = 1 }, SysAlarms = new LogSysAlarmDTO { Mask = 4 } }, done));
            var lcd = Session.Run<GeneralResponse>(done => Meter.Service.SetLCDWorkMode(new LCDWorkModeDTO { Mode = 1 }, done));

            // Each response must echo the command type of its own call as well as report success.
            Assert.Equal((MeterCommandType.ResetAlarms, ResponseStatus.Success), (alarms.ResponseType, alarms.ResponseStatus));
            Assert.Equal((MeterCommandType.ResetSpecificAlarms, ResponseStatus.Success), (specific.ResponseType, specific.ResponseStatus));
            Assert.Equal((MeterCommandType.SetLCDWorkMode, ResponseStatus.Success), (lcd.ResponseType, lcd.ResponseStatus));
        }
    }
}

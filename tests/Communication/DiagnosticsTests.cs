/*
 * Checks the meter's diagnostic reads through the communication service: debug parameters, backup
 * parameters, the volume totalizer and its backup, the pressure value, and the LoRa module data
 * read when the output mode is switched. Each test first brings the shared connection to the state
 * it needs. It is left closed for calls that open and close their own connection, or signed in
 * through Session for single operations. The backup test also writes to the meter directly through
 * the native wrapper before reading. The LoRa test puts the original communication mode back in
 * finally.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.DataTypes.Lora;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.Communication.OctaveComm.Wrapper;
using Octave.Communication.OctaveComm.Wrapper.Structs;
using Octave.Communication.Service.DataObjects;
using Octave.Communication.Service.Operations.Get;
using Octave.Communication.Service.Operations.Set;
using Xunit;

namespace Octave.Tests.Communication
{
    // Debug parameters, backup parameters, totalizer and its backup, pressure value.
    public class DiagnosticsTests
    {
        /// <summary>
        /// Reads the backup over the service's own connection; progress reports are ignored, and
        /// the callback's status and configuration are returned as a pair.
        /// </summary>
        private static (ResponseStatus, ConfigurationDTO) ReadBackup(CancellationToken cancel) =>
            Meter.Await<(ResponseStatus, ConfigurationDTO)>(done =>
                Meter.Service.ReadBackupParameters(Meter.Connection, _ => { }, (t, s, c, f) => done((s, c)), cancel));

        [Fact]
        public void ReadDebugParameters_ConnectsReadsAndDisconnects_ReportingEachStep()
        {
            // The call is expected to open and close a connection itself, as the progress check
            // below shows, so a connection left open is closed first.
            if (Meter.Service.IsConnected()) Session.Disconnect();
            var progress = new List<MeterCommandType>();

            var (status, debug) = Meter.Await<(ResponseStatus, DebugExtParamsDTO)>(done =>
                Meter.Service.ReadDebugParameters(Meter.Connection, progress.Add, (t, s, d) => done((s, d))));

            Assert.Equal(ResponseStatus.Success, status);
            Assert.NotNull(debug);
            // Progress is reported once per step and in order: open, debug read, close.
            Assert.Equal(new[] { MeterCommandType.Connection, MeterCommandType.DebugParams, MeterCommandType.CloseConnection }, progress.ToArray());
            Assert.False(Meter.Service.IsConnected());
        }

        [Fact]
        public void ReadBackupParameters_ReadsTheMetersBackupIntoAConfiguration()
        {
            if (Meter.Service.IsConnected()) Session.Disconnect();

            // The display factor stands near the end of the backup, so the whole backup must be read.
            var device = OctaveCommWrapper.DefineConnection(3, 9600, 1, 0);
            // IsSonataMeter sets sonata through the ref argument; nonzero picks the Sonata backup
            // layout and zero the Octave one.
            int sonata = 0;
            OctaveCommWrapper.IsSonataMeter(device, ref sonata);
            // The field's byte offset in the matching backup struct is the address written to, so
            // the value lands where the backup read will find the display factor.
            var offset = (int)Marshal.OffsetOf(sonata != 0 ? typeof(NFC_DATA_BACKUP_SONATA) : typeof(NFC_DATA_BACKUP_OCTAVE), "Param_Display_Factor_NFC");
            // Two bytes of unmanaged memory hold the 16-bit value 1000 and are freed after the
            // write.
            var factor = Marshal.AllocHGlobal(2);
            Marshal.WriteInt16(factor, 1000);
            // A return of 0 is treated as a successful write.
            Assert.Equal(0, OctaveCommWrapper.VELMERA_WriteBackupParameters(device, offset, factor, 2));
            Marshal.FreeHGlobal(factor);
            // The direct connection is closed before the service opens its own.
            OctaveCommWrapper.CloseConnection(device);

            var (status, configuration) = ReadBackup(CancellationToken.None);

            Assert.Equal(ResponseStatus.Success, status);
            // The meter id and the display factor 1000 written above are both checked from the
            // same read.
            Assert.Equal(("0000000000012345", (ushort)1000), (configuration.DeviceIdDTO.FirstMeterId, configuration.DisplayFactorDTO.Multiplayer));
            Session.Disconnect();
        }

        [Fact]
        public void ReadBackupParameters_Cancelled_ReadsNothing()
        {
            if (Meter.Service.IsConnected()) Session.Disconnect();

            // With a token that is already cancelled, the read still reports Success but returns
            // no configuration.
            var (status, configuration) = ReadBackup(new CancellationToken(true));

            Assert.Equal(ResponseStatus.Success, status);
            Assert.Null(configuration);
            Session.Disconnect();
        }

        [Fact]
        public void VolumeTotalizer_GrowsWithTheFlow_AndItsBackupHoldsTheSameVolume()
        {
            Session.SignIn();

            var first = Session.Run<GetVolumeTotalizerResponse>(Meter.Service.GetVolumeTotalizer).VolumeTotalizerDTO;
            Thread.Sleep(500);
            // The two reads are half a second apart, so the sum of positive and negative volume
            // must have grown between them.
            var second = Session.Run<GetVolumeTotalizerResponse>(Meter.Service.GetVolumeTotalizer).VolumeTotalizerDTO;
            var backup = Session.Run<GetVolumeTotalizerBackupResponse>(Meter.Service.GetVolumeTotalizerBackup);

            Assert.True(second.DPositiveVolume + second.DNegativeVolume > first.DPositiveVolume + first.DNegativeVolume);
            Assert.Equal(ResponseStatus.Success, backup.ResponseStatus);
            // The backup is read after the second totalizer read, so it may exceed that read by up
            // to 0.01 but may not fall below it.
            Assert.InRange(backup.VolumeTotalizerBackupDTO.PosVolume, second.DPositiveVolume, second.DPositiveVolume + 0.01);
            Assert.InRange(backup.VolumeTotalizerBackupDTO.NegVolume, second.DNegativeVolume, second.DNegativeVolume + 0.01);
        }

        [Fact]
        public void PressureValue_IsReadFromTheMeter()
        {
            Session.SignIn();

            var pressure = Session.Run<GetPressureValueResponse>(Meter.Service.GetPressureValue);

            Assert.Equal(ResponseStatus.Success, pressure.ResponseStatus);
            Assert.Equal(3.0f, pressure.PressureValueDTO.Value);
        }
    }

    // LoRa information through the module tunnel.
    public class RadioTests
    {
        /// <summary>
        /// Only the communication mode is set; every other settings argument is null.
        /// </summary>
        private static SetSonataOutputSettingsOperation SetCommMode(CommunicationModeDTO mode) =>
            Session.Execute(new SetSonataOutputSettingsOperation(mode, null, null, null, null, null, null, null, null, null, null, null, null, null));

        [Fact]
        public void SelectingLoRa_ReadsTheModulesInfoOmsIdAndClockThroughTheTunnel()
        {
            Session.SignIn();
            // The current mode is saved so finally can put it back whatever the test's outcome.
            var original = Session.Execute(new GetOutputSettingsOperation()).CommunicationModeDTO;
            try
            {
                var lora = SetCommMode(new CommunicationModeDTO { Mode = CommunicationModeDTO.LoRa });

                Assert.Equal(ResponseStatus.Success, lora.OperationStatus);
                Assert.Equal("341200D07ED5B370", lora.LoraInfoDTOResult.Id);
                Assert.True(lora.LoraInfoDTOResult.HasOMS);
                Assert.Equal("D0001234", lora.LoraOMSParamsDTOResult.OMSID);
                var now = DateTime.Now;
                // The module's timestamp is checked against today's local date, with the year
                // reduced to its last two digits.
                Assert.Equal(((uint)now.Day, (uint)now.Month, (uint)now.Year % 100), (lora.LoraTimeStampDTOResult.Day, lora.LoraTimeStampDTOResult.Month, lora.LoraTimeStampDTOResult.Year));
                Assert.True(lora.CanUpdateLoRa());
            }
            finally
            {
                // Restoring the saved mode runs the same settings operation again, so the meter
                // leaves the test in its earlier mode.
                SetCommMode(original);
            }
        }
    }
}

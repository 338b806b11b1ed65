/*
 * Drives FirmWareUpdateManager through MeterSession.UpdateFirmware. A generated Intel-HEX image
 * for 4.18.3 is sent while its progress strings are collected, then a reconnect with octave: false
 * reads the running version without restoring 4.17.0. The finally reconnects with the restore for
 * later tests.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Octave.Tests.WaterMeter
{
    /// <summary>FirmWareUpdateManager.UpdateFirmWare from an Intel-HEX firmware file (the meter runs the image's version).</summary>
    public class FirmwareUpdateManagerTests
    {
        [Fact]
        public void UpdateFirmWare_SendsTheImageInBlocks_AndTheMeterRunsItsVersion()
        {
            var progress = new List<string>();
            try
            {
                MeterSession.Connect();

                Assert.True(MeterSession.UpdateFirmware(MeterSession.FirmwareFile(4, 18, 3, 300), progress));

                // 316 bytes go in 128-byte blocks; progress is each block's offset / 128.
                Assert.Equal(new[] { "0 %", "1 %", "2 %" }, progress);
                Assert.Equal("4.18.3", MeterSession.Connect(octave: false).FWSoftwareVersion.Device.ToString());
            }
            finally
            {
                MeterSession.Connect();
            }
        }

        [Fact]
        public void UpdateFirmWare_ReportsFailureForAMissingFile()
        {
            MeterSession.Connect();

            // The path lies inside a fresh temp folder where no image was written, so the update
            // reports false.
            Assert.False(MeterSession.UpdateFirmware(Path.Combine(MeterSession.TempFolder(), "missing.hex")));
        }
    }
}

/*
 * Tests firmware updates with generated Intel-HEX files. HexFile builds an image whose first 16
 * bytes follow the firmware header layout, and Record encodes each line with its checksum. Update
 * runs UpdateFirmWareOperation on the file, collects the values from the progress callback and
 * deletes the file. Both tests leave the meter on version 4.17.0, which the corrupt-file test
 * checks for.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.Communication.Service.Operations.FirmWare;
using Xunit;

namespace Octave.Tests.Communication
{
    public class FirmwareUpdateTests
    {
        /// <summary>Writes an Intel-HEX firmware image (16-byte header, then data) placed at 0x08000000 by an extended address record.</summary>
        internal static string HexFile(byte major, byte minor, byte revision, int length = 300)
        {
            // Filler byte i is i * 7 modulo 256; the first 16 bytes are then overwritten with the
            // header.
            var image = Enumerable.Range(0, length).Select(i => (byte)(i * 7)).ToArray();
            BitConverter.GetBytes((ushort)0xC0DE).CopyTo(image, 0);
            image[2] = 0x5A;
            image[3] = 0x01;
            BitConverter.GetBytes((uint)length).CopyTo(image, 4);
            // Bytes 8 to 10 take the version, and dummy and the four reserved bytes (11 to 15) are
            // zero.
            new byte[] { major, minor, revision, 0, 0, 0, 0, 0 }.CopyTo(image, 8);
            // A type 04 record holding 08 00 puts the data base at 0x08000000.
            var lines = new List<string> { Record(0, 4, new byte[] { 0x08, 0x00 }) };
            // One data record per 16 bytes, addressed from 0; 300 bytes give 19 records, the last
            // holding 12 bytes.
            for (var at = 0; at < length; at += 16)
            {
                lines.Add(Record(at, 0, image.Skip(at).Take(16).ToArray()));
            }
            lines.Add(":00000001FF");
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".hex");
            File.WriteAllLines(path, lines);
            return path;
        }

        private static string Record(int address, byte type, byte[] data)
        {
            var bytes = new[] { (byte)data.Length, (byte)(address >> 8), (byte)address, type }.Concat(data).ToList();
            // The checksum is the two's complement of the byte sum, so all bytes of the record add
            // to 0 modulo 256.
            bytes.Add((byte)-bytes.Sum(b => b));
            // BitConverter.ToString gives uppercase hex pairs joined by dashes, and the dashes are
            // removed.
            return ":" + BitConverter.ToString(bytes.ToArray()).Replace("-", "");
        }

        /// <summary>Updates the meter's firmware from a HEX image of the given version; returns the operation and its progress reports.</summary>
        internal static (UpdateFirmWareOperation Operation, List<int> Progress) Update(string hexFile)
        {
            MeterOps.Connected();
            var progress = new List<int>();
            try
            {
                return (MeterOps.Run(new UpdateFirmWareOperation(hexFile, progress.Add)), progress);
            }
            finally
            {
                // The file is deleted even when the operation throws.
                File.Delete(hexFile);
            }
        }

        private static (int, int, int) MeterVersion()
        {
            var version = MeterOps.Load().Configuration.FWSoftwareVersionDTO.DeviceVersionDTO;
            return (version.Major, version.Minor, version.Build);
        }

        [Fact]
        public void UpdateFirmWareOperation_SendsTheHexImageInBlocks_AndTheMeterRunsItsVersion()
        {
            try
            {
                var (operation, progress) = Update(HexFile(4, 2, 9));

                Assert.Equal(ResponseStatus.Success, operation.OperationStatus);
                // 300 bytes make three 128-byte parts, reported as 0, 1 and 2.
                Assert.Equal(new[] { 0, 1, 2 }, progress);
                var configuration = MeterOps.Load().Configuration;
                var version = configuration.FWSoftwareVersionDTO.DeviceVersionDTO;
                Assert.Equal((4, 2, 9), (version.Major, version.Minor, version.Build));
                Assert.NotNull(configuration.Table3ParametersDTO);
                Assert.Null(configuration.Table3ExParametersDTO);
            }
            finally
            {
                // Puts the meter back on 4.17.0 even if the checks above fail.
                Assert.Equal(ResponseStatus.Success, Update(HexFile(4, 17, 0)).Operation.OperationStatus);
            }
            Assert.Equal((4, 17, 0), MeterVersion());
        }

        [Fact]
        public void UpdateFirmWareOperation_FailsOnACorruptHexFile_AndLeavesTheFirmware()
        {
            var hexFile = HexFile(4, 99, 0);
            var lines = File.ReadAllLines(hexFile);
            // Index 9 of the first data record is its first data digit (after ':', count, address
            // and type), so swapping it between 0 and 1 breaks the checksum.
            lines[1] = lines[1].Remove(9, 1).Insert(9, lines[1][9] == '0' ? "1" : "0");
            File.WriteAllLines(hexFile, lines);

            var (operation, progress) = Update(hexFile);

            Assert.Equal(ResponseStatus.Failure, operation.OperationStatus);
            Assert.Empty(progress);
            Assert.Equal((4, 17, 0), MeterVersion());
        }
    }
}

/*
 * Turns an Intel-HEX firmware file into one flat byte image and splits it for sending. Load calls
 * ReadIntelHex, which collects data bytes by absolute address in a sorted map and hands it to
 * ToImage to flatten from the lowest address. Load then reads the 16-byte header from the start of
 * the image and cuts the whole image, header included, into 128-byte parts padded with 0xFF.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Octave.Infra.Fota
{
    /// <summary>
    /// A firmware image read from an Intel-HEX file. The image starts with its 16-byte header
    /// (little-endian): CRC (2), image ID high and low (1 + 1), length (4), major, minor, revision,
    /// dummy (1 each) and 4 reserved bytes. Parts split the whole image into blocks of 128 bytes.
    /// </summary>
    public class FirmwareImageFile
    {
        private const int PartSize = 128;
        private const int HeaderSize = 16;

        public ushort ImageHaderCrc { get; private set; }
        public byte imgID_H { get; private set; }
        public byte imgID_L { get; private set; }
        public uint img_len { get; private set; }
        public byte major { get; private set; }
        public byte minor { get; private set; }
        public byte revision { get; private set; }
        public byte dummy { get; private set; }
        public byte[] reserved { get; private set; }
        public List<FirmwareImagePart> Parts { get; } = new List<FirmwareImagePart>();

        public static FirmwareImageFile Load(string path)
        {
            var image = ReadIntelHex(path);
            // An empty file, or one with no data records, gives a zero-length image from ToImage,
            // so it fails here rather than in the BitConverter reads below.
            if (image.Length < HeaderSize)
            {
                throw new InvalidDataException($"Firmware image {path} is shorter than its header");
            }

            var file = new FirmwareImageFile
            {
                ImageHaderCrc = BitConverter.ToUInt16(image, 0),
                imgID_H = image[2],
                imgID_L = image[3],
                img_len = BitConverter.ToUInt32(image, 4),
                major = image[8],
                minor = image[9],
                revision = image[10],
                dummy = image[11],
                reserved = new byte[4]
            };
            Array.Copy(image, 12, file.reserved, 0, 4);

            // Parts start at offset 0, so the header travels in the first part; a 300-byte image
            // gives parts at 0, 128 and 256 with lengths 128, 128 and 44.
            for (var offset = 0; offset < image.Length; offset += PartSize)
            {
                var length = Math.Min(PartSize, image.Length - offset);
                var data = new byte[PartSize];
                // Fills the tail with 0xFF before the copy, and the copy overwrites only the first
                // length bytes; in the 44-byte part, bytes 44 to 127 stay 0xFF.
                for (var i = length; i < PartSize; i++)
                {
                    data[i] = 0xFF;
                }
                Array.Copy(image, offset, data, 0, length);
                // Only the final part reaches image.Length, so exactly one part gets LastPart 1.
                file.Parts.Add(new FirmwareImagePart
                {
                    LastPart = offset + length >= image.Length ? 1 : 0,
                    offset = (uint)offset,
                    length = length,
                    data = data
                });
            }

            return file;
        }

        /// <summary>
        /// Reads the data records (types 00, 02 and 04) into one image that starts at the lowest
        /// address; gaps are filled with 0xFF as in erased flash.
        /// </summary>
        private static byte[] ReadIntelHex(string path)
        {
            var memory = new SortedDictionary<uint, byte>();
            uint baseAddress = 0;
            foreach (var rawLine in File.ReadAllLines(path))
            {
                var line = rawLine.Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                // A record needs ':' plus at least five bytes (count, two address bytes, type and
                // checksum), which is 11 characters, and an odd length so that the digits after
                // the colon form whole bytes.
                if (line[0] != ':' || line.Length < 11 || line.Length % 2 == 0)
                {
                    throw new InvalidDataException($"Bad Intel-HEX record: {line}");
                }

                var record = new byte[(line.Length - 1) / 2];
                byte sum = 0;
                for (var i = 0; i < record.Length; i++)
                {
                    record[i] = byte.Parse(line.Substring(1 + 2 * i, 2), NumberStyles.HexNumber);
                    // The byte sum wraps modulo 256; in a valid record all bytes, checksum
                    // included, add to 0, as 00 00 00 01 FF do in the end record.
                    sum += record[i];
                }
                var count = record[0];
                if (sum != 0 || record.Length != count + 5)
                {
                    throw new InvalidDataException($"Bad Intel-HEX record: {line}");
                }

                var address = (uint)(record[1] << 8 | record[2]);
                // Record types other than 00, 01, 02 and 04 still pass the checksum and length
                // checks but are otherwise ignored.
                switch (record[3])
                {
                    case 0x00:
                        for (var i = 0; i < count; i++)
                        {
                            memory[baseAddress + address + (uint)i] = record[4 + i];
                        }
                        break;
                    case 0x01:
                        // The end-of-file record stops reading, so lines after it are never
                        // checked.
                        return ToImage(memory);
                    case 0x02:
                        // Extended segment address: the value times 16, so 10 00 gives base
                        // 0x10000.
                        baseAddress = (uint)(record[4] << 8 | record[5]) << 4;
                        break;
                    case 0x04:
                        // Extended linear address: 08 00 gives base 0x08000000.
                        baseAddress = (uint)(record[4] << 8 | record[5]) << 16;
                        break;
                }
            }

            return ToImage(memory);
        }

        private static byte[] ToImage(SortedDictionary<uint, byte> memory)
        {
            if (memory.Count == 0)
            {
                return new byte[0];
            }

            var first = memory.Keys.First();
            // The size spans the lowest to the highest address, gaps included; data from
            // 0x08000000 to 0x0800012B gives 300 bytes.
            var image = new byte[memory.Keys.Last() - first + 1];
            for (var i = 0; i < image.Length; i++)
            {
                image[i] = 0xFF;
            }
            foreach (var item in memory)
            {
                image[item.Key - first] = item.Value;
            }
            return image;
        }
    }

    /// <summary>
    /// One block of the image: data always holds 128 bytes, of which the first length are the image.
    /// </summary>
    public class FirmwareImagePart
    {
        public int LastPart { get; set; }
        public uint offset { get; set; }
        public int length { get; set; }
        public byte[] data { get; set; }
    }
}

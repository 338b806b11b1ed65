/*
 * Holds one image data packet, with its offset, length, data and last-package flag. It builds the
 * native IMAGE_PCK_DATA_NFC struct from them.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;
using System.Linq.Expressions;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class ImagePacketDataDTO
    {
        public int LastPackage { get; set; }

        public uint offset { get; set; }

        public ushort length { get; set; }

        public byte[] data { get; set; }

        /// <summary>
        /// The data array is handed over by reference, not copied.
        /// </summary>
        internal IMAGE_PCK_DATA_NFC ToStruct()
        {
            return new IMAGE_PCK_DATA_NFC
            {
                LastPackage = LastPackage,
                data = data,
                length = length,
                offset = offset
            };
        }
    }
}

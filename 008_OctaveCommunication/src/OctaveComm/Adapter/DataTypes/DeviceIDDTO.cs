/*
 * Converts a device identity between the native struct, which holds two identifiers as byte
 * arrays, and a DTO with strings, using StringHelper in both directions. HexBytesToULong
 * separately parses 16 bytes of ASCII hex text into a number.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;
using System;
using System.Text;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class DeviceIDDTO
    {        
        public string FirstMeterId { get; set; }

        public string PCB_Id { get; set; }

        public char Type { get; set; }

        public uint CalibrationDate { get; set; }

        internal static DeviceIDDTO From(DEV_ID pFwId)
        {
            return new DeviceIDDTO()
            {
                FirstMeterId = StringHelper.ToString(pFwId.FirstMeterID, pFwId.FirstMeterID.Length),
                PCB_Id = StringHelper.ToString(pFwId.pcb_id, pFwId.pcb_id.Length),
                Type = pFwId.type,
                CalibrationDate = pFwId.calib_date
            };
        }
        
        /// <summary>
        /// Fixed sizes of 16 and 19 bytes are requested here while From reads the full struct
        /// arrays, so these numbers must match the struct layout.
        /// </summary>
        internal DEV_ID ToStruct()
        {
            return new DEV_ID()
            {
                FirstMeterID = StringHelper.ToByteArry(this.FirstMeterId, 16),
                pcb_id = StringHelper.ToByteArry(this.PCB_Id, 19),
                type = Type,
                calib_date = CalibrationDate
            };
        }

        public static ulong HexBytesToULong(byte[] hexBytes)
        {
            if (hexBytes == null)
            {
                throw new ArgumentNullException(nameof(hexBytes));
            }

            if (hexBytes.Length != 16)
            {
                throw new ArgumentException("Byte array must be exactly 16 bytes long.", nameof(hexBytes));
            }

            // Sixteen hex digits hold at most 64 bits, so a valid input always fits in a ulong.
            // For example, the ASCII text 000000000000001F parses to 31, and a non-hex character
            // throws FormatException.
            string hexString = Encoding.ASCII.GetString(hexBytes);
            return ulong.Parse(hexString, System.Globalization.NumberStyles.HexNumber);
        }

    }

}

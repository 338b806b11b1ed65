/*
 * Represents the MODBUS_MBUS_PULSES part of the interface: pulse mode, pulse width, unit and
 * resolution. From and ToStruct map each struct field to the matching property, dropping the uch
 * and ush prefixes, and copy values unchanged.
 */
using ZendeBex.Log;
using Wrapper = Octave.Communication.OctaveComm.Wrapper;
using Newtonsoft.Json.Linq;
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class ModbusMbusPulsesDTO
    {
        internal static ModbusMbusPulsesDTO From(MODBUS_MBUS_PULSES pDataStruct)
        {
            return new ModbusMbusPulsesDTO()
            {
                Resolution = pDataStruct.Resolution,
                PulseMode = pDataStruct.uchPulseMode,
                Unit = pDataStruct.uchUnit,
                PulseWidth = pDataStruct.ushPulseWidth,
            };
        }

        public byte PulseMode { get; set; }
        public ushort PulseWidth { get; set; }
        public byte Unit { get; set; }
        public ushort Resolution { get; set; }



        /// <summary>
        /// Each field must be listed in both From and ToStruct to survive a round trip; Resolution
        /// keeps its name on both sides while the other three are renamed.
        /// </summary>
        internal MODBUS_MBUS_PULSES ToStruct()
        {
            return new MODBUS_MBUS_PULSES()
            {
                Resolution = this.Resolution,
                uchPulseMode = this.PulseMode,
                uchUnit = this.Unit,
                ushPulseWidth = this.PulseWidth
            };
        }
    }
}

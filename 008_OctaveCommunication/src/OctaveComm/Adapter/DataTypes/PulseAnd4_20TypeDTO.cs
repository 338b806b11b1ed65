/*
 * Exposes the module type byte of PULSE_AND_4_20mA_Handler_Type as Type. From reads ModuleType and
 * ToStruct writes it into a new struct, with no check on which values are allowed.
 */
using ZendeBex.Log;
using System;
using Wrapper = Octave.Communication.OctaveComm.Wrapper;
using Newtonsoft.Json.Linq;
using Octave.Communication.OctaveComm.Wrapper.Structs;
namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class PulseAnd4_20TypeDTO
    {
        internal static PulseAnd4_20TypeDTO From(PULSE_AND_4_20mA_Handler_Type pDataStruct)
        {
            return new PulseAnd4_20TypeDTO()
            {
                Type = pDataStruct.ModuleType
            };
        }

        public byte Type { set; get; }
        internal PULSE_AND_4_20mA_Handler_Type ToStruct()
        {
            return new PULSE_AND_4_20mA_Handler_Type()
            {
                ModuleType = this.Type,
            };
        }
    }
}

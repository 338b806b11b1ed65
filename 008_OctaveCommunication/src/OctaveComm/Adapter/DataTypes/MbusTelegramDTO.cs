/*
 * Carries the single 32-bit value of an MBUS_TELEGRAM struct under the name Mask and copies it
 * unchanged in From and ToStruct. MbusAdvancedCnfgDTO uses it for its nested telegram.
 */
using ZendeBex.Log;
using System;
using Wrapper = Octave.Communication.OctaveComm.Wrapper;
using Newtonsoft.Json.Linq;
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class MbusTelegramDTO
    {
        public UInt32 Mask { get; set; }

	    public MbusTelegramDTO() { }

        internal static MbusTelegramDTO From(MBUS_TELEGRAM pDataStructure)
        {
            return new MbusTelegramDTO
            {
                Mask = pDataStructure.value
            };
        }

        internal MBUS_TELEGRAM ToStruct()
        {
            return new MBUS_TELEGRAM()
            {
                value = this.Mask
            };
        }

    }
}

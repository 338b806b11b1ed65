/*
 * Wraps the MBUS_ADVANCE_CNFG struct as a device id plus a telegram mask object. The telegram part
 * is handed to MbusTelegramDTO in both directions.
 */
using ZendeBex.Log;
using System;
using Wrapper = Octave.Communication.OctaveComm.Wrapper;
using Newtonsoft.Json.Linq;
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class MbusAdvancedCnfgDTO
    {
        public MbusTelegramDTO MbusTelegramDTO { get; set; }
        public UInt32 DeviceId { get; set; }
        public MbusAdvancedCnfgDTO() { }

        internal static MbusAdvancedCnfgDTO From(MBUS_ADVANCE_CNFG pDataStructure)
        {
            return new MbusAdvancedCnfgDTO
            {
                DeviceId = pDataStructure.deviceID,
                MbusTelegramDTO = MbusTelegramDTO.From(pDataStructure.mbusTelegram)
            };
        }

        /// <summary>
        /// MbusTelegramDTO must be set before this call, or the nested ToStruct throws. spare1 and
        /// spare2 are always written as zero, whatever the struct read earlier held.
        /// </summary>
        internal MBUS_ADVANCE_CNFG ToStruct()
        {
            return new MBUS_ADVANCE_CNFG()
            {
                mbusTelegram = MbusTelegramDTO.ToStruct(),
                deviceID = this.DeviceId,
                spare1 = 0,
                spare2 = 0,
            };
        }
    }
}

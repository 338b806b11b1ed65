/*
 * Converts MODBUS_MBUS_PARAM to an object and back. The struct holds an alarm enable value, a time
 * update mode, an alarm interval and two RTC alarm times. The enable value becomes an AlarmDef,
 * and the two times go through RTCTimeDTO.
 */
using ZendeBex.Log;
using Wrapper = Octave.Communication.OctaveComm.Wrapper;
using Newtonsoft.Json.Linq;
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class ModbusMbusParametersDTO
    {
        public AlarmDef eAlarmEnable { get; set; }
        public byte UCHTimeUpdateMode { get; set; }
        public byte EachAlarmMinutes { get; set; }
        public RTCTimeDTO  FirstAlarm { get; set; }
        public RTCTimeDTO SecondAlarm { get; set; }

        public ModbusMbusParametersDTO()
        {

        }

        /// <summary>
        /// The raw uAlarmEnable number is cast straight to AlarmDef, so a number with no named
        /// member still yields an AlarmDef holding that number.
        /// </summary>
        internal static ModbusMbusParametersDTO From(MODBUS_MBUS_PARAM pDataStructure)
        {
            return new ModbusMbusParametersDTO()
            {
                eAlarmEnable = (AlarmDef)pDataStructure.uAlarmEnable,
                UCHTimeUpdateMode=pDataStructure.ushTimeUpdateMode,
                EachAlarmMinutes = pDataStructure.EachAlarm_Minutes,
                FirstAlarm = RTCTimeDTO.From(pDataStructure.FirstAlarm),
                SecondAlarm = RTCTimeDTO.From(pDataStructure.SecondAlarm)
            };
        }
        /// <summary>
        /// FirstAlarm and SecondAlarm must be set, or their ToStruct calls throw. The enum goes
        /// through int to reach the ushort field.
        /// </summary>
        internal MODBUS_MBUS_PARAM ToStruct()
        {
            return new MODBUS_MBUS_PARAM()
            {
                uAlarmEnable =(ushort) (int)this.eAlarmEnable,
                EachAlarm_Minutes = this.EachAlarmMinutes,
                FirstAlarm = this.FirstAlarm.ToStruct(),
                SecondAlarm = this.SecondAlarm.ToStruct(),
                ushTimeUpdateMode = this.UCHTimeUpdateMode
            };
        }
    }
}

/*
 * Maps one pulse alarm setting to and from ALARM_PULSE_CNFG. The ushort enable mask becomes
 * AlarmDef, and the duration, polling and mode bytes pass through, with alarm_pooling feeding
 * UCHAlarmPolling.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class AlarmPulseCnfgDTO
    {
        /// <summary>
        /// The enum cast is unchecked in both directions, so an AlarmDef value with no name
        /// survives a round trip as its raw number.
        /// </summary>
        public AlarmDef eAlarmEnable { get; set; }

        public byte UCHAlarmDuration { get; set; }

        public byte UCHAlarmPolling { get; set; }

        public byte UCHAlarmMode { get; set; }

        internal static AlarmPulseCnfgDTO From(ALARM_PULSE_CNFG pDataStructure)
        {
            return new AlarmPulseCnfgDTO
            {
                eAlarmEnable = (AlarmDef)pDataStructure.uAlarmEnable,
                UCHAlarmDuration = pDataStructure.alarm_duration,
                UCHAlarmPolling = pDataStructure.alarm_pooling,
                UCHAlarmMode = pDataStructure.alarm_mode
            };
        }

        internal ALARM_PULSE_CNFG ToStruct()
        {
            return new ALARM_PULSE_CNFG
            {
                uAlarmEnable = (ushort)eAlarmEnable,
                alarm_duration = UCHAlarmDuration,
                alarm_pooling = UCHAlarmPolling,
                alarm_mode = UCHAlarmMode
            };
        }
    }
}

/*
 * Maps encoder timing and counter parameters between the native ENCODER_PARAM struct and a DTO. It
 * is shared by both encoder interface DTOs. Scalar fields are copied unchanged. The two alarm
 * times are nested RTCTimeDTO objects, and they convert through RTCTimeDTO's own From and
 * ToStruct.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;
using System.Linq.Expressions;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class EncoderParametersDTO
    {
        public byte USHTimeUpdateMode { get; set; }

        public byte EachAlarmMinutes { get; set; }

        public RTCTimeDTO FirstAlarm { get; set; }

        public RTCTimeDTO SecondAlarm { get; set; }

        public byte UCHCounterType { get; set; }

        public byte UCHAlarmsDisEn { get; set; }

        public byte UCHResolution { get; set; }


        /// <summary>
        /// Each alarm gets its own new RTCTimeDTO built from the matching struct field.
        /// </summary>
        internal static EncoderParametersDTO From(ENCODER_PARAM pDataStructure)
        {
            return new EncoderParametersDTO()
            {
                USHTimeUpdateMode = pDataStructure.ushTimeUpdateMode,
                EachAlarmMinutes = pDataStructure.EachAlarm_Minutes,
                FirstAlarm =RTCTimeDTO.From(pDataStructure.FirstAlarm),
                SecondAlarm = RTCTimeDTO.From(pDataStructure.SecondAlarm),
                UCHCounterType = pDataStructure.uchCounterType,
                UCHAlarmsDisEn = pDataStructure.uchAlarmsDisEn,
                UCHResolution = pDataStructure.uchResolution
            };
        }

        /// <summary>
        /// FirstAlarm and SecondAlarm must both be set, because ToStruct is called on each of them;
        /// a null alarm throws a NullReferenceException.
        /// </summary>
        internal ENCODER_PARAM ToStruct()
        {
            return new ENCODER_PARAM
            {
                EachAlarm_Minutes = EachAlarmMinutes,
                FirstAlarm = FirstAlarm.ToStruct(),
                SecondAlarm = SecondAlarm.ToStruct(),
                uchAlarmsDisEn = UCHAlarmsDisEn,
                uchCounterType = UCHCounterType,
                uchResolution = UCHResolution,
                ushTimeUpdateMode = USHTimeUpdateMode
            };
        }
    }
}

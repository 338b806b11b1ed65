/*
 * Wraps the six timed-reading entries of a pressure sensor configuration in a
 * PressureSensorReadingTimeDTO. From hands the array straight to that type's From. ToStruct builds
 * the six-element array itself from the ReadingTime properties, giving the same layout as
 * ReadingTime.ToStruct. PressureSensorCfgDTO uses this type for its pressureSensorReadTime field.
 */
using ZendeBex.Log;
using Wrapper = Octave.Communication.OctaveComm.Wrapper;
using Newtonsoft.Json.Linq;
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class PressureSensorRtcParamDTO
    {
        public PressureSensorReadingTimeDTO ReadingTime { get; set; }

        internal static PressureSensorRtcParamDTO From(PS_READ_BY_TIME[] pDataStructure)
        {
            return new PressureSensorRtcParamDTO()
            {
                ReadingTime = PressureSensorReadingTimeDTO.From(pDataStructure)
            };
        }

        /// <summary>
        /// ReadingTime must be set, or the first property read throws a NullReferenceException.
        /// Group n of ReadingTime fills index n minus one; for example, RtcState6 false, RtcHours6
        /// 23 and RtcMinutes6 59 give index 5 enable 0, hours 23 and minutes 59.
        /// </summary>
        internal PS_READ_BY_TIME[] ToStruct()
        {
            // The length is fixed at six here, matching the six slots that From reads.
            PS_READ_BY_TIME[] pDataStructure = new PS_READ_BY_TIME[6];

            pDataStructure[0].readByTimeEnable = ReadingTime.RtcState1 ? (byte)1 : (byte)0;
            pDataStructure[0].readByTime.RTC_Hours = (ReadingTime.RtcHours1);
            pDataStructure[0].readByTime.RTC_Minutes = (ReadingTime.RtcMinutes1);

            pDataStructure[1].readByTimeEnable = ReadingTime.RtcState2 ? (byte)1 : (byte)0;
            pDataStructure[1].readByTime.RTC_Hours = (ReadingTime.RtcHours2);
            pDataStructure[1].readByTime.RTC_Minutes = (ReadingTime.RtcMinutes2);

            pDataStructure[2].readByTimeEnable = ReadingTime.RtcState3 ? (byte)1 : (byte)0;
            pDataStructure[2].readByTime.RTC_Hours = (ReadingTime.RtcHours3);
            pDataStructure[2].readByTime.RTC_Minutes = (ReadingTime.RtcMinutes3);

            pDataStructure[3].readByTimeEnable = ReadingTime.RtcState4 ? (byte)1 : (byte)0;
            pDataStructure[3].readByTime.RTC_Hours = (ReadingTime.RtcHours4);
            pDataStructure[3].readByTime.RTC_Minutes = (ReadingTime.RtcMinutes4);

            pDataStructure[4].readByTimeEnable = ReadingTime.RtcState5 ? (byte)1 : (byte)0;
            pDataStructure[4].readByTime.RTC_Hours = (ReadingTime.RtcHours5);
            pDataStructure[4].readByTime.RTC_Minutes = (ReadingTime.RtcMinutes5);

            pDataStructure[5].readByTimeEnable = ReadingTime.RtcState6 ? (byte)1 : (byte)0;
            pDataStructure[5].readByTime.RTC_Hours = (ReadingTime.RtcHours6);
            pDataStructure[5].readByTime.RTC_Minutes = (ReadingTime.RtcMinutes6);

            return pDataStructure;
        }
    }
}

/*
 * Flattens an array of six PS_READ_BY_TIME entries into eighteen properties: for each numbered
 * slot, an on/off state plus an hour and a minute. Property group n corresponds to array index n
 * minus one in both directions. PressureSensorRtcParamDTO wraps this type and converts the array
 * through it when a pressure sensor configuration is read.
 */
using ZendeBex.Log;
using Wrapper = Octave.Communication.OctaveComm.Wrapper;
using Newtonsoft.Json.Linq;
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class PressureSensorReadingTimeDTO
    {
        /// <summary>
        /// Group 1 maps to index 0, and groups 2 to 6 follow in order up to index 5.
        /// </summary>
        public bool RtcState1 { get; set; }
        public byte RtcHours1 { get; set; }
        public byte RtcMinutes1 { get; set; }

        public bool RtcState2 { get; set; }
        public byte RtcHours2 { get; set; }
        public byte RtcMinutes2 { get; set; }

        public bool RtcState3 { get; set; }
        public byte RtcHours3 { get; set; }
        public byte RtcMinutes3 { get; set; }

        public bool RtcState4 { get; set; }
        public byte RtcHours4 { get; set; }
        public byte RtcMinutes4 { get; set; }

        public bool RtcState5 { get; set; }
        public byte RtcHours5 { get; set; }
        public byte RtcMinutes5 { get; set; }

        public bool RtcState6 { get; set; }
        public byte RtcHours6 { get; set; }
        public byte RtcMinutes6 { get; set; }

        /// <summary>
        /// Needs an array of length six or more: a shorter one throws IndexOutOfRangeException at
        /// the first missing index, and entries past index 5 are ignored. The enable byte counts as
        /// on only when it equals 1, so 0, 2 or 255 all give false.
        /// </summary>
        internal static PressureSensorReadingTimeDTO From(PS_READ_BY_TIME[] pDataStructure)
        {
            return new PressureSensorReadingTimeDTO
            {
                RtcState1 = (pDataStructure[0].readByTimeEnable == 1 ? true : false),
                RtcHours1 = (pDataStructure[0].readByTime.RTC_Hours),
                RtcMinutes1 = (pDataStructure[0].readByTime.RTC_Minutes),

                RtcState2 = (pDataStructure[1].readByTimeEnable == 1 ? true : false),
                RtcHours2 = (pDataStructure[1].readByTime.RTC_Hours),
                RtcMinutes2 = (pDataStructure[1].readByTime.RTC_Minutes),

                RtcState3 = (pDataStructure[2].readByTimeEnable == 1 ? true : false),
                RtcHours3 = (pDataStructure[2].readByTime.RTC_Hours),
                RtcMinutes3 = (pDataStructure[2].readByTime.RTC_Minutes),

                RtcState4 = (pDataStructure[3].readByTimeEnable == 1 ? true : false),
                RtcHours4 = (pDataStructure[3].readByTime.RTC_Hours),
                RtcMinutes4 = (pDataStructure[3].readByTime.RTC_Minutes),

                RtcState5 = (pDataStructure[4].readByTimeEnable == 1 ? true : false),
                RtcHours5 = (pDataStructure[4].readByTime.RTC_Hours),
                RtcMinutes5 = (pDataStructure[4].readByTime.RTC_Minutes),

                RtcState6 = (pDataStructure[5].readByTimeEnable == 1 ? true : false),
                RtcHours6 = (pDataStructure[5].readByTime.RTC_Hours),
                RtcMinutes6 = (pDataStructure[5].readByTime.RTC_Minutes),
            };
        }
        /// <summary>
        /// Always returns a new six-element array, filling index 0 from group 1 through index 5
        /// from group 6. For example, RtcState3 true, RtcHours3 7 and RtcMinutes3 30 put enable 1,
        /// hours 7 and minutes 30 into index 2. A false state writes 0, so an enable byte read as 2
        /// comes back as 0 after a round trip.
        /// </summary>
        internal PS_READ_BY_TIME[] ToStruct()
        {
            PS_READ_BY_TIME[] pDataStructure = new PS_READ_BY_TIME[6];

            pDataStructure[0].readByTimeEnable = RtcState1 ? (byte)1 : (byte)0;
            // Hours and minutes are written without range checks, so a value such as 25 hours
            // passes through to the struct.
            pDataStructure[0].readByTime.RTC_Hours = (RtcHours1);
            pDataStructure[0].readByTime.RTC_Minutes = (RtcMinutes1);

            pDataStructure[1].readByTimeEnable = RtcState2 ? (byte)1 : (byte)0;
            pDataStructure[1].readByTime.RTC_Hours = (RtcHours2);
            pDataStructure[1].readByTime.RTC_Minutes = (RtcMinutes2);

            pDataStructure[2].readByTimeEnable = RtcState3 ? (byte)1 : (byte)0;
            pDataStructure[2].readByTime.RTC_Hours = (RtcHours3);
            pDataStructure[2].readByTime.RTC_Minutes = (RtcMinutes3);

            pDataStructure[3].readByTimeEnable = RtcState4 ? (byte)1 : (byte)0;
            pDataStructure[3].readByTime.RTC_Hours = (RtcHours4);
            pDataStructure[3].readByTime.RTC_Minutes = (RtcMinutes4);

            pDataStructure[4].readByTimeEnable = RtcState5 ? (byte)1 : (byte)0;
            pDataStructure[4].readByTime.RTC_Hours = (RtcHours5);
            pDataStructure[4].readByTime.RTC_Minutes = (RtcMinutes5);

            pDataStructure[5].readByTimeEnable = RtcState6 ? (byte)1 : (byte)0;
            pDataStructure[5].readByTime.RTC_Hours = (RtcHours6);
            pDataStructure[5].readByTime.RTC_Minutes = (RtcMinutes6);

            return pDataStructure;
        }
    }
}

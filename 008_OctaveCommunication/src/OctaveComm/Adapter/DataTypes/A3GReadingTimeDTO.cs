/*
 * Carries up to four daily reading times as separate byte fields, mapped one to one with
 * READING_TIME_GUI by From and ToStruct. Slot 1 has only hours and minutes, while slots 2 to 4
 * each add a state byte, giving eleven fields in all.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class A3GReadingTimeDTO
    {
        public byte RtcHours1 { get; set; }

        public byte RtcMinutes1 { get; set; }

        /// <summary>
        /// Slot 1 has no matching state field in either this DTO or READING_TIME_GUI, so it is the
        /// only slot without one.
        /// </summary>
        public byte RtcState2 { get; set; }

        public byte RtcHours2 { get; set; }

        public byte RtcMinutes2 { get; set; }

        public byte RtcState3 { get; set; }

        public byte RtcHours3 { get; set; }

        public byte RtcMinutes3 { get; set; }

        public byte RtcState4 { get; set; }

        public byte RtcHours4 { get; set; }

        public byte RtcMinutes4 { get; set; }

        internal static A3GReadingTimeDTO From(READING_TIME_GUI pDataStructure)
        {
            return new A3GReadingTimeDTO
            {
                RtcHours1 = pDataStructure.rtcHours1,
                RtcMinutes1 = pDataStructure.rtcMinutes1,
                RtcState2 = pDataStructure.rtcState2,
                RtcHours2 = pDataStructure.rtcHours2,
                RtcMinutes2 = pDataStructure.rtcMinutes2,
                RtcState3 = pDataStructure.rtcState3,
                RtcHours3 = pDataStructure.rtcHours3,
                RtcMinutes3 = pDataStructure.rtcMinutes3,
                RtcState4 = pDataStructure.rtcState4,
                RtcHours4 = pDataStructure.rtcHours4,
                RtcMinutes4 = pDataStructure.rtcMinutes4
            };
        }

        /// <summary>
        /// The struct is built by plain assignment with no validation, so an out-of-range value
        /// such as hour 25 or minute 70 is written exactly as given.
        /// </summary>
        internal READING_TIME_GUI ToStruct()
        {
            return new READING_TIME_GUI
            {
                rtcHours1 = RtcHours1,
                rtcMinutes1 = RtcMinutes1,
                rtcState2 = RtcState2,
                rtcHours2 = RtcHours2,
                rtcMinutes2 = RtcMinutes2,
                rtcState3 = RtcState3,
                rtcHours3 = RtcHours3,
                rtcMinutes3 = RtcMinutes3,
                rtcState4 = RtcState4,
                rtcHours4 = RtcHours4,
                rtcMinutes4 = RtcMinutes4
            };
        }
    }
}

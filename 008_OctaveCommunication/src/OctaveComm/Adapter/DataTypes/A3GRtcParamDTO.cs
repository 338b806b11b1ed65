/*
 * Wraps A3G_RTC_PARAM. The beacon type and transmission switch stay as bytes, and the nested
 * reading-time block is handed to A3GReadingTimeDTO in both directions.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class A3GRtcParamDTO
    {
        public byte BeaconType { get; set; }

        public A3GReadingTimeDTO ReadingTime { get; set; }

        public byte SwitchTransmition { get; set; }

        internal static A3GRtcParamDTO From(A3G_RTC_PARAM pDataStructure)
        {
            return new A3GRtcParamDTO
            {
                BeaconType = pDataStructure.beaconType,
                ReadingTime = A3GReadingTimeDTO.From(pDataStructure.readingTime),
                SwitchTransmition = pDataStructure.switchTransmition
            };
        }

        /// <summary>
        /// ReadingTime must be set before this call; a null value throws NullReferenceException
        /// when its ToStruct is called.
        /// </summary>
        internal A3G_RTC_PARAM ToStruct()
        {
            return new A3G_RTC_PARAM
            {
                beaconType = BeaconType,
                readingTime = ReadingTime.ToStruct(),
                switchTransmition = SwitchTransmition
            };
        }
    }
}

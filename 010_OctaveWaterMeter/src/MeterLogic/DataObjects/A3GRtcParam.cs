using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// 3G RTC parameters of water meter.
    /// </summary>
    public class A3GRtcParam
    {
        public A3GRtcParam(A3GRtcParam pA3GRtcParam)
        {
            // Builds a new reading-time object so that the copy does not share it with the source.
            ReadingTime = new A3GReadingTime(pA3GRtcParam.ReadingTime);
            BeaconType = pA3GRtcParam.BeaconType;
            SwitchTxMode = pA3GRtcParam.SwitchTxMode;
        }

        private A3GRtcParam() { }

        /// <summary>
        /// Get A3GRtcParam instance for water meter from \a pA3GRtcParamDTO.
        /// </summary>
        /// <param name="pA3GRtcParamDTO">the meter data as a DTO struct</param>
        /// <returns>A3GRtcParam instance</returns>
        public static A3GRtcParam From(A3GRtcParamDTO pA3GRtcParamDTO)
        {
            return new A3GRtcParam
            {
                ReadingTime = A3GReadingTime.From(pA3GRtcParamDTO.ReadingTime),
                BeaconType = (A3GBeaconType)pA3GRtcParamDTO.BeaconType,
                SwitchTxMode = (A3GSwitchTxMode)pA3GRtcParamDTO.SwitchTransmition
            };
        }

        public A3GBeaconType BeaconType { get; set; }

        public A3GReadingTime ReadingTime { get; set; }

        public A3GSwitchTxMode SwitchTxMode { get; set; }

        /// <summary>
        /// Get the current A3GRtcParam instance as an DTO struct.
        /// </summary>
        /// <returns>an DTO struct instance</returns>
        public A3GRtcParamDTO ToDTO()
        {
            return new A3GRtcParamDTO
            {
                ReadingTime = ReadingTime.ToDTO(),
                BeaconType = (byte)BeaconType,
                SwitchTransmition = (byte)SwitchTxMode
            };
        }

        /// <summary>
        /// Both arguments and their ReadingTime objects must be non-null.
        /// </summary>
        public static bool Equals(A3GRtcParam obj1, A3GRtcParam obj2)
        {
            return obj1.BeaconType == obj2.BeaconType
                   && obj1.SwitchTxMode == obj2.SwitchTxMode
                   && A3GReadingTime.Equals(obj1.ReadingTime, obj2.ReadingTime);
        }

        public static bool NotEquals(A3GRtcParam obj1, A3GRtcParam obj2)
        {
            return !Equals(obj1, obj2);
        }
    }
}

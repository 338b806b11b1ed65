/*
 * Wraps a PressureSensorReadingTime. From returns an instance whose ReadingTime is null and does
 * not read its argument, while ToDTO returns a new A3GRtcParamDTO with none of its members set.
 */
using System;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public class PressureRtcParam
    {
        private PressureRtcParam()
        {
        }

        public static PressureRtcParam From(PressureSensorReadingTimeDTO pA3GRtcParamDTO)
        {
            return new PressureRtcParam();
        }
		
		public PressureSensorReadingTime ReadingTime { get; set; }

        public A3GRtcParamDTO ToDTO()
        {
            return new A3GRtcParamDTO();
        }

        public static bool Equals(PressureRtcParam obj1, PressureRtcParam obj2)
        {
            // object.Equals treats two nulls as equal; otherwise it defers to the Equals method of
            // ReadingTime's type.
            return (object.Equals(obj1.ReadingTime, obj2.ReadingTime));
        }

        public static bool NotEquals(PressureRtcParam obj1, PressureRtcParam obj2)
        {
            return !Equals(obj1, obj2);
        }
    }
}

/*
 * Holds six pressure reading slots, each a mode plus a time, and maps them to A3GReadingTimeDTO,
 * where only the hour and minute of each time are carried. The copy constructor copies all twelve
 * values. From returns an instance with default values and does not read its argument, and the
 * private constructor exists only for that. ToDTO maps slots one to four, and Equals compares the
 * same slots.
 */
using System;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public class PressureReadingTime
    {
        /// <summary>
        /// Copies every mode and time, including the fifth and sixth slots that ToDTO and Equals do
        /// not use.
        /// </summary>
        public PressureReadingTime(PressureReadingTime PressureReadingTime)
        {
            FirstTimeMode = PressureReadingTime.FirstTimeMode;
            FirstTime = PressureReadingTime.FirstTime;
            SecondTimeMode = PressureReadingTime.SecondTimeMode;
            SecondTime = PressureReadingTime.SecondTime;
            ThirdTimeMode = PressureReadingTime.ThirdTimeMode;
            ThirdTime = PressureReadingTime.ThirdTime;
            FourthTimeMode = PressureReadingTime.FourthTimeMode;
            FourthTime = PressureReadingTime.FourthTime;
            FifthTimeMode = PressureReadingTime.FifthTimeMode;
            FifthTime = PressureReadingTime.FifthTime;
            SixsthTimeMode = PressureReadingTime.SixsthTimeMode;
            SixsthTime = PressureReadingTime.SixsthTime;
        }

        /// <summary>
        /// Leaves every mode at its enum default and every time at DateTime.MinValue.
        /// </summary>
        private PressureReadingTime()
        {
        }

        /// <summary>
        /// Returns a new default instance, so the argument may be null.
        /// </summary>
        public static PressureReadingTime From(PressureReadingTime pA3GReadingTimeDTO)
        { 
            return new PressureReadingTime();
        }
        
        public PressureSensorReadTimeMode FirstTimeMode
        {
            get;
            set;
        }

        public DateTime FirstTime
        {
            get;
            set;
        }

        public PressureSensorReadTimeMode SecondTimeMode
        {
            get;
            set;
        }

        public DateTime SecondTime
        {
            get;
            set;
        }

        public PressureSensorReadTimeMode ThirdTimeMode
        {
            get;
            set;
        }

        public DateTime ThirdTime
        {
            get;
            set;
        }

        public PressureSensorReadTimeMode FourthTimeMode
        {
            get;
            set;
        }

        public DateTime FourthTime
        {
            get;
            set;
        }

        public PressureSensorReadTimeMode FifthTimeMode
        {
            get;
            set;
        }

        public DateTime FifthTime
        {
            get;
            set;
        }

        public PressureSensorReadTimeMode SixsthTimeMode
        {
            get;
            set;
        }

        public DateTime SixsthTime
        {
            get;
            set;
        }

        public A3GReadingTimeDTO ToDTO()
        {
            
            var pressureReadingTimeDTO = new A3GReadingTimeDTO();
            
            // Hour (0–23) and Minute (0–59) always fit in a byte; a time of 14:05 gives RtcHours1
            // 14 and RtcMinutes1 5, and the date part is dropped.
            pressureReadingTimeDTO.RtcHours1 = (byte)FirstTime.Hour;
            pressureReadingTimeDTO.RtcMinutes1 = (byte)FirstTime.Minute;

            // The mode travels as its numeric enum value cast to a byte.
            pressureReadingTimeDTO.RtcState2 = (byte)SecondTimeMode;
            pressureReadingTimeDTO.RtcHours2 = (byte)SecondTime.Hour;
            pressureReadingTimeDTO.RtcMinutes2 = (byte)SecondTime.Minute;


            pressureReadingTimeDTO.RtcState3 = (byte)ThirdTimeMode;
            pressureReadingTimeDTO.RtcHours3 = (byte)ThirdTime.Hour;
            pressureReadingTimeDTO.RtcMinutes3 = (byte)ThirdTime.Minute;

            pressureReadingTimeDTO.RtcState4 = (byte)FourthTimeMode;
            pressureReadingTimeDTO.RtcHours4 = (byte)FourthTime.Hour;
            pressureReadingTimeDTO.RtcMinutes4 = (byte)FourthTime.Minute;
            

            return pressureReadingTimeDTO;
        }

        /// <summary>
        /// Compares modes two to four and times one to four. DateTime.Compare uses the full tick
        /// count, so two times with the same hour and minute but different dates are unequal even
        /// though ToDTO would send identical bytes.
        /// </summary>
        public static bool Equals(PressureReadingTime obj1, PressureReadingTime obj2)
        {
            return ((obj1.SecondTimeMode == obj2.SecondTimeMode)
                    && (obj1.ThirdTimeMode == obj2.ThirdTimeMode)
                    && (obj1.FourthTimeMode == obj2.FourthTimeMode)
                    && (DateTime.Compare(obj1.FirstTime, obj2.FirstTime) == 0)
                    && (DateTime.Compare(obj1.SecondTime, obj2.SecondTime) == 0)
                    && (DateTime.Compare(obj1.ThirdTime, obj2.ThirdTime) == 0)
                    && (DateTime.Compare(obj1.FourthTime, obj2.FourthTime) == 0)
                    );
        }

        public static bool NotEquals(PressureReadingTime obj1, PressureReadingTime obj2)
        {
            return !Equals(obj1, obj2);
        }
    }
}

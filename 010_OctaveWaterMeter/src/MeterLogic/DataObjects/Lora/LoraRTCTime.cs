/*
 * Holds an hour, minute and second read from a LoRa real-time clock, maps them to and from
 * LoraRTCTimeDTO, and turns them into a DateTime on today's date. Only the copy constructor
 * carries DayLight; From leaves it at its default, and ToDTO drops it.
 */
using System;
using Octave.Communication.OctaveComm.Adapter.DataTypes.Lora;

namespace Octave.WaterMeter.MeterLogic.DataObjects.Lora
{
    public class LoraRTCTime
    {
        public LoraRTCTime(byte hours, byte mintues, byte seconds)
        {
            Hours = hours;
            Mintues = mintues;
            Seconds = seconds;
        }
        public LoraRTCTime(LoraRTCTime pRrtcTime)
        {
            Hours = pRrtcTime.Hours;
            Mintues = pRrtcTime.Mintues;
            Seconds = pRrtcTime.Seconds;
            DayLight = pRrtcTime.DayLight;
        }
        public static LoraRTCTime From(LoraRTCTimeDTO pRTCTimeDTO)
        {
            return new LoraRTCTime(pRTCTimeDTO.RTC_Hours, pRTCTimeDTO.RTC_Minutes, pRTCTimeDTO.RTC_Seconds);
        }

        public byte Seconds { get; set; }

        /// <summary>
        /// Gets or sets the RTC minutes
        /// </summary>
        public byte Mintues { get; set; }

        /// <summary>
        /// Gets or sets the RTC hours
        /// </summary>
        public byte Hours { get; set; }

        /// <summary>
        /// Gets or sets the Day light property
        /// </summary>
        public DayLightMode DayLight { get; set; }

        public LoraRTCTimeDTO ToDTO()
        {
            return new LoraRTCTimeDTO { RTC_Seconds = Seconds, RTC_Minutes = Mintues, RTC_Hours = Hours };
        }

        /// <summary>
        /// Pairs the stored time with the current date. A value out of range, such as Hours 24 or
        /// Mintues 60, makes the DateTime constructor throw, and the current time is returned
        /// instead.
        /// </summary>
        public DateTime ToDateTime()
        {
            DateTime ret;
            try
            {
                ret = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, Hours, Mintues, Seconds);
            }
            catch (ArgumentOutOfRangeException)
            {
                ret = DateTime.Now;
            }
            return ret;
        }

        /// <summary>
        /// The date and any fraction of a second are discarded. Hour, minute and second always fit
        /// in a byte.
        /// </summary>
        public void FromDateTime(DateTime time)
        {
            Hours = (byte)time.Hour;
            Mintues = (byte)time.Minute;
            Seconds = (byte)time.Second;
        }

        /// <summary>
        /// compare 
        /// </summary>
        public static bool Equals(LoraRTCTime obj1, LoraRTCTime obj2)
        {
            // DayLight is not part of the comparison.
            bool isEqual = (obj1.Mintues == obj2.Mintues && obj1.Hours == obj2.Hours
                && obj1.Seconds == obj2.Seconds);

            return isEqual;
        }

        public static bool NotEquals(LoraRTCTime obj1, LoraRTCTime obj2)
        {
            return !Equals(obj1, obj2);
        }
    }
}

/*
 * Holds four daily reading times: a first time, plus second to fourth times that each have their
 * own mode. It converts them to and from the communication DTO and copies of another instance.
 * From turns each hour/minute byte pair into a DateTime on the current date. ToDTO keeps only the
 * hour and minute, so the date part never reaches the DTO. Equals, however, compares whole
 * DateTime values.
 */
using System;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// 3G reading time of water meter.
    /// </summary>
    public class A3GReadingTime
    {
        /// <summary>
        /// Copies all seven values; DateTime and the mode enums are value types.
        /// </summary>
        public A3GReadingTime(A3GReadingTime pA3GReadingTime)
        {
            FirstTime = pA3GReadingTime.FirstTime;
            SecondTimeMode = pA3GReadingTime.SecondTimeMode;
            SecondTime = pA3GReadingTime.SecondTime;
            ThirdTimeMode = pA3GReadingTime.ThirdTimeMode;
            ThirdTime = pA3GReadingTime.ThirdTime;
            FourthTimeMode = pA3GReadingTime.FourthTimeMode;
            FourthTime = pA3GReadingTime.FourthTime;
        }

        private A3GReadingTime() { }

        /// <summary>
        /// Get A3GReadTime instance for water meter from \a pA3GReadingTimeDTO.
        /// </summary>
        /// <param name="pA3GReadingTimeDTO">the meter data as a DTO struct</param>
        /// <returns>A3GReadTime instance</returns>
        public static A3GReadingTime From(A3GReadingTimeDTO pA3GReadingTimeDTO)
        {
            // The instance starts from default values, so a slot whose bytes are out of range
            // keeps DateTime's default of midnight on 1 January of year 1.
            A3GReadingTime readingTime = new A3GReadingTime();

            // A pair is used only when the hour is below 24 and the minute below 60. For example,
            // hour 25 leaves FirstTime at its default, which ToDTO later sends back as 0:00.
            if (pA3GReadingTimeDTO.RtcHours1 < 24 && pA3GReadingTimeDTO.RtcMinutes1 < 60)
            {
                // The date comes from DateTime.Today at the moment From runs; only hour and minute
                // come from the DTO, and seconds are 0.
                readingTime.FirstTime = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, pA3GReadingTimeDTO.RtcHours1, pA3GReadingTimeDTO.RtcMinutes1, 0);
            }
            // Mode bytes are cast without a definedness check; the first slot has no mode.
            readingTime.SecondTimeMode = (A3GReadTimeMode)pA3GReadingTimeDTO.RtcState2;
            if (pA3GReadingTimeDTO.RtcHours2 < 24 && pA3GReadingTimeDTO.RtcMinutes2 < 60)
            {
                readingTime.SecondTime = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, pA3GReadingTimeDTO.RtcHours2, pA3GReadingTimeDTO.RtcMinutes2, 0);
            }
            readingTime.ThirdTimeMode = (A3GReadTimeMode)pA3GReadingTimeDTO.RtcState3;
            if (pA3GReadingTimeDTO.RtcHours3 < 24 && pA3GReadingTimeDTO.RtcMinutes3 < 60)
            {
                readingTime.ThirdTime = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, pA3GReadingTimeDTO.RtcHours3, pA3GReadingTimeDTO.RtcMinutes3, 0);
            }
            readingTime.FourthTimeMode = (A3GReadTimeMode)pA3GReadingTimeDTO.RtcState4;
            if (pA3GReadingTimeDTO.RtcHours4 < 24 && pA3GReadingTimeDTO.RtcMinutes4 < 60)
            {
                readingTime.FourthTime = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, pA3GReadingTimeDTO.RtcHours4, pA3GReadingTimeDTO.RtcMinutes4, 0);
            }

            return readingTime;
        }
        
        public DateTime FirstTime { get; set; }

        public A3GReadTimeMode SecondTimeMode { get; set; }

        public DateTime SecondTime { get; set; }

        public A3GReadTimeMode ThirdTimeMode { get; set; }

        public DateTime ThirdTime { get; set; }

        public A3GReadTimeMode FourthTimeMode { get; set; }

        public DateTime FourthTime { get; set; }

        /// <summary>
        /// Get the current A3GReadTime instance as an DTO struct.
        /// </summary>
        /// <returns>an DTO struct instance</returns>
        public A3GReadingTimeDTO ToDTO()
        {
            // Only hour and minute are written, and the byte casts lose nothing because Hour is
            // 0–23 and Minute is 0–59.
            var dto = new A3GReadingTimeDTO
            {
                RtcHours1 = (byte) FirstTime.Hour,
                RtcMinutes1 = (byte) FirstTime.Minute,
                RtcState2 = (byte) SecondTimeMode,
                RtcHours2 = (byte) SecondTime.Hour,
                RtcMinutes2 = (byte) SecondTime.Minute,
                RtcState3 = (byte) ThirdTimeMode,
                RtcHours3 = (byte) ThirdTime.Hour,
                RtcMinutes3 = (byte) ThirdTime.Minute,
                RtcState4 = (byte) FourthTimeMode,
                RtcHours4 = (byte) FourthTime.Hour,
                RtcMinutes4 = (byte) FourthTime.Minute
            };
            return dto;
        }

        public static bool Equals(A3GReadingTime obj1, A3GReadingTime obj2)
        {
            // Compares whole DateTime values, date included, so two instances built from the same
            // DTO on different days are not equal. Both arguments must be non-null.
            return obj1.SecondTimeMode == obj2.SecondTimeMode
                   && obj1.ThirdTimeMode == obj2.ThirdTimeMode
                   && obj1.FourthTimeMode == obj2.FourthTimeMode
                   && DateTime.Compare(obj1.FirstTime, obj2.FirstTime) == 0
                   && DateTime.Compare(obj1.SecondTime, obj2.SecondTime) == 0
                   && DateTime.Compare(obj1.ThirdTime, obj2.ThirdTime) == 0
                   && DateTime.Compare(obj1.FourthTime, obj2.FourthTime) == 0;
        }

        public static bool NotEquals(A3GReadingTime obj1, A3GReadingTime obj2)
        {
            return !Equals(obj1, obj2);
        }
    }
}

/*
 * Mirrors the RTC_DATE struct as a class with settable properties. From copies the four bytes in
 * and ToStruct copies them back unchanged, so a round trip keeps every value. No range check is
 * made on weekday, month, date or year, and the year stays a single byte.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
   public class RTCDateDTO
   {
      public byte RTC_WeekDay { get; set; }

      public byte RTC_Month { get; set; }

      public byte RTC_Date { get; set; }

      public byte RTC_Year { get; set; }

      internal static RTCDateDTO From(RTC_DATE pDataStructure)
      {
         return new RTCDateDTO
         {
            RTC_WeekDay = pDataStructure.RTC_WeekDay,
            RTC_Month = pDataStructure.RTC_Month,
            RTC_Date = pDataStructure.RTC_Date,
            RTC_Year = pDataStructure.RTC_Year
         };
      }

      internal RTC_DATE ToStruct()
      {
         return new RTC_DATE
         {
            RTC_WeekDay = RTC_WeekDay,
            RTC_Month = RTC_Month,
            RTC_Date = RTC_Date,
            RTC_Year = RTC_Year
         };
      }
   }
}

/*
 * Mirrors the RTC_TIME struct: From copies hours, minutes and seconds into properties and ToStruct
 * copies them back. Values pass through as raw bytes, so an hour of 25 or a minute of 60 is
 * neither rejected nor wrapped here.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
   public class RTCTimeDTO
   {
      public byte RTC_Hours { get; set; }

      public byte RTC_Minutes { get; set; }

      public byte RTC_Seconds { get; set; }

      internal static RTCTimeDTO From(RTC_TIME pDataStructure)
      {
         return new RTCTimeDTO
         {
            RTC_Hours = pDataStructure.RTC_Hours,
            RTC_Minutes = pDataStructure.RTC_Minutes,
            RTC_Seconds = pDataStructure.RTC_Seconds
         };
      }

      internal RTC_TIME ToStruct()
      {
         return new RTC_TIME
         {
            RTC_Hours = RTC_Hours,
            RTC_Minutes = RTC_Minutes,
            RTC_Seconds = RTC_Seconds
         };
      }
   }
}

/*
 * Joins a date part and a time part, passing each conversion direction through RTCDateDTO and
 * RTCTimeDTO.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
   public class RTCDateTimeDTO
   {
      public RTCDateDTO RTCDateDTO { get; set; }

      public RTCTimeDTO RTCTimeDTO { get; set; }

      internal static RTCDateTimeDTO From(RTC_DATE_TIME pDataStruct)
      {
         return new RTCDateTimeDTO
         {
            RTCDateDTO = RTCDateDTO.From(pDataStruct.RTC_DATE_Struct),
            RTCTimeDTO = RTCTimeDTO.From(pDataStruct.RTC_TIME_Struct)
         };
      }

      /// <summary>
      /// Both parts must be set before converting; a null RTCDateDTO or RTCTimeDTO throws
      /// NullReferenceException here.
      /// </summary>
      internal RTC_DATE_TIME ToStruct()
      {
         return new RTC_DATE_TIME
         {
            RTC_DATE_Struct = RTCDateDTO.ToStruct(),
            RTC_TIME_Struct = RTCTimeDTO.ToStruct()
         };
      }
   }
}

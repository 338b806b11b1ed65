/*
 * Holds a real-time-clock date as four bytes, converts it to and from RTCDateDTO, and compares it
 * field by field with the static Equals.
 */
#region

using System;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

#endregion

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
  public class RTCDate
  {
    #region Constructor

    /// <summary>
    /// Parameters come in the order date, month, year, weekday, which From follows. No range check
    /// is done here, so an invalid date such as month 13 surfaces only when RTCDateTime builds a
    /// DateTime.
    /// </summary>
    public RTCDate (Byte date, Byte month, Byte year, Byte weekDay)
    {
      Date = date;
      Month = month;
      WeekDay = weekDay;
      Year = year;
    }

    public RTCDate(RTCDate pRTCDate)
    {
      Date = pRTCDate.Date;
      Month = pRTCDate.Month;
      WeekDay = pRTCDate.WeekDay;
      Year = pRTCDate.Year;
    }

    #endregion

    #region Static Methods

    public static RTCDate From(RTCDateDTO pRTCDateDTO)
    {
      return new RTCDate(pRTCDateDTO.RTC_Date, pRTCDateDTO.RTC_Month, pRTCDateDTO.RTC_Year, pRTCDateDTO.RTC_WeekDay);
    }
    #endregion

    #region Public Properties

    /// <summary>
    /// RTCDateTime treats this as years after 2000, so 24 means 2024.
    /// </summary>
    public Byte Year { get; set; }

    public Byte WeekDay { get; set; }

    public Byte Month { get; set; }

    public Byte Date { get; set; }

    #endregion

    #region Public Methods

    public RTCDateDTO ToDTO()
    {
      return new RTCDateDTO() {RTC_Year = Year, RTC_WeekDay = WeekDay, RTC_Month = Month, RTC_Date = Date};
    }

    /// <summary>
    /// Both arguments must be non-null.
    /// </summary>
    public static bool Equals(RTCDate obj1, RTCDate obj2)
    {
      return obj1.Year == obj2.Year && obj1.WeekDay == obj2.WeekDay && obj1.Month == obj2.Month &&
             obj1.Date == obj2.Date;
    }

    public static bool NotEquals(RTCDate obj1, RTCDate obj2)
    {
      return !Equals(obj1, obj2);
    }

    #endregion
  }
}

/*
 * Holds an hour, a minute and a daylight mode for the real-time clock, converts them to and from
 * RTCTimeDTO, and turns them into a DateTime on today's date.
 */
#region

using System;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

#endregion

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
  public class RTCTime
  {
    #region Constructor

    public RTCTime(Byte hours, Byte mintues, DayLightMode dayLight = DayLightMode.Disable)
    {
      Hours = hours;
      Mintues = mintues;
      DayLight = dayLight;
    }

    public RTCTime(RTCTime pRrtcTime)
    {
      Hours = pRrtcTime.Hours;
      Mintues = pRrtcTime.Mintues;
      DayLight = pRrtcTime.DayLight;
    }

    #endregion

    #region Static Methods

    public static RTCTime From(RTCTimeDTO pRTCTimeDTO)
    {
      // The daylight mode travels in the DTO's RTC_Seconds field, and ToDTO writes it back there.
      // In this mapping the seconds byte carries the mode, not a count of seconds.
      return new RTCTime(pRTCTimeDTO.RTC_Hours, pRTCTimeDTO.RTC_Minutes, (DayLightMode) pRTCTimeDTO.RTC_Seconds);
    }
    #endregion

    #region Public Properties

    public Byte Mintues { get; set; }

    public Byte Hours { get; set; }

    public DayLightMode DayLight { get; set; }

    #endregion

    #region Public Methods

    public RTCTimeDTO ToDTO()
    {
      return new RTCTimeDTO() {RTC_Seconds = (Byte)DayLight, RTC_Minutes = Mintues, RTC_Hours = Hours};
    }

    /// <summary>
    /// Uses today's date from the local clock. If Hours or Mintues are out of range, such as 25
    /// hours, it returns the current time instead.
    /// </summary>
    public DateTime ToDateTime()
    {
      DateTime time;
      try
      {
        time = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, Hours, Mintues, 0);
      }
      catch (ArgumentOutOfRangeException )
      {
        time = DateTime.Now;
      }
      return time;
    }

    /// <summary>
    /// Leaves DayLight unchanged and ignores the seconds.
    /// </summary>
    public void FromDateTime(DateTime time)
    {
      Hours = (Byte) time.Hour;
      Mintues = (Byte) time.Minute;
    }

    public static bool Equals(RTCTime obj1, RTCTime obj2)
    {
      return obj1.Mintues == obj2.Mintues && obj1.Hours == obj2.Hours && obj1.DayLight == obj2.DayLight;
    }

    public static bool NotEquals(RTCTime obj1, RTCTime obj2)
    {
      return !Equals(obj1, obj2);
    }

    #endregion
  }
}

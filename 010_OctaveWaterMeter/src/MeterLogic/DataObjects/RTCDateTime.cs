/*
 * Pairs an RTCDate with an RTCTime and keeps a System.DateTime view of them in m_systemDateTime.
 * Every path that replaces the date or time parts (the constructors, Update, FromSectionData) ends
 * by calling BuildDateTime to refresh that view, while the SystemDateTime setter works the other
 * way and pushes a DateTime down into the parts. The parts also travel as an RTCDateTimeDTO and as
 * an INI section named RTC_DateTime.
 */
#region

using System;
using System.Globalization;
using System.Reflection;
using IniParser.Model;
using Octave.Communication.OctaveComm.Adapter.DataTypes;


#endregion

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
  public class RTCDateTime : IConfigurationSupport
  {
    #region Private Fields

    /// <summary>
    /// Cached DateTime with seconds always zero. BuildDateTime and the SystemDateTime setter keep
    /// it in step with RTCDate and RTCTime.
    /// </summary>
    private DateTime m_systemDateTime;

    #endregion

    #region Configuration Fields
    public const string ConfigName = "RTC_DateTime";
    public const string WeekDayFieldName = "WeekDay";
    public const string DateFieldName = "Date";
    public const string MonthFieldName = "Month";
    public const string YearFieldName = "Year";
    public const string HoursFieldName = "Hours";
    public const string MinutesFieldName = "Minutes";
    public const string DayLightFieldName = "DayLight";

    #endregion

    #region Fields

    /// <summary>
    /// This field is not written to the settings file, and FromSectionData and Update never set it. The
    /// daylight mode they read is kept in RTCTime.DayLight.
    /// </summary>
    public DayLightMode DayLight;

    #endregion

    #region Constructor

    public RTCDateTime(RTCDateTimeDTO pRTCDateTimeDTO)
    {
      Update(pRTCDateTimeDTO);
    }

    /// <summary>
    /// Builds new part objects from the source's parts, so the two instances do not share them,
    /// then rebuilds the cached DateTime.
    /// </summary>
    public RTCDateTime(RTCDateTime pRTCDateTime)
    {
      RTCTime = new RTCTime(pRTCDateTime.RTCTime);
      RTCDate = new RTCDate(pRTCDateTime.RTCDate);
      BuildDateTime();
    }

    #endregion

    #region Static Methods

    public static RTCDateTime From(RTCDateTimeDTO pRtcDateTimeDTO)
    {
      return new RTCDateTime(pRtcDateTimeDTO);
    }

    #endregion

    #region Public Properties

    public RTCTime RTCTime { get; set; }

    public RTCDate RTCDate { get; set; }

    public DateTime SystemDateTime 
    { 
      get
      {
        return m_systemDateTime;
      }
      // Splits the value into the parts. Example: Sunday 2024-03-10 14:05:30 gives Year 24, Month
      // 3, Date 10, WeekDay 7, Hours 14, Mintues 5. DayOfWeek Sunday is 0 and is mapped to 7,
      // while Monday to Saturday keep 1 to 6. Seconds are dropped and the daylight mode is left as
      // it was.
      set
      {
        m_systemDateTime = value;
        RTCDate.Year = (Byte)(m_systemDateTime.Year - 2000);
        RTCDate.Month = (Byte)m_systemDateTime.Month;
        RTCDate.Date = (Byte)m_systemDateTime.Day;
        RTCDate.WeekDay = (int)m_systemDateTime.DayOfWeek == 0 ? (Byte)7 : (Byte)m_systemDateTime.DayOfWeek;
        RTCTime.Hours = (Byte)m_systemDateTime.Hour;
        RTCTime.Mintues = (Byte)m_systemDateTime.Minute;
      }
    } 

    #endregion

    #region Interface Implementations

    #region IConfigurationSupport Implementation

    public SectionData ToSectionData()
    {
      var sectionData = new SectionData(ConfigName);
      sectionData.Keys.AddKey(WeekDayFieldName, RTCDate.WeekDay.ToString(CultureInfo.InvariantCulture));
      sectionData.Keys.AddKey(DateFieldName, RTCDate.Date.ToString(CultureInfo.InvariantCulture));
      sectionData.Keys.AddKey(MonthFieldName, RTCDate.Month.ToString(CultureInfo.InvariantCulture));
      sectionData.Keys.AddKey(YearFieldName, RTCDate.Year.ToString(CultureInfo.InvariantCulture));
      sectionData.Keys.AddKey(HoursFieldName, RTCTime.Hours.ToString(CultureInfo.InvariantCulture));
      sectionData.Keys.AddKey(MinutesFieldName, RTCTime.Mintues.ToString(CultureInfo.InvariantCulture));
      // Converting the enum to its own type code yields its underlying integer, so the daylight
      // mode is written as a number, the form FromSectionData parses back.
      var dayLight = Convert.ChangeType(RTCTime.DayLight, RTCTime.DayLight.GetTypeCode());
      if (dayLight != null)
      {
        sectionData.Keys.AddKey(DayLightFieldName, dayLight.ToString());
      }
      return sectionData;
    }

    public void FromSectionData(SectionData pSectionData)
    {
      Byte byteValue1, byteValue2, byteValue3, byteValue4;
      // The four date keys are taken only together. If any is missing or is not a byte, RTCDate
      // stays as it was.
      if (pSectionData.Keys["WeekDay"] != null && pSectionData.Keys["Date"] != null &&
          pSectionData.Keys["Month"] != null && pSectionData.Keys["Year"] != null &&
          Byte.TryParse(pSectionData.Keys["WeekDay"], out byteValue1) &&
          Byte.TryParse(pSectionData.Keys["Date"], out byteValue2) &&
          Byte.TryParse(pSectionData.Keys["Month"], out byteValue3) &&
          Byte.TryParse(pSectionData.Keys["Year"], out byteValue4))
      {
          RTCDate = new RTCDate(byteValue2, byteValue3, byteValue4, byteValue1);
      }

      int dayLight;
      // Hours, minutes and daylight form a second group, and the daylight number must be a defined
      // DayLightMode. The two groups are applied independently of each other.
      if (pSectionData.Keys["Hours"] != null && pSectionData.Keys["Minutes"] != null &&
          pSectionData.Keys["DayLight"] != null &&
          Byte.TryParse(pSectionData.Keys["Hours"], out byteValue1) &&
          Byte.TryParse(pSectionData.Keys["Minutes"], out byteValue2) &&
          Int32.TryParse(pSectionData.Keys["DayLight"], out dayLight) && Enum.IsDefined(typeof(DayLightMode), dayLight))
      {
        RTCTime = new RTCTime(byteValue1, byteValue2, (DayLightMode) dayLight);
      }

      // Rebuilds the cached DateTime from whichever parts were replaced or kept.
      BuildDateTime();
    }

    #endregion

    #endregion

    #region Private Members

    private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType); 

    /// <summary>
    /// Builds the DateTime from RTCDate.Year plus 2000, with seconds zero. If the parts do not form
    /// a valid date and time, such as month 13 or hour 24, the exception is logged at debug level
    /// and the current local time is used instead.
    /// </summary>
    private void BuildDateTime()
    {
      try
      {
          m_systemDateTime = new DateTime(RTCDate.Year + 2000, RTCDate.Month, RTCDate.Date, RTCTime.Hours,
                                          RTCTime.Mintues, 0);
      }
      catch (ArgumentOutOfRangeException e)
      {
        Log.Debug (e.Message, e);
        m_systemDateTime = DateTime.Now;
      }
    }

    #endregion

    #region Public Methods

    public RTCDateTimeDTO ToDTO()
    {
      return new RTCDateTimeDTO() {RTCDateDTO = RTCDate.ToDTO(), RTCTimeDTO = RTCTime.ToDTO()};
    }

    public void Update(RTCDateTimeDTO pRTCDateTimeDTO)
    {
      RTCDate = Octave.WaterMeter.MeterLogic.DataObjects.RTCDate.From(pRTCDateTimeDTO.RTCDateDTO);
      RTCTime = Octave.WaterMeter.MeterLogic.DataObjects.RTCTime.From(pRTCDateTimeDTO.RTCTimeDTO);
      BuildDateTime();
    }

    /// <summary>
    /// Compares the date parts and the time parts, including the time's daylight mode. The public
    /// DayLight field and the cached DateTime are not compared.
    /// </summary>
    public static bool Equals(RTCDateTime obj1, RTCDateTime obj2)
    {
      return RTCTime.Equals (obj1.RTCTime, obj2.RTCTime) && RTCDate.Equals(obj1.RTCDate, obj2.RTCDate);
    }

    public static bool NotEquals(RTCDateTime obj1, RTCDateTime obj2)
    {
      return !Equals(obj1, obj2);
    }
    #endregion
  }
}

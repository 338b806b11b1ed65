/*
 * Holds the advanced 3G communication settings: an RTC parameter block (beacon type, four daily
 * read times with modes for slots 2 to 4, switched-transmit mode), a CCW update block, and a log
 * time between reads. It converts these settings to and from a transfer DTO through the
 * constructors, Update and ToDTO, and to and from an INI section named by ConfigName through
 * ToSectionData and FromSectionData. Enums are written as their integer values and parsed back as
 * integers. FromSectionData writes into the existing RtcParam and CcwParam objects, so the
 * instance must first be built from a DTO or another instance.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using IniParser.Model;
using System.Globalization;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
  [ExcludeFromCodeCoverage]
	public class A3GAdv2Cfg : IConfigurationSupport
	{
		public const string ConfigName = "Comm_3G_Adv2_Param";

    /// <summary>
    /// Key names inside the INI section; both ToSectionData and FromSectionData use them, and a
    /// renamed key means values in existing files are no longer read and keep their current values.
    /// </summary>
    public const string BeaconTypeFieldName = "BeaconType";
    public const string ReadTimeHour1FieldName = "ReadTimeHour1";
    public const string ReadTimeHour2FieldName = "ReadTimeHour2";
    public const string ReadTimeHour3FieldName = "ReadTimeHour3";
    public const string ReadTimeHour4FieldName = "ReadTimeHour4";
    public const string ReadTimeMinute1FieldName = "ReadTimeMinute1";
    public const string ReadTimeMinute2FieldName = "ReadTimeMinute2";
    public const string ReadTimeMinute3FieldName = "ReadTimeMinute3";
    public const string ReadTimeMinute4FieldName = "ReadTimeMinute4";
    public const string ReadTimeMode2FieldName = "ReadTimeMode2";
    public const string ReadTimeMode3FieldName = "ReadTimeMode3";
    public const string ReadTimeMode4FieldName = "ReadTimeMode4";
    public const string SwitchedTxFieldName = "SwitchedTx";
    public const string CcwModeFieldName = "CcwMode";
    public const string CcwPeriodFieldName = "CcwPeriod";
    public const string TBRFieldName = "TBR";

    public static A3GAdv2Cfg From(A3GAdv2CfgDTO pA3GAdv2CfgDTO)
		{
			return new A3GAdv2Cfg(pA3GAdv2CfgDTO);
		}

		public A3GAdv2Cfg(A3GAdv2CfgDTO pA3GAdv2CfgDTO)
		{
			Update(pA3GAdv2CfgDTO);
		}

    /// <summary>
    /// Builds new parameter objects from the source's instead of sharing the source's RtcParam and
    /// CcwParam references, so later edits to one instance's blocks do not reach the other through
    /// these references.
    /// </summary>
    public A3GAdv2Cfg(A3GAdv2Cfg pA3GAdv2Cfg)
    {
      RtcParam = new A3GRtcParam(pA3GAdv2Cfg.RtcParam);
      CcwParam = new A3GUpdateCCW(pA3GAdv2Cfg.CcwParam);
      LogTimeBetweenRead = pA3GAdv2Cfg.LogTimeBetweenRead;
    }

		public A3GRtcParam RtcParam { get; set; }

		public A3GUpdateCCW CcwParam { get; set; }

		public ushort LogTimeBetweenRead { get; set; }

    public SectionData ToSectionData()
    {
      var config = new SectionData(ConfigName);
      // Converting an enum to its own TypeCode yields its underlying integral value, so the key
      // holds a number such as "2" rather than the member name; FromSectionData depends on this
      // because it reads the value back with int.TryParse.
      var breakEnum = Convert.ChangeType(RtcParam.BeaconType, RtcParam.BeaconType.GetTypeCode());
      if (breakEnum != null)
        config.Keys.AddKey(BeaconTypeFieldName, breakEnum.ToString());

      // Only the hour and minute of each read time are saved, with invariant culture and no zero
      // padding (07:05 becomes "7" and "5"); the date and seconds are dropped.
      config.Keys.AddKey(ReadTimeHour1FieldName, RtcParam.ReadingTime.FirstTime.Hour.ToString(CultureInfo.InvariantCulture));
      config.Keys.AddKey(ReadTimeMinute1FieldName, RtcParam.ReadingTime.FirstTime.Minute.ToString(CultureInfo.InvariantCulture));

      var emergencyCheckTimeMode = Convert.ChangeType(RtcParam.ReadingTime.SecondTimeMode, RtcParam.ReadingTime.SecondTimeMode.GetTypeCode());
      if (emergencyCheckTimeMode != null)
        config.Keys.AddKey(ReadTimeMode2FieldName, emergencyCheckTimeMode.ToString());

      config.Keys.AddKey(ReadTimeHour2FieldName, RtcParam.ReadingTime.SecondTime.Hour.ToString(CultureInfo.InvariantCulture));
      config.Keys.AddKey(ReadTimeMinute2FieldName, RtcParam.ReadingTime.SecondTime.Minute.ToString(CultureInfo.InvariantCulture));

      var activityTimeMode = Convert.ChangeType(RtcParam.ReadingTime.ThirdTimeMode, RtcParam.ReadingTime.ThirdTimeMode.GetTypeCode());
      if (activityTimeMode != null)
        config.Keys.AddKey(ReadTimeMode3FieldName, activityTimeMode.ToString());

      config.Keys.AddKey(ReadTimeHour3FieldName, RtcParam.ReadingTime.ThirdTime.Hour.ToString(CultureInfo.InvariantCulture));
      config.Keys.AddKey(ReadTimeMinute3FieldName, RtcParam.ReadingTime.ThirdTime.Minute.ToString(CultureInfo.InvariantCulture));

      var controlTimeMode = Convert.ChangeType(RtcParam.ReadingTime.FourthTimeMode, RtcParam.ReadingTime.FourthTimeMode.GetTypeCode());
      if (controlTimeMode != null)
        config.Keys.AddKey(ReadTimeMode4FieldName, controlTimeMode.ToString());

      config.Keys.AddKey(ReadTimeHour4FieldName, RtcParam.ReadingTime.FourthTime.Hour.ToString(CultureInfo.InvariantCulture));
      config.Keys.AddKey(ReadTimeMinute4FieldName, RtcParam.ReadingTime.FourthTime.Minute.ToString(CultureInfo.InvariantCulture));

      var switchDailyFreqMode = Convert.ChangeType(RtcParam.SwitchTxMode, RtcParam.SwitchTxMode.GetTypeCode());
      if (switchDailyFreqMode != null)
        config.Keys.AddKey(SwitchedTxFieldName, switchDailyFreqMode.ToString());

      var ccwMode = Convert.ChangeType(CcwParam.Mode, CcwParam.Mode.GetTypeCode());
      if (ccwMode != null)
        config.Keys.AddKey(CcwModeFieldName, ccwMode.ToString());

      config.Keys.AddKey(CcwPeriodFieldName, CcwParam.Period.ToString(CultureInfo.InvariantCulture));

      config.Keys.AddKey(TBRFieldName, LogTimeBetweenRead.ToString(CultureInfo.InvariantCulture));

      return config;
    }

    /// <summary>
    /// Every key is handled on its own: a missing, unparsable or undefined value leaves that
    /// property unchanged, so a partial section updates only the keys it holds.
    /// </summary>
    public void FromSectionData(SectionData pSectionData)
    {
      //
      // System RTC param and CCW
      //
      if (pSectionData.Keys[BeaconTypeFieldName] != null)
      {
        int breakTypeVal;

        // Enum.IsDefined rejects integers with no matching A3GBeaconType member, so an
        // out-of-range number in the file cannot be cast into the property.
        if (int.TryParse(pSectionData.Keys[BeaconTypeFieldName], out breakTypeVal) &&
            Enum.IsDefined(typeof(A3GBeaconType), breakTypeVal))
          RtcParam.BeaconType = (A3GBeaconType)breakTypeVal;
      }

      // A read time is changed only when both its hour and minute parse; for example Hour1 "7"
      // with Minute1 missing leaves FirstTime as it was.
      bool parseHourSucceeded = false;
      bool parseMinuteSucceeded = false;
      int hourVal = 0;
      int minVal = 0;
      if (pSectionData.Keys[ReadTimeHour1FieldName] != null)
      {
        parseHourSucceeded = int.TryParse(pSectionData.Keys[ReadTimeHour1FieldName], out hourVal);
      }
      if (pSectionData.Keys[ReadTimeMinute1FieldName] != null)
      {
        parseMinuteSucceeded = int.TryParse(pSectionData.Keys[ReadTimeMinute1FieldName], out minVal);
      }
      if (parseHourSucceeded && parseMinuteSucceeded)
      {
        // The time is placed on today's date when this runs; the hour must be 0–23 and the minute
        // 0–59, since the DateTime constructor throws for other values.
        RtcParam.ReadingTime.FirstTime = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, hourVal, minVal, 0);
      }


      // The flags are reset before each slot; otherwise a missing Hour2 key would keep slot 1's
      // success flag and hourVal, and SecondTime would get slot 1's hour.
      parseHourSucceeded = false;
      parseMinuteSucceeded = false;
      if (pSectionData.Keys[ReadTimeHour2FieldName] != null)
      {
        parseHourSucceeded = int.TryParse(pSectionData.Keys[ReadTimeHour2FieldName], out hourVal);
      }
      if (pSectionData.Keys[ReadTimeMinute2FieldName] != null)
      {
        parseMinuteSucceeded = int.TryParse(pSectionData.Keys[ReadTimeMinute2FieldName], out minVal);
      }
      if (parseHourSucceeded && parseMinuteSucceeded)
      {
        RtcParam.ReadingTime.SecondTime = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, hourVal, minVal, 0);
      }


      parseHourSucceeded = false;
      parseMinuteSucceeded = false;
      if (pSectionData.Keys[ReadTimeHour3FieldName] != null)
      {
        parseHourSucceeded = int.TryParse(pSectionData.Keys[ReadTimeHour3FieldName], out hourVal);
      }
      if (pSectionData.Keys[ReadTimeMinute3FieldName] != null)
      {
        parseMinuteSucceeded = int.TryParse(pSectionData.Keys[ReadTimeMinute3FieldName], out minVal);
      }
      if (parseHourSucceeded && parseMinuteSucceeded)
      {
        RtcParam.ReadingTime.ThirdTime = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, hourVal, minVal, 0);
      }

      
      parseHourSucceeded = false;
      parseMinuteSucceeded = false;
      if (pSectionData.Keys[ReadTimeHour4FieldName] != null)
      {
        parseHourSucceeded = int.TryParse(pSectionData.Keys[ReadTimeHour4FieldName], out hourVal);
      }
      if (pSectionData.Keys[ReadTimeMinute4FieldName] != null)
      {
        parseMinuteSucceeded = int.TryParse(pSectionData.Keys[ReadTimeMinute4FieldName], out minVal);
      }
      if (parseHourSucceeded && parseMinuteSucceeded)
      {
        RtcParam.ReadingTime.FourthTime = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, hourVal, minVal, 0);
      }


      // Only slots 2 to 4 have a mode key; the first read time has no mode setting.
      int breakEnum;
      if(pSectionData.Keys[ReadTimeMode2FieldName] != null)
      {

        if (int.TryParse(pSectionData.Keys[ReadTimeMode2FieldName], out breakEnum) && Enum.IsDefined(typeof(A3GReadTimeMode), breakEnum))
          RtcParam.ReadingTime.SecondTimeMode = (A3GReadTimeMode) breakEnum;
      }
      if (pSectionData.Keys[ReadTimeMode3FieldName] != null)
      {
        if (int.TryParse(pSectionData.Keys[ReadTimeMode3FieldName], out breakEnum) && Enum.IsDefined(typeof(A3GReadTimeMode), breakEnum))
          RtcParam.ReadingTime.ThirdTimeMode = (A3GReadTimeMode) breakEnum;
      }
      if (pSectionData.Keys[ReadTimeMode4FieldName] != null)
      {
        if (int.TryParse(pSectionData.Keys[ReadTimeMode4FieldName], out breakEnum) && Enum.IsDefined(typeof(A3GReadTimeMode), breakEnum))
          RtcParam.ReadingTime.FourthTimeMode = (A3GReadTimeMode) breakEnum;
      }
      if (pSectionData.Keys[SwitchedTxFieldName] != null)
      {
        if (int.TryParse(pSectionData.Keys[SwitchedTxFieldName], out breakEnum) && Enum.IsDefined(typeof(A3GSwitchTxMode), breakEnum))
          RtcParam.SwitchTxMode = (A3GSwitchTxMode) breakEnum;
      }
      if (pSectionData.Keys[CcwModeFieldName] != null)
      {
        if (int.TryParse(pSectionData.Keys[CcwModeFieldName], out breakEnum) && Enum.IsDefined(typeof(A3GCcwUpdateMode), breakEnum))
          CcwParam.Mode = (A3GCcwUpdateMode)breakEnum;
      }


      // UInt16.TryParse fails on negative numbers and on values above 65535, so such entries keep
      // the current Period or LogTimeBetweenRead.
      ushort breakUInt16;
      if (pSectionData.Keys[CcwPeriodFieldName] != null)
      {
        if (UInt16.TryParse(pSectionData.Keys[CcwPeriodFieldName], out breakUInt16))
          CcwParam.Period = breakUInt16;
      }
      if (pSectionData.Keys[TBRFieldName] != null)
      {
        if (UInt16.TryParse(pSectionData.Keys[TBRFieldName], out breakUInt16))
          LogTimeBetweenRead = breakUInt16;
      }

    }

    public A3GAdv2CfgDTO ToDTO()
    {
      return new A3GAdv2CfgDTO { RTCParam = RtcParam.ToDTO(), CCWParam = CcwParam.ToDTO(), LogTimeBetweenRead = LogTimeBetweenRead };
    }

    /// <summary>
    /// Assigns new objects built by From instead of changing the current ones, so references to the
    /// old RtcParam or CcwParam held elsewhere do not see the new values.
    /// </summary>
    public void Update(A3GAdv2CfgDTO pA3GAdv2CfgDTO)
		{
			RtcParam = A3GRtcParam.From(pA3GAdv2CfgDTO.RTCParam);
			CcwParam = A3GUpdateCCW.From(pA3GAdv2CfgDTO.CCWParam);
			LogTimeBetweenRead = pA3GAdv2CfgDTO.LogTimeBetweenRead;
		}

		#region Comparer

		/// <summary>
		/// Compares the three settings by value, using each block's own static Equals; the
		/// &amp;&amp; chain stops at the first difference, starting with LogTimeBetweenRead.
		/// </summary>
		public static bool Equals(A3GAdv2Cfg obj1, A3GAdv2Cfg obj2)
		{
			return (obj1.LogTimeBetweenRead == obj2.LogTimeBetweenRead) &&
				   (A3GRtcParam.Equals(obj1.RtcParam, obj2.RtcParam)) &&
				   (A3GUpdateCCW.Equals(obj1.CcwParam, obj2.CcwParam));
		}

		public static bool NotEquals(A3GAdv2Cfg obj1, A3GAdv2Cfg obj2)
		{
			return (!Equals(obj1, obj2));
		}
		#endregion
	}
}

/*
 * Holds a pressure sensor's settings and converts them between three forms: the DTO exchanged with
 * the communication adapter, an INI section named Pressure_Cfg, and these in-memory objects.
 * PressureSensorConfig owns a low and a high PressureAlarm and a PressureSensorRtcParam, which
 * wraps a PressureSensorReadingTime with six scheduled read slots, each a time of day plus an
 * enable mode. Objects are normally built from a DTO through From or the DTO constructor, both of
 * which run Update. ToSectionData, FromSectionData and ToDTO then read the alarms and RtcParam, so
 * those must already be set. Static Equals and NotEquals helpers compare field by field, and
 * PressureValue wraps a single float reading with the same From, ToDTO and Update pattern.
 */
using System;
using System.Globalization;
using IniParser.Model;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
	public class PressureSensorConfig : IConfigurationSupport
	{
		/// <summary>
		/// These section and key names are shared by ToSectionData and FromSectionData. If one is
		/// renamed, a file written with the old name no longer matches, and that value keeps its
		/// current setting on load.
		/// </summary>
		public const string ConfigName = "Pressure_Cfg";
		public const string TypeFieldName = "Type";
		public const string ReadTypeFieldName = "ReadType";
		public const string ReadPeriodFieldName = "ReadPeriod";
		public const string ValueTypeFieldName = "ValueType";
		public const string ActivateQuantFieldName = "ActivateQuant";
		public const string EnableMaskFieldName = "EnableMask";
		public const string LowThresholdFieldName = "LowThreshold";
		public const string LowStartFieldName = "LowStart";
		public const string LowStopFieldName = "LowStop";
		public const string LowFilterDurationTime = "LowFilterTime";
		public const string HighThresholdFieldName = "HighThreshold";
		public const string HighStartFieldName = "HighStart";
		public const string HighStopFieldName = "HighStop";
		public const string HighFilterDurationTime = "HighFilterTime";
		/// <summary>
		/// Read slot n uses ReadTimeHourn, ReadTimeMinuten and ReadTimeModen. FromSectionData
		/// applies a slot only when all three of its keys parse.
		/// </summary>
		public const string ReadTimeHour1FieldName = "ReadTimeHour1";
		public const string ReadTimeHour2FieldName = "ReadTimeHour2";
		public const string ReadTimeHour3FieldName = "ReadTimeHour3";
		public const string ReadTimeHour4FieldName = "ReadTimeHour4";
		public const string ReadTimeHour5FieldName = "ReadTimeHour5";
		public const string ReadTimeHour6FieldName = "ReadTimeHour6";
		public const string ReadTimeMinute1FieldName = "ReadTimeMinute1";
		public const string ReadTimeMinute2FieldName = "ReadTimeMinute2";
		public const string ReadTimeMinute3FieldName = "ReadTimeMinute3";
		public const string ReadTimeMinute4FieldName = "ReadTimeMinute4";
		public const string ReadTimeMinute5FieldName = "ReadTimeMinute5";
		public const string ReadTimeMinute6FieldName = "ReadTimeMinute6";
		public const string ReadTimeMode1FieldName = "ReadTimeMode1";
		public const string ReadTimeMode2FieldName = "ReadTimeMode2";
		public const string ReadTimeMode3FieldName = "ReadTimeMode3";
		public const string ReadTimeMode4FieldName = "ReadTimeMode4";
		public const string ReadTimeMode5FieldName = "ReadTimeMode5";
		public const string ReadTimeMode6FieldName = "ReadTimeMode6";
		/// <summary>
		/// These are public fields, not properties. LowAlarm and HighAlarm are dereferenced by
		/// ToSectionData, FromSectionData, ToDTO and Equals, so they must be non-null before any of
		/// those calls.
		/// </summary>
		public PressureSensorType SensorType;
	    public PressureReadMode ReadMode;
		public ushort ReadPeriod;
		public PressureValueType ValueType;
		public PressureAlarm LowAlarm;
		public PressureAlarm HighAlarm;

	    /// <summary>
	    /// Factory form of the DTO constructor, matching the From(dto) pattern of the other classes
	    /// here.
	    /// </summary>
	    public static PressureSensorConfig From(PressureSensorCfgDTO pPressureSensorCfgDTO)
	    {
	        return new PressureSensorConfig(pPressureSensorCfgDTO);
	    }

        /// <summary>
        /// Fills every field, RtcParam included, by delegating to Update.
        /// </summary>
        public PressureSensorConfig(PressureSensorCfgDTO pPressureSensorCfgDTO)
        {
            Update(pPressureSensorCfgDTO);
        }

		/// <summary>
		/// Copies the scalar fields and builds new alarm objects by passing each source alarm
		/// through ToDTO, so the copy's alarms are separate instances. RtcParam is not assigned
		/// here and stays null, so it must be set before ToSectionData, ToDTO or the read-time part
		/// of FromSectionData runs on a copy.
		/// </summary>
		public PressureSensorConfig(PressureSensorConfig pPressureSensorCfg)
		{
			SensorType = pPressureSensorCfg.SensorType;
			ReadMode = pPressureSensorCfg.ReadMode;
			ReadPeriod = pPressureSensorCfg.ReadPeriod;
			ValueType = pPressureSensorCfg.ValueType;
			LowAlarm = new PressureAlarm(pPressureSensorCfg.LowAlarm.ToDTO());
			HighAlarm = new PressureAlarm(pPressureSensorCfg.HighAlarm.ToDTO());
		}

		/// <summary>
		/// The six-slot read schedule, set by Update from the DTO.
		/// </summary>
		public PressureSensorRtcParam RtcParam { get; set; }

		/// <summary>
		/// Builds the Pressure_Cfg section. Enums are written as their underlying integer, so a
		/// member with value 2 is stored as "2", not as its name. Numbers use the invariant culture
		/// so FromSectionData can read them back on any locale.
		/// </summary>
		public IniParser.Model.SectionData ToSectionData()
		{
			SectionData sectionData = new SectionData(ConfigName);
			// Convert.ChangeType with the enum's own type code returns the boxed underlying
			// integer, for example an Int32 for an int-based enum, and its ToString gives the
			// digits.
			var sensorType = Convert.ChangeType(SensorType, SensorType.GetTypeCode());
			if (sensorType != null)
			{
				sectionData.Keys.AddKey(TypeFieldName, sensorType.ToString());
			}
			var readMode = Convert.ChangeType(ReadMode, ReadMode.GetTypeCode());
			if (readMode != null)
			{
                sectionData.Keys.AddKey(ReadTypeFieldName, readMode.ToString());
			}
			// ReadPeriod is a ushort, so it is written as plain digits from 0 to 65535.
			sectionData.Keys.AddKey(ReadPeriodFieldName, ReadPeriod.ToString(CultureInfo.InvariantCulture));
			var valueType = Convert.ChangeType(ValueType, ValueType.GetTypeCode());
			if (valueType != null)
			{
				sectionData.Keys.AddKey(ValueTypeFieldName, valueType.ToString());
			}
			// Alarm keys are added low first, then high, each as threshold, start, stop and filter
			// time. Key order in the written section follows these AddKey calls.
			sectionData.Keys.AddKey(LowThresholdFieldName, LowAlarm.ActThreshold.ToString(CultureInfo.InvariantCulture));
			sectionData.Keys.AddKey(LowStartFieldName, LowAlarm.StartDuration.ToString(CultureInfo.InvariantCulture));
			sectionData.Keys.AddKey(LowStopFieldName, LowAlarm.StopDuration.ToString(CultureInfo.InvariantCulture));
			sectionData.Keys.AddKey(LowFilterDurationTime, LowAlarm.FilterDurationTime.ToString(CultureInfo.InvariantCulture));
			sectionData.Keys.AddKey(HighThresholdFieldName, HighAlarm.ActThreshold.ToString(CultureInfo.InvariantCulture));
			sectionData.Keys.AddKey(HighStartFieldName, HighAlarm.StartDuration.ToString(CultureInfo.InvariantCulture));
			sectionData.Keys.AddKey(HighStopFieldName, HighAlarm.StopDuration.ToString(CultureInfo.InvariantCulture));
			sectionData.Keys.AddKey(HighFilterDurationTime, HighAlarm.FilterDurationTime.ToString(CultureInfo.InvariantCulture));
			// Each of the six slots writes an hour, a minute and a mode. Only the time of day is
			// kept and the DateTime's date is dropped. For example, FirstTime 07:30 with a mode of
			// value 1 gives ReadTimeHour1=7, ReadTimeMinute1=30 and ReadTimeMode1=1.
			sectionData.Keys.AddKey(ReadTimeHour1FieldName, RtcParam.ReadingTime.FirstTime.Hour.ToString(CultureInfo.InvariantCulture));
			sectionData.Keys.AddKey(ReadTimeMinute1FieldName, RtcParam.ReadingTime.FirstTime.Minute.ToString(CultureInfo.InvariantCulture));
			var readTimeMode1 = Convert.ChangeType(RtcParam.ReadingTime.FirstTimeMode, RtcParam.ReadingTime.FirstTimeMode.GetTypeCode());
			if (readTimeMode1 != null)
			{
				sectionData.Keys.AddKey(ReadTimeMode1FieldName, readTimeMode1.ToString());
			}
			sectionData.Keys.AddKey(ReadTimeHour2FieldName, RtcParam.ReadingTime.SecondTime.Hour.ToString(CultureInfo.InvariantCulture));
			sectionData.Keys.AddKey(ReadTimeMinute2FieldName, RtcParam.ReadingTime.SecondTime.Minute.ToString(CultureInfo.InvariantCulture));
			var readTimeMode2 = Convert.ChangeType(RtcParam.ReadingTime.SecondTimeMode, RtcParam.ReadingTime.SecondTimeMode.GetTypeCode());
			if (readTimeMode2 != null)
			{
				sectionData.Keys.AddKey(ReadTimeMode2FieldName, readTimeMode2.ToString());
			}
			sectionData.Keys.AddKey(ReadTimeHour3FieldName, RtcParam.ReadingTime.ThirdTime.Hour.ToString(CultureInfo.InvariantCulture));
			sectionData.Keys.AddKey(ReadTimeMinute3FieldName, RtcParam.ReadingTime.ThirdTime.Minute.ToString(CultureInfo.InvariantCulture));
			var readTimeMode3 = Convert.ChangeType(RtcParam.ReadingTime.ThirdTimeMode, RtcParam.ReadingTime.ThirdTimeMode.GetTypeCode());
			if (readTimeMode3 != null)
			{
				sectionData.Keys.AddKey(ReadTimeMode3FieldName, readTimeMode3.ToString());
			}
			sectionData.Keys.AddKey(ReadTimeHour4FieldName, RtcParam.ReadingTime.FourthTime.Hour.ToString(CultureInfo.InvariantCulture));
			sectionData.Keys.AddKey(ReadTimeMinute4FieldName, RtcParam.ReadingTime.FourthTime.Minute.ToString(CultureInfo.InvariantCulture));
			var readTimeMode4 = Convert.ChangeType(RtcParam.ReadingTime.FourthTimeMode, RtcParam.ReadingTime.FourthTimeMode.GetTypeCode());
			if (readTimeMode4 != null)
			{
				sectionData.Keys.AddKey(ReadTimeMode4FieldName, readTimeMode4.ToString());
			}
            sectionData.Keys.AddKey(ReadTimeHour5FieldName, RtcParam.ReadingTime.FifthTime.Hour.ToString(CultureInfo.InvariantCulture));
			sectionData.Keys.AddKey(ReadTimeMinute5FieldName, RtcParam.ReadingTime.FifthTime.Minute.ToString(CultureInfo.InvariantCulture));
			var readTimeMode5 = Convert.ChangeType(RtcParam.ReadingTime.FifthTimeMode, RtcParam.ReadingTime.FifthTimeMode.GetTypeCode());
			if (readTimeMode5 != null)
			{
				sectionData.Keys.AddKey(ReadTimeMode5FieldName, readTimeMode5.ToString());
			}
			sectionData.Keys.AddKey(ReadTimeHour6FieldName, RtcParam.ReadingTime.SixthTime.Hour.ToString(CultureInfo.InvariantCulture));
			sectionData.Keys.AddKey(ReadTimeMinute6FieldName, RtcParam.ReadingTime.SixthTime.Minute.ToString(CultureInfo.InvariantCulture));
			var readTimeMode6 = Convert.ChangeType(RtcParam.ReadingTime.SixthTimeMode, RtcParam.ReadingTime.SixthTimeMode.GetTypeCode());
			if (readTimeMode6 != null)
			{
				sectionData.Keys.AddKey(ReadTimeMode6FieldName, readTimeMode6.ToString());
			}
			return sectionData;
		}
		
		/// <summary>
		/// Overwrites only the fields whose key is present and parses. A missing, malformed or
		/// out-of-range value leaves the current value, so calling this on an object built from a
		/// DTO layers the INI values on top of it. Enum keys must be decimal integers that name a
		/// defined member; for example Type="9" is ignored if no member has value 9.
		/// </summary>
		public void FromSectionData(SectionData pSectionData)
		{
		    // lInt and readPeriod are scratch out targets reused for several keys. Each is read
		    // only inside the branch where its TryParse succeeded.
		    int lInt;
            ushort readPeriod;
			if (pSectionData.Keys[TypeFieldName] != null)
			{
				if (Int32.TryParse(pSectionData.Keys[TypeFieldName], out lInt) && Enum.IsDefined(typeof (PressureSensorType), lInt))
				{
					SensorType = (PressureSensorType) lInt;
				}
				
			}
			if (pSectionData.Keys[ReadTypeFieldName] != null)
			{
				if (Int32.TryParse(pSectionData.Keys[ReadTypeFieldName], out lInt) && Enum.IsDefined(typeof(PressureReadMode), lInt))
				{
					ReadMode = (PressureReadMode) lInt;
				}
			}
			if (pSectionData.Keys[ReadPeriodFieldName] != null)
			{
				// ushort.TryParse uses the current culture and rejects negatives and anything
				// above 65535, so "70000" leaves ReadPeriod unchanged.
				if (ushort.TryParse(pSectionData.Keys[ReadPeriodFieldName], out readPeriod))
				{
				    ReadPeriod = readPeriod;
				}
			}
			// ValueType gets the same integer-plus-IsDefined check as Type and ReadType.
			if (pSectionData.Keys[ValueTypeFieldName] != null)
			{
				if (Int32.TryParse(pSectionData.Keys[ValueTypeFieldName], out lInt) && Enum.IsDefined(typeof(PressureValueType), lInt))
				{
					ValueType = (PressureValueType) lInt;
				}
			}
			if (pSectionData.Keys[LowThresholdFieldName] != null)
			{
                float lFloat;
				// This parse uses the invariant culture, as ToSectionData writes with the
				// invariant culture, so "1.5" reads the same on a comma-decimal machine.
				if (float.TryParse(pSectionData.Keys[LowThresholdFieldName], NumberStyles.Float, CultureInfo.InvariantCulture, out lFloat))
				{
					LowAlarm.ActThreshold = lFloat;
				}
			}
			// The alarm start and stop durations reuse readPeriod as a ushort scratch value, so
			// the same 0 to 65535 range applies.
			if (pSectionData.Keys[LowStartFieldName] != null)
			{
				if (ushort.TryParse(pSectionData.Keys[LowStartFieldName], out readPeriod))
				{
					LowAlarm.StartDuration = readPeriod;
				}
			}
			if (pSectionData.Keys[LowStopFieldName] != null)
			{
				if (ushort.TryParse(pSectionData.Keys[LowStopFieldName], out readPeriod))
				{
					LowAlarm.StopDuration = readPeriod;
				}
			}
			if(pSectionData.Keys[LowFilterDurationTime] != null)
			{
				byte filterDuration;
				// A filter time must fit a byte, 0 to 255. For example "300" fails the parse and
				// keeps the old value.
				if(byte.TryParse(pSectionData.Keys[LowFilterDurationTime], out filterDuration))
				{
					LowAlarm.FilterDurationTime = filterDuration;
				}
			}
			if (pSectionData.Keys[HighThresholdFieldName] != null)
			{
                float lFloat;
				if (float.TryParse(pSectionData.Keys[HighThresholdFieldName], NumberStyles.Float, CultureInfo.InvariantCulture, out lFloat))
				{
					HighAlarm.ActThreshold = lFloat;
				}
			}
			if (pSectionData.Keys[HighStartFieldName] != null)
			{
				if (ushort.TryParse(pSectionData.Keys[HighStartFieldName], out readPeriod))
				{
					HighAlarm.StartDuration = readPeriod;
				}
			}
			if (pSectionData.Keys[HighStopFieldName] != null)
			{
				if (ushort.TryParse(pSectionData.Keys[HighStopFieldName], out readPeriod))
				{
					HighAlarm.StopDuration = readPeriod;
				}
			}
			if (pSectionData.Keys[HighFilterDurationTime] != null)
			{
				byte filterDuration;
				if (byte.TryParse(pSectionData.Keys[HighFilterDurationTime], out filterDuration))
				{
					HighAlarm.FilterDurationTime = filterDuration;
				}
			}
            // These scratch values are shared by all six slots through ref. A failed slot can
            // leave them partly overwritten, but they are applied only when GetReadTime returns
            // true.
            int tmpHours = 0;
            int tmpMinutes = 0;
		    PressureSensorReadTimeMode tmpReadTimeMode = PressureSensorReadTimeMode.Disable;
		    if (GetReadTime(pSectionData, ReadTimeHour1FieldName, ReadTimeMinute1FieldName, ReadTimeMode1FieldName, ref tmpHours, ref tmpMinutes, ref tmpReadTimeMode))
		    {
			    // The stored DateTime takes today's date with the parsed hour and minute. An hour
			    // above 23 or a minute above 59 still passes GetReadTime, and this constructor
			    // then throws ArgumentOutOfRangeException.
			    RtcParam.ReadingTime.FirstTime = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, tmpHours, tmpMinutes, 0);
			    RtcParam.ReadingTime.FirstTimeMode = tmpReadTimeMode;
		    }
		    if (GetReadTime(pSectionData, ReadTimeHour2FieldName, ReadTimeMinute2FieldName, ReadTimeMode2FieldName, ref tmpHours, ref tmpMinutes, ref tmpReadTimeMode))
		    {
			    RtcParam.ReadingTime.SecondTime = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, tmpHours, tmpMinutes, 0);
			    RtcParam.ReadingTime.SecondTimeMode = tmpReadTimeMode;
		    }
		    if (GetReadTime(pSectionData, ReadTimeHour3FieldName, ReadTimeMinute3FieldName, ReadTimeMode3FieldName, ref tmpHours, ref tmpMinutes, ref tmpReadTimeMode))
		    {
			    RtcParam.ReadingTime.ThirdTime = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, tmpHours, tmpMinutes, 0);
			    RtcParam.ReadingTime.ThirdTimeMode = tmpReadTimeMode;
		    }
		    if (GetReadTime(pSectionData, ReadTimeHour4FieldName, ReadTimeMinute4FieldName, ReadTimeMode4FieldName, ref tmpHours, ref tmpMinutes, ref tmpReadTimeMode))
		    {
			    RtcParam.ReadingTime.FourthTime = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, tmpHours, tmpMinutes, 0);
			    RtcParam.ReadingTime.FourthTimeMode = tmpReadTimeMode;
		    }
		    if (GetReadTime(pSectionData, ReadTimeHour5FieldName, ReadTimeMinute5FieldName, ReadTimeMode5FieldName, ref tmpHours, ref tmpMinutes, ref tmpReadTimeMode))
		    {
			    RtcParam.ReadingTime.FifthTime = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, tmpHours, tmpMinutes, 0);
			    RtcParam.ReadingTime.FifthTimeMode = tmpReadTimeMode;
		    }
		    if (GetReadTime(pSectionData, ReadTimeHour6FieldName, ReadTimeMinute6FieldName, ReadTimeMode6FieldName, ref tmpHours, ref tmpMinutes, ref tmpReadTimeMode))
		    {
			    RtcParam.ReadingTime.SixthTime = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, tmpHours, tmpMinutes, 0);
			    RtcParam.ReadingTime.SixthTimeMode = tmpReadTimeMode;
		    }
		}

	    /// <summary>
	    /// Reads one slot's hour, minute and mode, and returns true only when all three keys exist
	    /// and parse. TryParse writes its out value even on failure, into the caller's ref
	    /// variables, so callers must ignore those values when this returns false. Enum.TryParse
	    /// accepts either a member name or a number, so the numeric text written by ToSectionData
	    /// reads back.
	    /// </summary>
	    private bool GetReadTime(SectionData pSectionData, string ReadTimeHoursFieldName, string ReadTimeMinuteFieldName, string ReadTimeMode1FieldName,
	                                      ref int hours, ref int minutes, ref PressureSensorReadTimeMode mode)
	    {
	        bool result = false;
	        bool tmpMinutes = false;
	        bool tmpTimeMode = false;
	        if (pSectionData.Keys[ReadTimeHoursFieldName] != null)
	        {
	            result = Int32.TryParse(pSectionData.Keys[ReadTimeHoursFieldName], out hours);
	        }
	        if (pSectionData.Keys[ReadTimeMinuteFieldName] != null)
	        {
	            tmpMinutes = Int32.TryParse(pSectionData.Keys[ReadTimeMinuteFieldName], out minutes);
	        }
	        if (pSectionData.Keys[ReadTimeMode1FieldName] != null)
	        {
	            tmpTimeMode = Enum.TryParse(pSectionData.Keys[ReadTimeMode1FieldName], out mode);
	        }
	        return result && tmpMinutes && tmpTimeMode;
	    }

		/// <summary>
		/// Enums go into the DTO by byte cast. RtcParam and both alarms must be non-null here.
		/// </summary>
		public PressureSensorCfgDTO ToDTO()
        {
            return new PressureSensorCfgDTO()
            {
                Type = (byte) SensorType,
                ReadType = (byte) ReadMode,
                ReadPeriod = ReadPeriod,
                ValueType = (byte) ValueType,
                LowAlarm = LowAlarm.ToDTO(),
                HighAlarm = HighAlarm.ToDTO(),
                PressureSensorRtcParam = RtcParam.ToDTO()
            };
        }

        /// <summary>
        /// Replaces every field, including new alarm and RtcParam objects built from the DTO.
        /// Unlike FromSectionData, the enum casts do not check Enum.IsDefined, so any byte carries
        /// over; for example Type 200 becomes an unnamed PressureSensorType value.
        /// </summary>
        public void Update(PressureSensorCfgDTO pPressureSensorCfgDTO)
        {
		    SensorType = (PressureSensorType) pPressureSensorCfgDTO.Type;
		    ReadMode = (PressureReadMode) pPressureSensorCfgDTO.ReadType;
			ReadPeriod = pPressureSensorCfgDTO.ReadPeriod;
		    ValueType = (PressureValueType) pPressureSensorCfgDTO.ValueType;
		    LowAlarm = PressureAlarm.From(pPressureSensorCfgDTO.LowAlarm);
            HighAlarm = PressureAlarm.From(pPressureSensorCfgDTO.HighAlarm);
            RtcParam = PressureSensorRtcParam.From(pPressureSensorCfgDTO.PressureSensorRtcParam);
        }

	    /// <summary>
	    /// Compares the four scalar settings and the threshold, filter time, start and stop of each
	    /// alarm. Both arguments must be non-null. Thresholds use exact float equality. The read
	    /// times in RtcParam are not part of this check; PressureSensorRtcParam.Equals compares
	    /// them.
	    /// </summary>
	    public static bool Equals(PressureSensorConfig obj1, PressureSensorConfig obj2)
	    {
		    return obj1.SensorType == obj2.SensorType &&
		           obj1.ReadMode == obj2.ReadMode &&
		           obj1.ReadPeriod == obj2.ReadPeriod &&
		           obj1.ValueType == obj2.ValueType &&
		           obj1.LowAlarm.ActThreshold == obj2.LowAlarm.ActThreshold &&
		           obj1.LowAlarm.FilterDurationTime == obj2.LowAlarm.FilterDurationTime &&
		           obj1.LowAlarm.StartDuration == obj2.LowAlarm.StartDuration &&
		           obj1.LowAlarm.StopDuration == obj2.LowAlarm.StopDuration &&
		           obj1.HighAlarm.ActThreshold == obj2.HighAlarm.ActThreshold &&
		           obj1.HighAlarm.FilterDurationTime == obj2.HighAlarm.FilterDurationTime &&
		           obj1.HighAlarm.StartDuration == obj2.HighAlarm.StartDuration &&
		           obj1.HighAlarm.StopDuration == obj2.HighAlarm.StopDuration;
	    }

	    public static bool NotEquals(PressureSensorConfig obj1, PressureSensorConfig obj2)
	    {
		    return !Equals(obj1, obj2);
	    }
	}

	/// <summary>
	/// Six scheduled read slots. Each holds a DateTime, of which only the hour and minute carry
	/// meaning, and a mode. The class converts to and from the DTO's per-slot state flag, hour byte
	/// and minute byte.
	/// </summary>
	public class PressureSensorReadingTime
	{
		/// <summary>
		/// DateTime and the mode enum are value types, so these assignments give an independent
		/// copy.
		/// </summary>
		public PressureSensorReadingTime(PressureSensorReadingTime pPressureSensorReadingTime)
		{
			FirstTimeMode = pPressureSensorReadingTime.FirstTimeMode;
			FirstTime = pPressureSensorReadingTime.FirstTime;
			SecondTimeMode = pPressureSensorReadingTime.SecondTimeMode;
			SecondTime = pPressureSensorReadingTime.SecondTime;
			ThirdTimeMode = pPressureSensorReadingTime.ThirdTimeMode;
			ThirdTime = pPressureSensorReadingTime.ThirdTime;
			FourthTimeMode = pPressureSensorReadingTime.FourthTimeMode;
			FourthTime = pPressureSensorReadingTime.FourthTime;
			FifthTimeMode = pPressureSensorReadingTime.FifthTimeMode;
			FifthTime = pPressureSensorReadingTime.FifthTime;
			SixthTimeMode = pPressureSensorReadingTime.SixthTimeMode;
			SixthTime = pPressureSensorReadingTime.SixthTime;
		}

        /// <summary>
        /// Private, so instances come only from the copy constructor or from From, which sets every
        /// slot's mode.
        /// </summary>
        private PressureSensorReadingTime() {}

	    /// <summary>
	    /// Each slot's bool state becomes mode value 1 when true and 0 when false. A time is built
	    /// on today's date only when hour &lt; 24 and minute &lt; 60; otherwise that slot's
	    /// DateTime stays default, midnight of year 1. For example, RtcHours2=25 with
	    /// RtcMinutes2=10 leaves SecondTime at default, and ToDTO later sends that slot as 0:00.
	    /// </summary>
	    public static PressureSensorReadingTime From(PressureSensorReadingTimeDTO pPressureSensorReadingTimeDTO)
	    {
		    PressureSensorReadingTime pressureSensorReadingTime = new PressureSensorReadingTime();
		    pressureSensorReadingTime.FirstTimeMode = (PressureSensorReadTimeMode)(pPressureSensorReadingTimeDTO.RtcState1 ? 1 : 0);
		    if(pPressureSensorReadingTimeDTO.RtcHours1 < 24 && pPressureSensorReadingTimeDTO.RtcMinutes1 < 60)
		    {
			    pressureSensorReadingTime.FirstTime = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, pPressureSensorReadingTimeDTO.RtcHours1, pPressureSensorReadingTimeDTO.RtcMinutes1, 0);
		    }
		    pressureSensorReadingTime.SecondTimeMode = (PressureSensorReadTimeMode)(pPressureSensorReadingTimeDTO.RtcState2 ? 1 : 0);
		    if (pPressureSensorReadingTimeDTO.RtcHours2 < 24 && pPressureSensorReadingTimeDTO.RtcMinutes2 < 60)
		    {
			    pressureSensorReadingTime.SecondTime = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, pPressureSensorReadingTimeDTO.RtcHours2, pPressureSensorReadingTimeDTO.RtcMinutes2, 0);
		    }
		    pressureSensorReadingTime.ThirdTimeMode = (PressureSensorReadTimeMode)(pPressureSensorReadingTimeDTO.RtcState3 ? 1 : 0);
		    if (pPressureSensorReadingTimeDTO.RtcHours3 < 24 && pPressureSensorReadingTimeDTO.RtcMinutes3 < 60)
		    {
			    pressureSensorReadingTime.ThirdTime = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, pPressureSensorReadingTimeDTO.RtcHours3, pPressureSensorReadingTimeDTO.RtcMinutes3, 0);
		    }
		    pressureSensorReadingTime.FourthTimeMode = (PressureSensorReadTimeMode)(pPressureSensorReadingTimeDTO.RtcState4 ? 1 : 0);
		    if (pPressureSensorReadingTimeDTO.RtcHours4 < 24 && pPressureSensorReadingTimeDTO.RtcMinutes4 < 60)
		    {
			    pressureSensorReadingTime.FourthTime = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, pPressureSensorReadingTimeDTO.RtcHours4, pPressureSensorReadingTimeDTO.RtcMinutes4, 0);
		    }
		    pressureSensorReadingTime.FifthTimeMode = (PressureSensorReadTimeMode)(pPressureSensorReadingTimeDTO.RtcState5 ? 1 : 0);
		    if (pPressureSensorReadingTimeDTO.RtcHours5 < 24 && pPressureSensorReadingTimeDTO.RtcMinutes5 < 60)
		    {
			    pressureSensorReadingTime.FifthTime = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, pPressureSensorReadingTimeDTO.RtcHours5, pPressureSensorReadingTimeDTO.RtcMinutes5, 0);
		    }
		    pressureSensorReadingTime.SixthTimeMode = (PressureSensorReadTimeMode)(pPressureSensorReadingTimeDTO.RtcState6 ? 1 : 0);
		    if (pPressureSensorReadingTimeDTO.RtcHours6 < 24 && pPressureSensorReadingTimeDTO.RtcMinutes6 < 60)
		    {
			    pressureSensorReadingTime.SixthTime = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, pPressureSensorReadingTimeDTO.RtcHours6, pPressureSensorReadingTimeDTO.RtcMinutes6, 0);
		    }
		    return pressureSensorReadingTime;
	    }

	    public PressureSensorReadTimeMode FirstTimeMode { get; set; }

        public DateTime FirstTime { get; set; }

        public PressureSensorReadTimeMode SecondTimeMode { get; set; }

        public DateTime SecondTime { get; set; }

        public PressureSensorReadTimeMode ThirdTimeMode { get; set; }

        public DateTime ThirdTime { get; set; }

        public PressureSensorReadTimeMode FourthTimeMode { get; set; }

        public DateTime FourthTime { get; set; }

        public PressureSensorReadTimeMode FifthTimeMode { get; set; }

        public DateTime FifthTime { get; set; }

        public PressureSensorReadTimeMode SixthTimeMode { get; set; }

        public DateTime SixthTime { get; set; }

        /// <summary>
        /// A slot's state is true only when its mode equals Enable; any other value sends false.
        /// Hour (0 to 23) and Minute (0 to 59) always fit in a byte.
        /// </summary>
        public PressureSensorReadingTimeDTO ToDTO()
        {
	        return new PressureSensorReadingTimeDTO()
		    {
			    RtcState1 = FirstTimeMode == PressureSensorReadTimeMode.Enable, RtcHours1 = (byte) FirstTime.Hour, RtcMinutes1 = (byte) FirstTime.Minute,
			    RtcState2 = SecondTimeMode == PressureSensorReadTimeMode.Enable, RtcHours2 = (byte) SecondTime.Hour, RtcMinutes2 = (byte) SecondTime.Minute,
			    RtcState3 = ThirdTimeMode == PressureSensorReadTimeMode.Enable, RtcHours3 = (byte) ThirdTime.Hour, RtcMinutes3 = (byte) ThirdTime.Minute,
			    RtcState4 = FourthTimeMode == PressureSensorReadTimeMode.Enable, RtcHours4= (byte)FourthTime.Hour, RtcMinutes4 = (byte)FourthTime.Minute,
			    RtcState5 = FifthTimeMode == PressureSensorReadTimeMode.Enable, RtcHours5 = (byte) FifthTime.Hour, RtcMinutes5 = (byte) FifthTime.Minute,
			    RtcState6 = SixthTimeMode == PressureSensorReadTimeMode.Enable, RtcHours6 = (byte) SixthTime.Hour, RtcMinutes6 = (byte) SixthTime.Minute
		    };
	    }

	    /// <summary>
	    /// Compares the modes and the full DateTime values, date included. Two objects built from
	    /// the same DTO on different days are therefore not equal, even with identical hours and
	    /// minutes. Both arguments must be non-null.
	    /// </summary>
	    public static bool Equals(PressureSensorReadingTime obj1, PressureSensorReadingTime obj2)
	    {
		    return obj1.FirstTimeMode == obj2.FirstTimeMode &&
		           obj1.SecondTimeMode == obj2.SecondTimeMode &&
		           obj1.ThirdTimeMode == obj2.ThirdTimeMode &&
		           obj1.FourthTimeMode == obj2.FourthTimeMode &&
		           obj1.FifthTimeMode == obj2.FifthTimeMode &&
		           obj1.SixthTimeMode == obj2.SixthTimeMode &&
		           DateTime.Compare(obj1.FirstTime, obj2.FirstTime) == 0 &&
		           DateTime.Compare(obj1.SecondTime, obj2.SecondTime) == 0 &&
		           DateTime.Compare(obj1.ThirdTime, obj2.ThirdTime) == 0 &&
		           DateTime.Compare(obj1.FourthTime, obj2.FourthTime) == 0 &&
		           DateTime.Compare(obj1.FifthTime, obj2.FifthTime) == 0 &&
		           DateTime.Compare(obj1.SixthTime, obj2.SixthTime) == 0;
	    }

	    public static bool NotEquals(PressureSensorReadingTime obj1, PressureSensorReadingTime obj2)
	    {
		    return !Equals(obj1, obj2);
	    }
	}
 
    /// <summary>
    /// Wraps the read schedule to match the DTO's nesting. ToDTO and Equals reach through
    /// ReadingTime, which must be non-null.
    /// </summary>
    public class PressureSensorRtcParam
	{
		/// <summary>
		/// Copies the schedule through its copy constructor, so edits to the copy's slots leave the
		/// source unchanged.
		/// </summary>
		public PressureSensorRtcParam(PressureSensorRtcParam pPressureSensorRtcParam)
		{
			ReadingTime = new PressureSensorReadingTime(pPressureSensorRtcParam.ReadingTime);
		}
        private PressureSensorRtcParam() {}

	    /// <summary>
	    /// Builds the schedule from the nested DTO, applying the hour and minute range checks of
	    /// PressureSensorReadingTime.From.
	    /// </summary>
	    public static PressureSensorRtcParam From(PressureSensorRtcParamDTO pPressureSensorRtcParamDTO)
	    {
		    return new PressureSensorRtcParam()
		    {
			    ReadingTime = PressureSensorReadingTime.From(pPressureSensorRtcParamDTO.ReadingTime)
		    };
	    }

        public PressureSensorReadingTime ReadingTime { get; set; }

        public PressureSensorRtcParamDTO ToDTO() {
            return new PressureSensorRtcParamDTO() {
				ReadingTime = ReadingTime.ToDTO()
			};
        }

	    /// <summary>
	    /// Delegates to PressureSensorReadingTime.Equals, so the date part of each slot also counts
	    /// here.
	    /// </summary>
	    public static bool Equals(PressureSensorRtcParam obj1, PressureSensorRtcParam obj2)
	    {
		    return PressureSensorReadingTime.Equals(obj1.ReadingTime, obj2.ReadingTime);
	    }

	    public static bool NotEquals(PressureSensorRtcParam obj1, PressureSensorRtcParam obj2)
	    {
		    return !Equals(obj1, obj2);
	    }
	}

	/// <summary>
	/// Holds one pressure reading as a float, copied to and from its DTO. Update overwrites the
	/// value in place.
	/// </summary>
	public class PressureValue
	{
        public static PressureValue From(PressureValueDTO pPressureValueDTO)
        {
            return new PressureValue(pPressureValueDTO);
        }

        public PressureValue(PressureValueDTO pPressureValueDTO)

        {
            Update(pPressureValueDTO);
        }

        public float Value { get; set; }

        public PressureValueDTO ToDTO()
        {
            return new PressureValueDTO
            {
                Value = Value
            };
        }

        public void Update(PressureValueDTO pPressureValueDTO)
        {
            Value = pPressureValueDTO.Value;
        }
    }
}

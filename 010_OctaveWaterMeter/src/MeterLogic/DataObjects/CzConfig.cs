/*
 * Holds a meter's CZ communication settings as plain properties and converts them between three
 * forms: the CzConfigDTO used by the communication adapter, an INI SectionData named Comm_CZ_Cfg,
 * and copies of itself. Building from a DTO goes through Update, which reads fixed byte positions
 * and runs date and hour bytes through BCDConverter.FromBCD; ToDTO writes the same positions back.
 * ToSectionData and FromSectionData store a subset of the properties as strings under the key
 * constants, with histogram entries numbered from 1. Equals compares every property, including
 * both histogram arrays element by element.
 */
#region Using clauses
using System;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using log4net;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.WaterMeter.MeterLogic.DataObjects;
using Octave.WaterMeter.MeterLogic.Converters;
using IniParser.Model;
using System.Globalization;
#endregion

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// None of the setters check values or ranges. Whatever is stored here goes into ToDTO and
    /// ToSectionData as it is, apart from the BCD and enum conversions those methods apply.
    /// </summary>
    public class CzConfig: IConfigurationSupport
    {
        #region Public properties
        /// <summary>
        /// Section name given to the section ToSectionData builds. FromSectionData never looks at
        /// the section name of what it is given and reads only its keys.
        /// </summary>
        public const string ConfigName = "Comm_CZ_Cfg";
        public const string SavePeriodHour1FieldName = "SavePeriodHour1";
        public const string SavePeriodDay1FieldName = "SavePeriodDay1";
        public const string SavePeriodMonth1FieldName = "SavePeriodMonth1";
        public const string SavePeriodHour2FieldName = "SavePeriodHour2";
        public const string SavePeriodDay2FieldName = "SavePeriodDay2";
        public const string SavePeriodMonth2FieldName = "SavePeriodMonth2";
        public const string SavePeriodFreqFieldName = "SavePeriodFreq";
        public const string MaxAlarmThresholdFieldName = "MaxAlarmThreshold";
        public const string MaxAlarmPeriodFieldName = "MaxAlarmPeriod";
        public const string MaxAlarmScaleFieldName = "MaxAlarmScale";
        public const string MaxAlarmTypeFieldName = "MaxAlarmType";
        public const string MinAlarmThresholdFieldName = "MinAlarmThreshold";
        public const string MinAlarmPeriodFieldName = "MinAlarmPeriod";
        public const string MinAlarmScaleFieldName = "MinAlarmScale";
        /// <summary>
        /// The key strings are what the INI file holds, and they need not match the constant or
        /// property names: the night start and end hours are stored under "NightAlarmPeriod" and
        /// "NightMinAlarmScale". Changing any string stops files already written with the old
        /// string from being read.
        /// </summary>
        public const string NightAlarmStartHourFieldName = "NightAlarmPeriod";
        public const string NightAlarmEndHourFieldName = "NightMinAlarmScale";
        public const string DayLightSaveFieldName = "DayLightSave";
        /// <summary>
        /// The histogram keys are prefixes. Both INI methods append a 1-based index, so
        /// HistoThreshold[0] is stored as HistFlowThrshld1 and the start hour of HistTimeDistrib[2]
        /// as HistAccStartHour3.
        /// </summary>
        public const string HistFlowThrshldFieldName = "HistFlowThrshld";
        public const string HistAccStartHourFieldName = "HistAccStartHour";
        public const string HistAccEndHourFieldName = "HistAccEndHour";
        public const string HistAccStartDayFieldName = "HistAccStartDay";
        public const string HistAccEndDayFieldName = "HistAccEndDay";
        public const string HistAccMonthsFieldName = "HistAccMonths";
        public const string FrameConfigFieldName = "FrameConfig";

        /// <summary>
        /// Creates a CzConfig instance from a CzConfigDTO
        /// </summary>
        [ExcludeFromCodeCoverage]
        public static CzConfig From(CzConfigDTO pCzBaseConfig)
        {
            // Same result as the DTO constructor, offered as a named factory.
            return new CzConfig(pCzBaseConfig);
        }

        #endregion
        #region constructor
        /// <summary>
        /// Creates a CzConfig instance from a CzConfigDTO
        /// </summary>
        [ExcludeFromCodeCoverage]
        public CzConfig(CzConfigDTO pCzConfig)
        {
            // All assignment happens in Update, so this constructor has the same preconditions.
            // The DTO, each of its byte arrays and TimeDistrib must be non-null and long enough
            // for the fixed indices Update reads.
            Update(pCzConfig);
        }

        /// <summary>
        /// Copy constructor. Scalars and enums are value types and copy directly. Both arrays get
        /// new instances, so later edits to this copy's arrays, such as those FromSectionData
        /// makes, do not write into the source's arrays. Both source arrays must be non-null.
        /// </summary>
        public CzConfig(CzConfig pCzConfig)
        {
            FirstPeriodHour = pCzConfig.FirstPeriodHour;
            FirstPeriodDay = pCzConfig.FirstPeriodDay;
            FirstPeriodMonth = pCzConfig.FirstPeriodMonth;
            SecondPeriodHour = pCzConfig.SecondPeriodHour;
            SecondPeriodDay = pCzConfig.SecondPeriodDay;
            SecondPeriodMonth = pCzConfig.SecondPeriodMonth;
            SavePeriod = pCzConfig.SavePeriod;
            MaxAlarmVolume = pCzConfig.MaxAlarmVolume;
            MaxAlarmThreshold = pCzConfig.MaxAlarmThreshold;
            MaxAlarmPeriod = pCzConfig.MaxAlarmPeriod;
            MaxAlarmScale = pCzConfig.MaxAlarmScale;
            MaxAlarmType = pCzConfig.MaxAlarmType;
            MinAlarmVolume = pCzConfig.MinAlarmVolume;
            MinAlarmThreshold = pCzConfig.MinAlarmThreshold;
            MinAlarmPeriod = pCzConfig.MinAlarmPeriod;
            MinAlarmScale = pCzConfig.MinAlarmScale;
            NightAlarmVolume = pCzConfig.NightAlarmVolume;
            NightAlarmThreshold = pCzConfig.NightAlarmThreshold;
            NightAlarmStartHour = pCzConfig.NightAlarmStartHour;
            NightAlarmEndHour = pCzConfig.NightAlarmEndHour;
            DayLightSaving = pCzConfig.DayLightSaving;
            FrameConfig = pCzConfig.FrameConfig;
            StatusConfig = pCzConfig.StatusConfig;
            // Array.Copy puts the float values into a fresh array. Update and ToDTO, by contrast,
            // share the array reference.
            HistoThreshold = new float[pCzConfig.HistoThreshold.Length];
            Array.Copy(pCzConfig.HistoThreshold, HistoThreshold, pCzConfig.HistoThreshold.Length);
            HistTimeDistrib = new CzHistogramItem[pCzConfig.HistTimeDistrib.Length];
            for (int i = 0; i < pCzConfig.HistTimeDistrib.Length; i++)
            {
                // Each item is a new CzHistogramItem object built from the source item. Setting
                // InitHour and similar properties on one config's items therefore does not touch
                // the other config's item objects.
                HistTimeDistrib[i] = new CzHistogramItem(pCzConfig.HistTimeDistrib[i]);
            }
        }
        #endregion
        #region IConfigurationSupport implementation
        /// <summary>
        /// Hour, day and month of the two periods, held as plain values. They go through
        /// BCDConverter.ToBCD when written to the DTO or INI and through FromBCD when read back.
        /// </summary>
        public byte FirstPeriodHour { get; set; }
        public byte FirstPeriodDay { get; set; }
        public byte FirstPeriodMonth { get; set; }
        public byte SecondPeriodHour { get; set; }
        public byte SecondPeriodDay { get; set; }
        public byte SecondPeriodMonth { get; set; }
        public CzSavePeriod SavePeriod { get; set; }
        /// <summary>
        /// MaxAlarmVolume, MinAlarmVolume, NightAlarmVolume, NightAlarmThreshold and StatusConfig
        /// travel only through the DTO and the copy constructor. ToSectionData writes no key for
        /// them and FromSectionData never sets them, so after an INI load they keep whatever the
        /// target object already held.
        /// </summary>
        public double MaxAlarmVolume { get; set; }
        public double MaxAlarmThreshold { get; set; }
        public CzAlarmPeriod MaxAlarmPeriod { get; set; }
        public byte MaxAlarmScale { get; set; }
        public CzAlarmType MaxAlarmType { get; set; }
        public double MinAlarmVolume { get; set; }
        public double MinAlarmThreshold { get; set; }
        public CzAlarmPeriod MinAlarmPeriod { get; set; }
        public byte MinAlarmScale { get; set; }
        public double NightAlarmVolume { get; set; }
        public double NightAlarmThreshold { get; set; }
        public byte NightAlarmStartHour { get; set; }
        public byte NightAlarmEndHour { get; set; }
        public DayLightMode DayLightSaving { get; set; }
        public ushort FrameConfig { get; set; }
        public ushort StatusConfig { get; set; }
        /// <summary>
        /// The lengths of these two arrays fix how many numbered histogram keys are written and
        /// read. The lengths come from Update or the copy constructor, and the INI methods never
        /// resize the arrays.
        /// </summary>
        public float[] HistoThreshold { get; set; }
        public CzHistogramItem[] HistTimeDistrib { get; set; }
        /// <summary>
        /// Builds a new section named ConfigName. The period and night-window hours, days and
        /// months pass through BCDConverter.ToBCD before being written as decimal strings.
        /// Thresholds, scales, histogram hours and FrameConfig are written as they are. Numbers use
        /// invariant culture, so a double is written with '.' as the decimal separator whatever the
        /// machine's locale.
        /// </summary>
        public SectionData ToSectionData()
        {
            SectionData lSection = new SectionData(ConfigName);
            lSection.Keys.AddKey(SavePeriodHour1FieldName, BCDConverter.ToBCD(FirstPeriodHour).ToString(CultureInfo.InvariantCulture));
            lSection.Keys.AddKey(SavePeriodDay1FieldName, BCDConverter.ToBCD(FirstPeriodDay).ToString(CultureInfo.InvariantCulture));
            lSection.Keys.AddKey(SavePeriodMonth1FieldName, BCDConverter.ToBCD(FirstPeriodMonth).ToString(CultureInfo.InvariantCulture));
            lSection.Keys.AddKey(SavePeriodHour2FieldName, BCDConverter.ToBCD(SecondPeriodHour).ToString(CultureInfo.InvariantCulture));
            lSection.Keys.AddKey(SavePeriodDay2FieldName, BCDConverter.ToBCD(SecondPeriodDay).ToString(CultureInfo.InvariantCulture));
            lSection.Keys.AddKey(SavePeriodMonth2FieldName, BCDConverter.ToBCD(SecondPeriodMonth).ToString(CultureInfo.InvariantCulture));
            // For an enum, GetTypeCode returns the code of its underlying integral type.
            // ChangeType therefore yields a boxed number, and ToString writes a numeric string
            // such as "2" rather than the member name. FromSectionData parses it back with
            // int.TryParse.
            var lVal = Convert.ChangeType(SavePeriod, SavePeriod.GetTypeCode());
            if (lVal != null)
            {
                lSection.Keys.AddKey(SavePeriodFreqFieldName, lVal.ToString());
            }
            lSection.Keys.AddKey(MaxAlarmThresholdFieldName, MaxAlarmThreshold.ToString(CultureInfo.InvariantCulture));
            lVal = Convert.ChangeType(MaxAlarmPeriod, MaxAlarmPeriod.GetTypeCode());
            if (lVal != null)
            {
                lSection.Keys.AddKey(MaxAlarmPeriodFieldName, lVal.ToString());
            }
            lSection.Keys.AddKey(MaxAlarmScaleFieldName, MaxAlarmScale.ToString(CultureInfo.InvariantCulture));
            lVal = Convert.ChangeType(MaxAlarmType, MaxAlarmType.GetTypeCode());
            if (lVal != null)
            {
                lSection.Keys.AddKey(MaxAlarmTypeFieldName, lVal.ToString());
            }
            lSection.Keys.AddKey(MinAlarmThresholdFieldName, MinAlarmThreshold.ToString(CultureInfo.InvariantCulture));
            lVal = Convert.ChangeType(MinAlarmPeriod, MinAlarmPeriod.GetTypeCode());
            if (lVal != null)
            {
                lSection.Keys.AddKey(MinAlarmPeriodFieldName, lVal.ToString());
            }
            lSection.Keys.AddKey(MinAlarmScaleFieldName, MinAlarmScale.ToString(CultureInfo.InvariantCulture));

            lSection.Keys.AddKey(NightAlarmStartHourFieldName, BCDConverter.ToBCD(NightAlarmStartHour).ToString(CultureInfo.InvariantCulture));
            lSection.Keys.AddKey(NightAlarmEndHourFieldName, BCDConverter.ToBCD(NightAlarmEndHour).ToString(CultureInfo.InvariantCulture));
            lVal = Convert.ChangeType(DayLightSaving, DayLightSaving.GetTypeCode());
            if (lVal != null)
            {
                lSection.Keys.AddKey(DayLightSaveFieldName, lVal.ToString());
            }
            // Writes one key per threshold. For example, three thresholds produce HistFlowThrshld1
            // to HistFlowThrshld3, and an empty array writes none.
            for (int i = 0; i < HistoThreshold.Length; i++)
            {
                lSection.Keys.AddKey(HistFlowThrshldFieldName + (i + 1).ToString(), HistoThreshold[i].ToString(CultureInfo.InvariantCulture));
            }
            for (int i = 0; i < HistTimeDistrib.Length; i++)
            {
                // Histogram hours are written raw, not as BCD, while days and months go through
                // HistDayToValue and HistMonthsToValue. FromSectionData applies HistDayToDisplay
                // and HistMonthsToDisplay to those keys when reading.
                lSection.Keys.AddKey(HistAccStartHourFieldName + (i + 1).ToString(), HistTimeDistrib[i].InitHour.ToString(CultureInfo.InvariantCulture));
                lSection.Keys.AddKey(HistAccEndHourFieldName + (i + 1).ToString(), HistTimeDistrib[i].EndHour.ToString(CultureInfo.InvariantCulture));
                lSection.Keys.AddKey(HistAccStartDayFieldName + (i + 1).ToString(), CzHistogramItem.HistDayToValue(HistTimeDistrib[i].InitWeekDay).ToString(CultureInfo.InvariantCulture));
                lSection.Keys.AddKey(HistAccEndDayFieldName + (i + 1).ToString(), CzHistogramItem.HistDayToValue(HistTimeDistrib[i].EndWeekDay).ToString(CultureInfo.InvariantCulture));
                lSection.Keys.AddKey(HistAccMonthsFieldName + (i + 1).ToString(), CzHistogramItem.HistMonthsToValue(HistTimeDistrib[i].Months).ToString(CultureInfo.InvariantCulture));


            }
            lSection.Keys.AddKey(FrameConfigFieldName, FrameConfig.ToString(CultureInfo.InvariantCulture));
            return lSection;
        }

        /// <summary>
        /// Overlays values from an INI section onto this object. A property changes only when its
        /// key is present and parses; a missing or malformed key leaves the current value. For that
        /// reason the object must already be fully built, from a DTO or a copy, before this is
        /// called. BCD fields are parsed as the stored decimal byte and then passed through
        /// FromBCD.
        /// </summary>
        public void FromSectionData(SectionData pSectionData)
        {
            byte lByte;
            // byte.TryParse rejects negatives, non-numeric text and anything above 255, and the
            // field then stays unchanged. For example, "300" is skipped.
            if (pSectionData.Keys[SavePeriodHour1FieldName] != null && byte.TryParse(pSectionData.Keys[SavePeriodHour1FieldName], out lByte))
            {
                FirstPeriodHour = BCDConverter.FromBCD(lByte);
            }
            if (pSectionData.Keys[SavePeriodDay1FieldName] != null && byte.TryParse(pSectionData.Keys[SavePeriodDay1FieldName], out lByte))
            {
                FirstPeriodDay = BCDConverter.FromBCD(lByte);
            }
            if (pSectionData.Keys[SavePeriodMonth1FieldName] != null && byte.TryParse(pSectionData.Keys[SavePeriodMonth1FieldName], out lByte))
            {
                FirstPeriodMonth = BCDConverter.FromBCD(lByte);
            }
            if (pSectionData.Keys[SavePeriodHour2FieldName] != null && byte.TryParse(pSectionData.Keys[SavePeriodHour2FieldName], out lByte))
            {
                SecondPeriodHour = BCDConverter.FromBCD(lByte);
            }
            if (pSectionData.Keys[SavePeriodDay2FieldName] != null && byte.TryParse(pSectionData.Keys[SavePeriodDay2FieldName], out lByte))
            {
                SecondPeriodDay = BCDConverter.FromBCD(lByte);
            }
            if (pSectionData.Keys[SavePeriodMonth2FieldName] != null && byte.TryParse(pSectionData.Keys[SavePeriodMonth2FieldName], out lByte))
            {
                SecondPeriodMonth = BCDConverter.FromBCD(lByte);
            }
            double lDbl;
            ushort lSh;
            int lNum;
            // Enum keys are parsed as int and applied only if Enum.IsDefined finds a matching
            // member. A number with no member is ignored rather than cast.
            if (pSectionData.Keys[SavePeriodFreqFieldName] != null && int.TryParse(pSectionData.Keys[SavePeriodFreqFieldName], out lNum) && Enum.IsDefined(typeof(CzSavePeriod), lNum))
            {
                SavePeriod = (CzSavePeriod)lNum;
            }
            // NumberStyles.Float with invariant culture accepts a leading sign, a '.' decimal
            // point and exponent forms such as 1.5E3, which covers the output of ToSectionData.
            if (pSectionData.Keys[MaxAlarmThresholdFieldName] != null && double.TryParse(pSectionData.Keys[MaxAlarmThresholdFieldName], NumberStyles.Float, CultureInfo.InvariantCulture, out lDbl))
            {
                MaxAlarmThreshold = lDbl;
            }
            if (pSectionData.Keys[MaxAlarmPeriodFieldName] != null && int.TryParse(pSectionData.Keys[MaxAlarmPeriodFieldName], out lNum) && Enum.IsDefined(typeof(CzAlarmPeriod), lNum))
            {
                MaxAlarmPeriod = (CzAlarmPeriod)lNum;
            }
            // Scales are read as raw bytes, without BCD, mirroring how ToSectionData wrote them.
            if (pSectionData.Keys[MaxAlarmScaleFieldName] != null && byte.TryParse(pSectionData.Keys[MaxAlarmScaleFieldName], out lByte)) 
            {
                MaxAlarmScale = lByte; 
            }
            if (pSectionData.Keys[MaxAlarmTypeFieldName] != null && int.TryParse(pSectionData.Keys[MaxAlarmTypeFieldName], out lNum) && Enum.IsDefined(typeof(CzAlarmType), lNum))
            {
                MaxAlarmType = (CzAlarmType)lNum;
            }
            if (pSectionData.Keys[MinAlarmThresholdFieldName] != null && double.TryParse(pSectionData.Keys[MinAlarmThresholdFieldName], NumberStyles.Float, CultureInfo.InvariantCulture, out lDbl))
            {
                MinAlarmThreshold = lDbl;
            }
            if (pSectionData.Keys[MinAlarmPeriodFieldName] != null && int.TryParse(pSectionData.Keys[MinAlarmPeriodFieldName], out lNum) && Enum.IsDefined(typeof(CzAlarmPeriod), lNum))
            {
                MinAlarmPeriod = (CzAlarmPeriod)lNum;
            }
            if (pSectionData.Keys[MinAlarmScaleFieldName] != null && byte.TryParse(pSectionData.Keys[MinAlarmScaleFieldName], out lByte)) 
            {
                MinAlarmScale = lByte; 
            }
            // Night hours are read from the "NightAlarmPeriod" and "NightMinAlarmScale" keys and
            // decoded with FromBCD, mirroring the ToBCD used when writing.
            if (pSectionData.Keys[NightAlarmStartHourFieldName] != null && byte.TryParse(pSectionData.Keys[NightAlarmStartHourFieldName], out lByte))
            {
                NightAlarmStartHour = BCDConverter.FromBCD(lByte);
            }
            if (pSectionData.Keys[NightAlarmEndHourFieldName] != null && byte.TryParse(pSectionData.Keys[NightAlarmEndHourFieldName], out lByte))
            {
                NightAlarmEndHour = BCDConverter.FromBCD(lByte);
            }
            if (pSectionData.Keys[DayLightSaveFieldName] != null && int.TryParse(pSectionData.Keys[DayLightSaveFieldName], out lNum) && Enum.IsDefined(typeof(DayLightMode), lNum))
            {
                DayLightSaving = (DayLightMode)lNum;
            }

            int i;
            string lVal;
            // The loop runs over the existing array, so the section cannot add thresholds. Keys
            // beyond the array's length are ignored, and missing keys keep the current value. If
            // Update took this array straight from a DTO, writing an element here also changes
            // that DTO's HistoThresholdQ.
            for (i = 0; i < HistoThreshold.Length; i++)
            {
                lVal = pSectionData.Keys[HistFlowThrshldFieldName + (i + 1).ToString()];
                float lFloat;
                if (lVal != null && float.TryParse(lVal, NumberStyles.Float, CultureInfo.InvariantCulture, out lFloat))
                {
                    HistoThreshold[i] = lFloat;
                }
            }
            // Items are modified in place, and each of an item's five parts is applied on its own.
            // A section that holds only some keys for an entry therefore updates those parts and
            // leaves the rest.
            for (i = 0; i < HistTimeDistrib.Length; i++)
            {
                if (pSectionData.Keys[HistAccStartHourFieldName + (i + 1).ToString()] != null)
                {
                    if (byte.TryParse(pSectionData.Keys[HistAccStartHourFieldName + (i + 1).ToString()], out lByte))
                    {
                        HistTimeDistrib[i].InitHour = lByte;
                    }
                }
                if (pSectionData.Keys[HistAccEndHourFieldName + (i + 1).ToString()] != null)
                {
                    if (byte.TryParse(pSectionData.Keys[HistAccEndHourFieldName + (i + 1).ToString()], out lByte))
                    {
                        HistTimeDistrib[i].EndHour = lByte;
                    }
                }
                if (pSectionData.Keys[HistAccStartDayFieldName + (i + 1).ToString()] != null)
                {
                    if (byte.TryParse(pSectionData.Keys[HistAccStartDayFieldName + (i + 1).ToString()], out lByte))
                    {
                        // The byte is cast to CzHistDay without an IsDefined check, so any value
                        // from 0 to 255 reaches HistDayToDisplay.
                        HistTimeDistrib[i].InitWeekDay = CzHistogramItem.HistDayToDisplay((CzHistDay)lByte);
                    }
                }
                if (pSectionData.Keys[HistAccEndDayFieldName + (i + 1).ToString()] != null)
                {
                    if (byte.TryParse(pSectionData.Keys[HistAccEndDayFieldName + (i + 1).ToString()], out lByte))
                    {
                        HistTimeDistrib[i].EndWeekDay = CzHistogramItem.HistDayToDisplay((CzHistDay)lByte);
                    }
                }
                if (pSectionData.Keys[HistAccMonthsFieldName + (i + 1).ToString()] != null)
                {
                    // Months are parsed as ushort (0 to 65535), not byte, and cast to CzHistMonth
                    // before HistMonthsToDisplay.
                    if (ushort.TryParse(pSectionData.Keys[HistAccMonthsFieldName + (i + 1).ToString()], out lSh))
                    {
                        HistTimeDistrib[i].Months = CzHistogramItem.HistMonthsToDisplay((CzHistMonth)lSh);
                    }
                }
            }
            // lSh was last used for months, but TryParse overwrites it, so no earlier value
            // carries over into FrameConfig.
            if (pSectionData.Keys[FrameConfigFieldName] != null && ushort.TryParse(pSectionData.Keys[FrameConfigFieldName], out lSh))
            {
                FrameConfig = lSh;
            }

        }
        #endregion

        /// <summary>
        /// Builds the adapter DTO with fixed byte layouts that Update reads back at the same
        /// indices. The period arrays are [hour, day, month] in BCD, Alarm_EXC_Cfg is [period,
        /// scale, type], Alarm_DEF_Cfg is [period, scale] and Alarm_noct_Cfg is [start hour, end
        /// hour] in BCD. Any index changed here needs the same change in Update.
        /// </summary>
        public CzConfigDTO ToDTO()
        {
            CzConfigDTO lDto = new CzConfigDTO();
            lDto.HVconfiguration1 = new byte[3];
            lDto.HVconfiguration1[0] = BCDConverter.ToBCD(FirstPeriodHour);
            lDto.HVconfiguration1[1] = BCDConverter.ToBCD(FirstPeriodDay);
            lDto.HVconfiguration1[2] = BCDConverter.ToBCD(FirstPeriodMonth);
            lDto.HVconfiguration2 = new byte[3];
            lDto.HVconfiguration2[0] = BCDConverter.ToBCD(SecondPeriodHour);
            lDto.HVconfiguration2[1] = BCDConverter.ToBCD(SecondPeriodDay);
            lDto.HVconfiguration2[2] = BCDConverter.ToBCD(SecondPeriodMonth);

            // Enums are narrowed to byte by a cast, so the DTO holds their numeric values.
            lDto.VRconfiguration = (byte)SavePeriod;
            lDto.Alarm_VolExc = MaxAlarmVolume;
            lDto.IndAlarmEXC = MaxAlarmThreshold;
            lDto.Alarm_EXC_Cfg = new byte[3];
            lDto.Alarm_EXC_Cfg[0] = (byte)MaxAlarmPeriod;
            lDto.Alarm_EXC_Cfg[1] = MaxAlarmScale;
            lDto.Alarm_EXC_Cfg[2] = (byte)MaxAlarmType;
            lDto.Alarm_VolDef = MinAlarmVolume;
            lDto.IndAlarmD = MinAlarmThreshold;
            lDto.Alarm_DEF_Cfg = new byte[2];
            lDto.Alarm_DEF_Cfg[0] = (byte)MinAlarmPeriod;
            lDto.Alarm_DEF_Cfg[1] = MinAlarmScale;
            lDto.Alarm_VolNoc = NightAlarmVolume;
            lDto.IndAlarmN = NightAlarmThreshold;
            lDto.Alarm_noct_Cfg = new byte[2];
            lDto.Alarm_noct_Cfg[0] = BCDConverter.ToBCD(NightAlarmStartHour);
            lDto.Alarm_noct_Cfg[1] = BCDConverter.ToBCD(NightAlarmEndHour);
            lDto.LightDaySavCfg = (byte)DayLightSaving;
            lDto.VFrameCfg = FrameConfig;
            lDto.CfgStatus = StatusConfig;
            // Assigns the same array instance, not a copy, so later edits to either HistoThreshold
            // or the DTO's HistoThresholdQ are seen by both.
            lDto.HistoThresholdQ = HistoThreshold;
            lDto.TimeDistrib = new CzTmDistStrDTO[HistTimeDistrib.Length];
            for (int i = 0; i < lDto.TimeDistrib.Length; i++)
            {
                // Each histogram item produces its own DTO through CzHistogramItem.ToDTO. The DTO
                // array keeps the length and order of HistTimeDistrib.
                lDto.TimeDistrib[i] = HistTimeDistrib[i].ToDTO();
            }
            return lDto;
        }
        /// <summary>
        /// Overwrites every property from the DTO; unlike FromSectionData, nothing here is
        /// optional. The period and EXC arrays need at least three bytes, and the DEF and night
        /// arrays at least two. A shorter array throws IndexOutOfRangeException part way through,
        /// after earlier properties have already changed.
        /// </summary>
        public void Update(CzConfigDTO pCzConfig)
        {
            FirstPeriodHour = BCDConverter.FromBCD(pCzConfig.HVconfiguration1[0]);
            FirstPeriodDay = BCDConverter.FromBCD(pCzConfig.HVconfiguration1[1]);
            FirstPeriodMonth = BCDConverter.FromBCD(pCzConfig.HVconfiguration1[2]);
            SecondPeriodHour = BCDConverter.FromBCD(pCzConfig.HVconfiguration2[0]);
            SecondPeriodDay = BCDConverter.FromBCD(pCzConfig.HVconfiguration2[1]);
            SecondPeriodMonth = BCDConverter.FromBCD(pCzConfig.HVconfiguration2[2]);
            // Enum values are cast without validation, so an undefined number in the DTO is kept
            // as it is. FromSectionData, by contrast, drops undefined values.
            SavePeriod = (CzSavePeriod)pCzConfig.VRconfiguration;
            MaxAlarmVolume = pCzConfig.Alarm_VolExc;
            MaxAlarmThreshold = pCzConfig.IndAlarmEXC;
            MaxAlarmPeriod = (CzAlarmPeriod)pCzConfig.Alarm_EXC_Cfg[0];
            MaxAlarmScale = pCzConfig.Alarm_EXC_Cfg[1]; 
            MaxAlarmType = (CzAlarmType)pCzConfig.Alarm_EXC_Cfg[2];
            MinAlarmVolume = pCzConfig.Alarm_VolDef;
            MinAlarmThreshold = pCzConfig.IndAlarmD;
            MinAlarmPeriod = (CzAlarmPeriod)pCzConfig.Alarm_DEF_Cfg[0];
            MinAlarmScale = pCzConfig.Alarm_DEF_Cfg[1]; 
            NightAlarmVolume = pCzConfig.Alarm_VolNoc;
            NightAlarmThreshold = pCzConfig.IndAlarmN;
            NightAlarmStartHour = BCDConverter.FromBCD(pCzConfig.Alarm_noct_Cfg[0]);
            NightAlarmEndHour = BCDConverter.FromBCD(pCzConfig.Alarm_noct_Cfg[1]);
            DayLightSaving = (DayLightMode)pCzConfig.LightDaySavCfg;
            FrameConfig = pCzConfig.VFrameCfg;
            StatusConfig = pCzConfig.CfgStatus;
            // Takes the DTO's array by reference, the same sharing as in ToDTO. The copy
            // constructor is the path that yields an independent array.
            HistoThreshold = pCzConfig.HistoThresholdQ;
            // Unlike FromSectionData, this replaces the histogram array with one sized to the
            // DTO's entry count.
            HistTimeDistrib = new CzHistogramItem[pCzConfig.TimeDistrib.Length];
            for (int i = 0; i < pCzConfig.TimeDistrib.Length; i++)
            {
                HistTimeDistrib[i] = CzHistogramItem.From(pCzConfig.TimeDistrib[i]);
            }
        }

        /// <summary>
        /// Compares field by field; both arguments and all their arrays must be non-null. Doubles
        /// are compared with ==, so two NaN values count as different. SequenceEqual on the float
        /// thresholds uses float.Equals, under which NaN equals NaN.
        /// </summary>
        public static bool Equals(CzConfig obj1, CzConfig obj2)
        {
            bool result = obj1.FirstPeriodHour == obj2.FirstPeriodHour
                && obj1.FirstPeriodDay == obj2.FirstPeriodDay
                && obj1.FirstPeriodMonth == obj2.FirstPeriodMonth
                && obj1.SecondPeriodHour == obj2.SecondPeriodHour
                && obj1.SecondPeriodDay == obj2.SecondPeriodDay
                && obj1.SecondPeriodMonth == obj2.SecondPeriodMonth
                && obj1.SavePeriod == obj2.SavePeriod
                && obj1.MaxAlarmVolume == obj2.MaxAlarmVolume
                && obj1.MaxAlarmThreshold == obj2.MaxAlarmThreshold
                && obj1.MaxAlarmPeriod == obj2.MaxAlarmPeriod
                && obj1.MaxAlarmScale == obj2.MaxAlarmScale
                && obj1.MaxAlarmType == obj2.MaxAlarmType
                && obj1.MinAlarmVolume == obj2.MinAlarmVolume
                && obj1.MinAlarmThreshold == obj2.MinAlarmThreshold
                && obj1.MinAlarmPeriod == obj2.MinAlarmPeriod
                && obj1.MinAlarmScale == obj2.MinAlarmScale
                && obj1.NightAlarmVolume == obj2.NightAlarmVolume
                && obj1.NightAlarmThreshold == obj2.NightAlarmThreshold
                && obj1.NightAlarmStartHour == obj2.NightAlarmStartHour
                && obj1.NightAlarmEndHour == obj2.NightAlarmEndHour
                && obj1.DayLightSaving == obj2.DayLightSaving
                && obj1.FrameConfig == obj2.FrameConfig
                && obj1.StatusConfig == obj2.StatusConfig;
            // SequenceEqual also requires equal lengths, so [1, 2] and [1, 2, 3] differ.
            bool lSameThresholds = obj1.HistoThreshold.SequenceEqual(obj2.HistoThreshold);
            // Lengths are compared first, so the loop never indexes past the shorter array. The
            // loop stops at the first pair that CzHistogramItem.NotEquals reports as different.
            bool lSameDistrib = obj1.HistTimeDistrib.Length == obj2.HistTimeDistrib.Length;
            if (lSameDistrib)
            {
                for (int i = 0; i < obj1.HistTimeDistrib.Length; i++)
                {
                    if (CzHistogramItem.NotEquals(obj1.HistTimeDistrib[i], obj2.HistTimeDistrib[i]))
                    {
                        lSameDistrib = false;
                        break;
                    }
                }
            }
            // The non-short-circuit & combines three flags that are all computed above, so the
            // result matches what && would give.
            return result & lSameThresholds & lSameDistrib;
        }

        /// <summary>
        /// Plain negation of Equals, with the same non-null preconditions on both arguments and
        /// their arrays.
        /// </summary>
        public static bool NotEquals(CzConfig obj1, CzConfig obj2)
        {
            return !Equals(obj1, obj2);
        }
    }
}

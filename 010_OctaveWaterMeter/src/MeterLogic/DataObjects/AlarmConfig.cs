/*
 * Holds the meter's alarm settings as one sub-object per alarm kind plus an activation count, and
 * moves them between three forms: the communication DTO, an INI section and copies of itself. The
 * DTO constructor, From and Update replace every sub-object from a DTO. FromSectionData instead
 * overwrites only the fields whose keys are present and parse, so it needs an instance already
 * built from a DTO or a copy. ToSectionData and FromSectionData use the same key-name constants,
 * so renaming a constant changes the key in both directions.
 */
using System;
using System.Globalization;
using IniParser.Model;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.WaterMeter.MeterLogic;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public class AlarmConfig: IConfigurationSupport
    {
        #region Constructors

        /// <summary>
        /// Every sub-object is created through Update, so an instance built here is complete and
        /// ready for FromSectionData.
        /// </summary>
        public AlarmConfig(AlarmCfgDTO pAlarmCfgDTO)
        {
            Update(pAlarmCfgDTO);
        }

        /// <summary>
        /// Each sub-object is built anew from the source's through its copy constructor, so the
        /// copy does not share sub-objects with pAlarmCfg. AlarmActivationQuantity is a uint and is
        /// copied by value.
        /// </summary>
        public AlarmConfig(AlarmConfig pAlarmCfg)
        {
            this.Leakage = new AlarmCfgFlowAlarm(pAlarmCfg.Leakage);
            this.PipeBurst = new AlarmCfgFlowAlarm(pAlarmCfg.PipeBurst);
            this.Reverse = new AlarmCfgFlowAlarm(pAlarmCfg.Reverse);
            this.Dry = new AlarmCfgFlowAlarm(pAlarmCfg.Dry);
            this.Tamper = new AlarmCfgTamperParams(pAlarmCfg.Tamper);
            this.Temperature = new AlarmCfgTemperatureParams(pAlarmCfg.Temperature);
            AlarmCfgMeasurementFailPercentage = new AlarmCfgMeasurementFailPercentage(pAlarmCfg.AlarmCfgMeasurementFailPercentage);

            this.AlarmActivationQuantity = pAlarmCfg.AlarmActivationQuantity;
        }
        #endregion
        public static AlarmConfig From(AlarmCfgDTO pAlarmCfgDTO)
        {
            return new AlarmConfig(pAlarmCfgDTO);
        }

        #region Members
        /// <summary>
        /// Name of the section ToSectionData creates. FromSectionData does not check the section's
        /// name, so any section holding matching keys is read.
        /// </summary>
        public const string ConfigName = "Alarm_Cfg";
        public const string LeakageThresholdFieldName = "LeakegeThreshold";
        public const string LeakageStartFieldName = "LeakegeStart";
        public const string LeakageStopFieldName = "LeakegeStop";
        public const string LeakageFilterFieldName = "LeakegeFilter";

        public const string PipeThresholdFieldName = "PipeBurstThreshold";
        public const string PipeStartFieldName = "PipeBurstStart";
        public const string PipeStopFieldName = "PipeBurstStop";
        public const string PipeFilterFieldName = "PipeBurstFilter";

        public const string ReverseThresholdFieldName = "ReverseThreshold";
        public const string ReverseStartFieldName = "ReverseStart";
        public const string ReverseStopFieldName = "ReverseStop";
        public const string ReverseFilterFieldName = "ReverseFilter";

        /// <summary>
        /// Dry has threshold, start and stop keys but no filter key, so Dry.FilterDurationTime is
        /// not carried by the INI section.
        /// </summary>
        public const string DryThresholdFieldName = "DryThreshold";
        public const string DryStartFieldName = "DryStart";
        public const string DryStopFieldName = "DryStop";

        public const string TamperThresholdFieldName = "TamperThreshold";
        public const string TamperVolumeFieldName = "TamperVolume";
        public const string TamperDetectTimeFieldName = "TamperDetectTime";

        public AlarmCfgFlowAlarm Leakage;
        public AlarmCfgFlowAlarm PipeBurst;
        public AlarmCfgFlowAlarm Reverse;
        public AlarmCfgFlowAlarm Dry;
        public AlarmCfgTamperParams Tamper;
        public AlarmCfgTemperatureParams Temperature;

        /// <summary>
        /// Key for AlarmActivationQuantity, written and read as an unsigned integer.
        /// </summary>
        public const string ActiveQuantityFieldName = "ActiveQuantity";
        public uint AlarmActivationQuantity;

        /// <summary>
        /// The Freeze keys carry Temperature.CounterRead and Temperature.ThresholdOn. The MFP keys
        /// carry the on and off thresholds of AlarmCfgMeasurementFailPercentage.
        /// </summary>
        public const string FreezeCounterFieldName = "FreezeCounter";
        public const string FreezeThresholdFieldName = "FreezeThreshold";
        public const string MeasurementFailPercentageEventThresholdOnName = "MFPThresholdOn";
        public const string MeasurementFailPercentageEventThresholdOffName = "MFPThresholdOff";

        public AlarmCfgMeasurementFailPercentage AlarmCfgMeasurementFailPercentage;

        #endregion

        #region Comparison Funcs

        /// <summary>
        /// Compares sub-object by sub-object with each type's static Equals and stops at the first
        /// mismatch. Both arguments must be non-null, since their fields are read without a check.
        /// With two AlarmConfig arguments, a call to AlarmConfig.Equals binds to this overload
        /// rather than object.Equals(object, object), so it compares values, not references.
        /// </summary>
        public static Boolean Equals(AlarmConfig obj1, AlarmConfig obj2)
        {
            return AlarmCfgFlowAlarm.Equals(obj1.Leakage, obj2.Leakage)
                   && AlarmCfgFlowAlarm.Equals(obj1.PipeBurst, obj2.PipeBurst)
                   && AlarmCfgFlowAlarm.Equals(obj1.Reverse, obj2.Reverse)
                   && AlarmCfgFlowAlarm.Equals(obj1.Dry, obj2.Dry)
                   && AlarmCfgTamperParams.Equals(obj1.Tamper, obj2.Tamper)
                   && AlarmCfgTemperatureParams.Equals(obj1.Temperature, obj2.Temperature)
                   && AlarmCfgMeasurementFailPercentage.Equals(obj1.AlarmCfgMeasurementFailPercentage, obj2.AlarmCfgMeasurementFailPercentage)
                   && (obj1.AlarmActivationQuantity == obj2.AlarmActivationQuantity);
        }

        /// <summary>
        /// Only negates Equals, so the same non-null requirement holds.
        /// </summary>
        public static Boolean NotEquals(AlarmConfig obj1, AlarmConfig obj2)
        {
            return !(Equals(obj1, obj2));
        }
        #endregion

        #region IConfigurationSupport

        /// <summary>
        /// Builds a fresh SectionData on each call, so no key is added twice. Every sub-object must
        /// be non-null, because each one's fields are read without a check.
        /// </summary>
        public SectionData ToSectionData()
        {
            var sectionData = new SectionData(ConfigName);

            sectionData.Keys.AddKey(LeakageThresholdFieldName, Leakage.Threshold.ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(LeakageStartFieldName, Leakage.StartDuration.ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(LeakageStopFieldName, Leakage.StopDuration.ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(LeakageFilterFieldName, Leakage.FilterDurationTime.ToString(CultureInfo.InvariantCulture));

            sectionData.Keys.AddKey(PipeThresholdFieldName, PipeBurst.Threshold.ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(PipeStartFieldName, PipeBurst.StartDuration.ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(PipeStopFieldName, PipeBurst.StopDuration.ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(PipeFilterFieldName, PipeBurst.FilterDurationTime.ToString(CultureInfo.InvariantCulture));

            sectionData.Keys.AddKey(ReverseThresholdFieldName, Reverse.Threshold.ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(ReverseStartFieldName, Reverse.StartDuration.ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(ReverseStopFieldName, Reverse.StopDuration.ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(ReverseFilterFieldName, Reverse.FilterDurationTime.ToString(CultureInfo.InvariantCulture));

            // Only three Dry keys are written here, matching the three Dry keys FromSectionData
            // reads.
            sectionData.Keys.AddKey(DryThresholdFieldName, Dry.Threshold.ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(DryStartFieldName, Dry.StartDuration.ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(DryStopFieldName, Dry.StopDuration.ToString(CultureInfo.InvariantCulture));

            sectionData.Keys.AddKey(TamperThresholdFieldName, Tamper.ThresholdAngle.ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(TamperVolumeFieldName, Tamper.VolumeLevel.ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(TamperDetectTimeFieldName, Tamper.DetectTime.ToString(CultureInfo.InvariantCulture));

            sectionData.Keys.AddKey(ActiveQuantityFieldName, AlarmActivationQuantity.ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(FreezeCounterFieldName, Temperature.CounterRead.ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(FreezeThresholdFieldName, Temperature.ThresholdOn.ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(MeasurementFailPercentageEventThresholdOnName, this.AlarmCfgMeasurementFailPercentage.EventThresholdON.ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(MeasurementFailPercentageEventThresholdOffName, this.AlarmCfgMeasurementFailPercentage.EventThresholdOFF.ToString(CultureInfo.InvariantCulture));

            return sectionData;
        }

        /// <summary>
        /// Reads each key on its own. A missing key, or a value that fails to parse, leaves that
        /// field as it was and raises no exception. Example: TamperThreshold=70000 is above
        /// ushort's 0–65535 range, so TryParse returns false and Tamper.ThresholdAngle keeps its
        /// previous value while the other keys still load.
        /// </summary>
        public void FromSectionData(SectionData pSectionData)
        {
            // These out-variables are shared across the keys. Each is used only inside the if
            // whose TryParse has just succeeded, so a value left by an earlier key is never
            // applied to a later field.
            double dValue;
            float fValue;
            ushort usValue;
            byte ucValue;
            uint uiValue;
            uint uiValueThresholdON;
            uint uiValueThresholdOFF;

            // Decimal values are parsed with the invariant culture, as ToSectionData writes them,
            // so "0.5" reads back as written under any locale.
            if ((pSectionData.Keys[LeakageThresholdFieldName] != null) &&
                Double.TryParse(pSectionData.Keys[LeakageThresholdFieldName], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue))
            {
                // NumberStyles.Float with AllowThousands accepts exponents and group separators.
                // Under the invariant culture, "1,500" reads as 1500 and "1.5E2" as 150.
                Leakage.Threshold = dValue;
            }

            if ((pSectionData.Keys[LeakageStartFieldName] != null) &&
                Single.TryParse(pSectionData.Keys[LeakageStartFieldName], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fValue))
            {
                Leakage.StartDuration = fValue;
            }

            if ((pSectionData.Keys[LeakageStopFieldName] != null) &&
                Single.TryParse(pSectionData.Keys[LeakageStopFieldName], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fValue))
            {
                Leakage.StopDuration = fValue;
            }

            // The filter is parsed with byte.TryParse under the current culture's integer rules.
            // Values outside 0–255, a sign such as "-1" or a decimal such as "2.5" all fail and
            // leave the filter unchanged.
            if ((pSectionData.Keys[LeakageFilterFieldName] != null) &&
                byte.TryParse(pSectionData.Keys[LeakageFilterFieldName], out ucValue))
            {
                Leakage.FilterDurationTime = ucValue;
            }

            if ((pSectionData.Keys[PipeThresholdFieldName] != null) &&
                Double.TryParse(pSectionData.Keys[PipeThresholdFieldName], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue))
            {
                PipeBurst.Threshold = dValue;
            }

            if ((pSectionData.Keys[PipeStartFieldName] != null) &&
                Single.TryParse(pSectionData.Keys[PipeStartFieldName], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fValue))
            {
                PipeBurst.StartDuration = fValue;
            }

            if ((pSectionData.Keys[PipeStopFieldName] != null) &&
                Single.TryParse(pSectionData.Keys[PipeStopFieldName], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fValue))
            {
                PipeBurst.StopDuration = fValue;
            }

            if ((pSectionData.Keys[PipeFilterFieldName] != null) &&
                byte.TryParse(pSectionData.Keys[PipeFilterFieldName], out ucValue))
            {
                PipeBurst.FilterDurationTime = ucValue;
            }

            if ((pSectionData.Keys[ReverseThresholdFieldName] != null) &&
                Double.TryParse(pSectionData.Keys[ReverseThresholdFieldName], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue))
            {
                Reverse.Threshold = dValue;
            }

            if ((pSectionData.Keys[ReverseStartFieldName] != null) &&
                Single.TryParse(pSectionData.Keys[ReverseStartFieldName], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fValue))
            {
                Reverse.StartDuration = fValue;
            }

            if ((pSectionData.Keys[ReverseStopFieldName] != null) &&
                Single.TryParse(pSectionData.Keys[ReverseStopFieldName], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fValue))
            {
                Reverse.StopDuration = fValue;
            }

            if ((pSectionData.Keys[ReverseFilterFieldName] != null) &&
                byte.TryParse(pSectionData.Keys[ReverseFilterFieldName], out ucValue))
            {
                Reverse.FilterDurationTime = ucValue;
            }

            if ((pSectionData.Keys[DryThresholdFieldName] != null) &&
                Double.TryParse(pSectionData.Keys[DryThresholdFieldName], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue))
            {
                Dry.Threshold = dValue;
            }

            if ((pSectionData.Keys[DryStartFieldName] != null) &&
                Single.TryParse(pSectionData.Keys[DryStartFieldName], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fValue))
            {
                Dry.StartDuration = fValue;
            }

            if ((pSectionData.Keys[DryStopFieldName] != null) &&
                Single.TryParse(pSectionData.Keys[DryStopFieldName], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fValue))
            {
                Dry.StopDuration = fValue;
            }

            // Tamper and freeze values use plain integer parsing with no thousands flag. So
            // "1,000" fails and keeps the old value, unlike the float keys above, which would
            // accept it.
            if ((pSectionData.Keys[TamperThresholdFieldName] != null) &&
                ushort.TryParse(pSectionData.Keys[TamperThresholdFieldName], out usValue))
            {
                Tamper.ThresholdAngle = usValue;
            }

            if ((pSectionData.Keys[TamperVolumeFieldName] != null) &&
                ushort.TryParse(pSectionData.Keys[TamperVolumeFieldName], out usValue))
            {
                Tamper.VolumeLevel = usValue;
            }
            if ((pSectionData.Keys[TamperDetectTimeFieldName] != null) &&
                ushort.TryParse(pSectionData.Keys[TamperDetectTimeFieldName], out usValue))
            {
                Tamper.DetectTime = usValue;
            }
            if ((pSectionData.Keys[FreezeCounterFieldName] != null) &&
                ushort.TryParse(pSectionData.Keys[FreezeCounterFieldName], out usValue))
            {
                Temperature.CounterRead = usValue;
            }

            if ((pSectionData.Keys[FreezeThresholdFieldName] != null) &&
                byte.TryParse(pSectionData.Keys[FreezeThresholdFieldName], out ucValue))
            {
                Temperature.ThresholdOn = ucValue;
            }
            // Parsed as uint, so a negative count such as "-1" fails and the previous
            // AlarmActivationQuantity stays.
            if ((pSectionData.Keys[ActiveQuantityFieldName] != null) &&
                uint.TryParse(pSectionData.Keys[ActiveQuantityFieldName], out uiValue))
            {
                AlarmActivationQuantity = uiValue;
            }
            // The on and off thresholds are applied separately and never checked against each
            // other, so a section may set one and leave the other as it was.
            if ((pSectionData.Keys[MeasurementFailPercentageEventThresholdOnName] != null) &&
                uint.TryParse(pSectionData.Keys[MeasurementFailPercentageEventThresholdOnName], out uiValueThresholdON))
            {
                AlarmCfgMeasurementFailPercentage.EventThresholdON = uiValueThresholdON;
            }
            if ((pSectionData.Keys[MeasurementFailPercentageEventThresholdOffName] != null) &&
                uint.TryParse(pSectionData.Keys[MeasurementFailPercentageEventThresholdOffName], out uiValueThresholdOFF))
            {
                AlarmCfgMeasurementFailPercentage.EventThresholdOFF = uiValueThresholdOFF;
            }
        }

        /// <summary>
        /// Builds a new DTO from each sub-object's own ToDTO. It fills the same DTO members that
        /// Update and the DTO constructor read back.
        /// </summary>
        public AlarmCfgDTO ToDTO()
        {
            return new AlarmCfgDTO()
            {
                LeakageEvent = Leakage.ToDTO(),
                PipeBurstEvent = PipeBurst.ToDTO(),
                ReverseEvent = Reverse.ToDTO(),
                DryEvent = Dry.ToDTO(),
                TamperEvent = Tamper.ToDTO(),
                TemperatureEvent = Temperature.ToDTO(),
                AlarmActivationQuantity = AlarmActivationQuantity,
                MeasurementFailPercentageEvent = AlarmCfgMeasurementFailPercentage.ToDTO()
            };
        }

        /// <summary>
        /// Replaces each sub-object with a new one instead of changing it in place. Any reference
        /// taken earlier to, for example, Leakage keeps the old values and no longer reflects this
        /// config.
        /// </summary>
        public void Update(AlarmCfgDTO pAlarmCfgDTO)
        {
            Leakage = AlarmCfgFlowAlarm.From(pAlarmCfgDTO.LeakageEvent);
            PipeBurst = AlarmCfgFlowAlarm.From(pAlarmCfgDTO.PipeBurstEvent);
            Reverse = AlarmCfgFlowAlarm.From(pAlarmCfgDTO.ReverseEvent);
            Dry = AlarmCfgFlowAlarm.From(pAlarmCfgDTO.DryEvent);
            Tamper = AlarmCfgTamperParams.From(pAlarmCfgDTO.TamperEvent);
            Temperature = AlarmCfgTemperatureParams.From(pAlarmCfgDTO.TemperatureEvent);

            AlarmActivationQuantity = pAlarmCfgDTO.AlarmActivationQuantity;
            // The namespace prefix names the type explicitly, because the field of the same name
            // is also in scope here.
            AlarmCfgMeasurementFailPercentage = MeterLogic.AlarmCfgMeasurementFailPercentage.From(pAlarmCfgDTO.MeasurementFailPercentageEvent);
        }

        #endregion

    }
}

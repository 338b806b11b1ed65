/*
 * Holds a pair of flow alarm thresholds, High and Low, and moves them between two forms. One is
 * the meter's FlowAlarmDTO, where they are Fra_UP and Fra_LOW. The other is an INI section named
 * Flow_Alarms, with the keys FRA_Up and FRA_Low. The static Equals and NotEquals compare two
 * instances field by field.
 */
using System;
using System.Globalization;
using IniParser.Model;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// Flow alarm thresholds.
    /// </summary>
    public class FlowAlarm : IConfigurationSupport
    {
        public const string ConfigName = "Flow_Alarms";
        public const string HighFieldName = "FRA_Up";
        public const string LowFieldName = "FRA_Low";

        public FlowAlarm(FlowAlarmDTO pFlowAlarmDTO)
        {
            Update(pFlowAlarmDTO);
        }

        public FlowAlarm(FlowAlarm pFlowAlarm)
        {
            High = pFlowAlarm.High;
            Low = pFlowAlarm.Low;
        }

        public static FlowAlarm From(FlowAlarmDTO pFlowAlarmDTO)
        {
            return new FlowAlarm(pFlowAlarmDTO);
        }

        public double High { get; set; }

        public double Low { get; set; }

        public SectionData ToSectionData()
        {
            SectionData sectionData = new SectionData(ConfigName);
            // Invariant culture always writes a point as the decimal separator, whatever the
            // locale, so FromSectionData can parse the text back: 12.5 is stored as "12.5".
            sectionData.Keys.AddKey(HighFieldName, High.ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(LowFieldName, Low.ToString(CultureInfo.InvariantCulture));
            return sectionData;
        }

        /// <summary>
        /// A missing or unparsable key keeps the current value.
        /// </summary>
        public void FromSectionData(SectionData pSectionData)
        {
            double tmpDouble;

            // Float with AllowThousands accepts signs, exponents and group commas, so "1,250.5"
            // reads as 1250.5. Each key is checked on its own, so a bad key leaves only its own
            // threshold unchanged.
            if (pSectionData.Keys[HighFieldName] != null &&
                Double.TryParse(pSectionData.Keys[HighFieldName], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out tmpDouble))
            {
                High = tmpDouble;
            }

            if (pSectionData.Keys[LowFieldName] != null &&
                Double.TryParse(pSectionData.Keys[LowFieldName], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out tmpDouble))
            {
                Low = tmpDouble;
            }
        }

        public FlowAlarmDTO ToDTO()
        {
            return new FlowAlarmDTO { Fra_UP = High, Fra_LOW = Low };
        }

        public void Update(FlowAlarmDTO pFlowAlarmDTO)
        {
            High = pFlowAlarmDTO.Fra_UP;
            Low = pFlowAlarmDTO.Fra_LOW;
        }

        public static bool Equals(FlowAlarm obj1, FlowAlarm obj2)
        {
            // Compares the doubles exactly, and both arguments must be non-null, since a null one
            // throws NullReferenceException.
            return obj1.High == obj2.High && obj1.Low == obj2.Low;
        }

        public static bool NotEquals(FlowAlarm obj1, FlowAlarm obj2)
        {
            return !Equals(obj1, obj2);
        }
    }
}

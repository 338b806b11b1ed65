/*
 * Holds the ON and OFF thresholds of the measurement-fail-percentage alarm and converts them to
 * and from the communication DTO. The DTO constructor and From both go through Update, while the
 * copy constructor copies the fields itself. A new field must therefore be added to Update, the
 * copy constructor, Equals and ToDTO together.
 */
using Octave.Communication.OctaveComm.Adapter;

namespace Octave.WaterMeter.MeterLogic
{
    public class AlarmCfgMeasurementFailPercentage
    {
        public static AlarmCfgMeasurementFailPercentage From(AlarmCfgMeasurementFailPercentageDTO pAlarmCfgMeasurementFailPercentage)
        {
            return new AlarmCfgMeasurementFailPercentage(pAlarmCfgMeasurementFailPercentage);
        }

        public AlarmCfgMeasurementFailPercentage(AlarmCfgMeasurementFailPercentageDTO pAlarmCfgMeasurementFailPercentageDTO)
        {
            Update(pAlarmCfgMeasurementFailPercentageDTO);
        }

        /// <summary>
        /// Builds a separate instance, so later changes to either object do not reach the other.
        /// </summary>
        public AlarmCfgMeasurementFailPercentage(AlarmCfgMeasurementFailPercentage pAlarmCfgMeasurementFailPercentageDTO)
        {
            EventThresholdON = pAlarmCfgMeasurementFailPercentageDTO.EventThresholdON;
            EventThresholdOFF = pAlarmCfgMeasurementFailPercentageDTO.EventThresholdOFF;
        }

        /// <summary>
        /// Compares both thresholds by value. Instance Equals is not overridden, so == and
        /// collections still compare references. A null argument throws NullReferenceException.
        /// </summary>
        public static bool Equals(AlarmCfgMeasurementFailPercentage obj1, AlarmCfgMeasurementFailPercentage obj2)
        {
            return obj1.EventThresholdOFF == obj2.EventThresholdOFF &&
                   obj1.EventThresholdON == obj2.EventThresholdON;
        }

        public uint EventThresholdON { get; set; }
        public uint EventThresholdOFF { get; set; }

        public AlarmCfgMeasurementFailPercentageDTO ToDTO()
        {
            return new AlarmCfgMeasurementFailPercentageDTO {EventThresholdON = EventThresholdON, EventThresholdOFF = EventThresholdOFF};
        }

        /// <summary>
        /// Overwrites both thresholds in place, so every holder of this instance sees the new
        /// values.
        /// </summary>
        public void Update(AlarmCfgMeasurementFailPercentageDTO pAlarmCfgMeasurementFailPercentageDTO)
        {
            EventThresholdON = pAlarmCfgMeasurementFailPercentageDTO.EventThresholdON;
            EventThresholdOFF = pAlarmCfgMeasurementFailPercentageDTO.EventThresholdOFF;
        }
    }
}

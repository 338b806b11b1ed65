/*
 * Holds a flow alarm's threshold and timing settings and converts them to and from
 * AlarmCfgFlowAlarmDTO. From and the DTO constructor both fill the fields through Update, so
 * Update and ToDTO hold the whole field mapping and must list the same fields. The copy
 * constructor gives an independent instance that can be edited and then compared with the original
 * through the static Equals.
 */
using System;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public class AlarmCfgFlowAlarm
    {
        public static AlarmCfgFlowAlarm From(AlarmCfgFlowAlarmDTO pAlarmCfgDTO)
        {
            return new AlarmCfgFlowAlarm(pAlarmCfgDTO);
        }

        public AlarmCfgFlowAlarm(AlarmCfgFlowAlarmDTO pAlarmCfgDTO)
        {
            Update(pAlarmCfgDTO);
        }

        /// <summary>
        /// Copies the four fields one by one; a field added to the class must also be added here,
        /// or copies will keep that field's default.
        /// </summary>
        public AlarmCfgFlowAlarm(AlarmCfgFlowAlarm pAlarmCfg)
        {
            Threshold = pAlarmCfg.Threshold;
            StartDuration = pAlarmCfg.StartDuration;
            StopDuration = pAlarmCfg.StopDuration;
            FilterDurationTime = pAlarmCfg.FilterDurationTime;
        }

        /// <summary>
        /// Compares all four fields exactly, Threshold included as a double, so two values that
        /// differ only by rounding count as unequal. Both arguments must be non-null, since their
        /// properties are read without a check.
        /// </summary>
        public static bool Equals(AlarmCfgFlowAlarm obj1, AlarmCfgFlowAlarm obj2)
        {
            return (obj1.Threshold == obj2.Threshold) &&
                    (obj1.StartDuration == obj2.StartDuration) &&
                    (obj1.StopDuration == obj2.StopDuration) &&
                    (obj1.FilterDurationTime == obj2.FilterDurationTime);
        }

        public static bool NotEquals(FlowAlarm obj1, FlowAlarm obj2)
        {
            return !(Object.Equals(obj1, obj2));
        }
        
        public Double Threshold { get; set; }
        public Single StartDuration { get; set; }
        public Single StopDuration { get; set; }
        public Byte FilterDurationTime { get; set; }

        public AlarmCfgFlowAlarmDTO ToDTO()
        {
            return new AlarmCfgFlowAlarmDTO()
            {
                eventActThreshold = Threshold,
                eventFilterDurationTime = FilterDurationTime,
                eventStartDuration = StartDuration,
                eventStopDuration = StopDuration
            };
        }

        public void Update(AlarmCfgFlowAlarmDTO pAlarmCfgDTO)
        {
            Threshold = pAlarmCfgDTO.eventActThreshold;
            StartDuration = pAlarmCfgDTO.eventStartDuration;
            StopDuration = pAlarmCfgDTO.eventStopDuration;
            FilterDurationTime = pAlarmCfgDTO.eventFilterDurationTime;
        }

    }
}

/*
 * Holds the settings shared by each flow alarm: an activation threshold, start and stop durations,
 * and a filter duration. They map one to one with ALARM_ADV_s and no units are converted here.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class AlarmCfgFlowAlarmDTO
    {
        /// <summary>
        /// The threshold is held as a double, while both durations are float.
        /// </summary>
        public double eventActThreshold { get; set; }

        public float eventStartDuration { get; set; }

        public float eventStopDuration { get; set; }

        /// <summary>
        /// A byte, so the filter duration is limited to the range 0 to 255.
        /// </summary>
        public byte eventFilterDurationTime { get; set; }

        internal static AlarmCfgFlowAlarmDTO From(ALARM_ADV_s pDataStructure)
        {
            return new AlarmCfgFlowAlarmDTO
            {
                eventActThreshold = pDataStructure.eventActThreshold,
                eventStartDuration = pDataStructure.eventStartDuration,
                eventStopDuration = pDataStructure.eventStopDuration,
                eventFilterDurationTime = pDataStructure.eventFilterDurationTime
            };
        }

        internal ALARM_ADV_s ToStruct()
        {
            return new ALARM_ADV_s
            {
                eventActThreshold = this.eventActThreshold,
                eventStartDuration = this.eventStartDuration,
                eventStopDuration = this.eventStopDuration,
                eventFilterDurationTime = this.eventFilterDurationTime
            };
        }
    }
}

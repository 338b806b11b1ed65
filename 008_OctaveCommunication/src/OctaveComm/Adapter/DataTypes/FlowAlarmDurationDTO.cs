/*
 * Holds the start and stop durations for a flow alarm event. It copies them unchanged to and from
 * the native FLOW_ALARM_DURATION struct.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;
using System.Linq.Expressions;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class FlowAlarmDurationDTO
    {
        public ushort StartDuration { get; set; }
        public ushort StopDuration { get; set; }

        /// <summary>
        /// StartDuration comes from eventStartDuration and StopDuration from eventStopDuration;
        /// ToStruct keeps the same pairing.
        /// </summary>
        internal static FlowAlarmDurationDTO From(FLOW_ALARM_DURATION pDataStruct)
        {
            return new FlowAlarmDurationDTO
            {
                StartDuration = pDataStruct.eventStartDuration,
                StopDuration = pDataStruct.eventStopDuration
            };
        }
        internal FLOW_ALARM_DURATION ToStruct()
        {
            return new FLOW_ALARM_DURATION
            {
                eventStartDuration = this.StartDuration,
                eventStopDuration = this.StopDuration
            };
        }
    }
}

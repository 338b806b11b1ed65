/*
 * Holds the FlowAlarmDurationDTO returned by the meter and reports the FlowAlarmDuration command
 * type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetFlowAlarmDurationResponse : MeterResponseBase
    {
        public FlowAlarmDurationDTO FlowAlarmDurationDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.FlowAlarmDuration;
    }
}

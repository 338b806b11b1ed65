/*
 * Holds the FlowAlarmDTO read from the meter and reports the FlowAlarms command type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetFlowAlarmsResponse : MeterResponseBase
    {
        public FlowAlarmDTO FlowAlarmDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.FlowAlarms;
    }
}

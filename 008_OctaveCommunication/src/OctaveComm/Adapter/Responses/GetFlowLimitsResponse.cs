/*
 * Holds the FlowLimitDTO read from the meter and reports the FlowLimits command type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetFlowLimitsResponse : MeterResponseBase
    {
        public FlowLimitDTO FlowLimitDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.FlowLimits;
    }
}

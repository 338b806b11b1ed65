/*
 * Holds a FlowDisplayTimingDTO returned by the meter and reports the FlowTimingParam command type
 * for this response.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetDisplayFlowTimingParamResponse : MeterResponseBase
    {
        public FlowDisplayTimingDTO FlowDisplayTimingDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.FlowTimingParam;
    }
}

/*
 * Holds a FlowStageTimeDTO and reports the DFlowParameters command type, which
 * GetDFlowParametersResponse also reports.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetDFlowStageTimeResponse : MeterResponseBase
    {
        public FlowStageTimeDTO FlowStageTimeDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.DFlowParameters;
    }
}

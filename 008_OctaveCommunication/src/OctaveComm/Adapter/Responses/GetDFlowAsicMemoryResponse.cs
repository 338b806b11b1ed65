/*
 * Holds a DFlowAsicMemoryDTO, exposed as DFlowAsicMem, and reports the DFlowAsicMemory command
 * type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetDFlowAsicMemoryResponse : MeterResponseBase
    {
        public DFlowAsicMemoryDTO DFlowAsicMem { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.DFlowAsicMemory;
    }
}

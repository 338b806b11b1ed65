/*
 * Holds a DFlowAsicRegisterDTO, exposed as DFlowAsicReg, and reports the DFlowAsicRegister command
 * type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetDFlowAsicRegisterResponse : MeterResponseBase
    {
        public DFlowAsicRegisterDTO DFlowAsicReg { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.DFlowAsicRegister;
    }
}

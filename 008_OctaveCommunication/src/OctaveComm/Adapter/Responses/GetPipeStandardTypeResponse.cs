/*
 * Holds the PipeStandardTypeDTO read from the meter and reports the PipeStandardType command type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetPipeStandardTypeResponse : MeterResponseBase
    {
        public PipeStandardTypeDTO PipeStandardTypeDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.PipeStandardType;
    }
}

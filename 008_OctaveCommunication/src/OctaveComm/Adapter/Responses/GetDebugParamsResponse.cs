/*
 * Holds the DebugExtParamsDTO returned by the meter and reports the DebugParams command type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetDebugParamsResponse : MeterResponseBase
    {
        public DebugExtParamsDTO DebugExtParamsDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.DebugParams;
    }
}

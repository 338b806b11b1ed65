/*
 * Holds the PulseParametersDTO read from the meter and reports the PulseParameters command type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetPulseParametersResponse : MeterResponseBase
    {
        public PulseParametersDTO PulseParametersDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.PulseParameters;
    }
}

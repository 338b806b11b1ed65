/*
 * Holds the PulseParAdvDTO returned by the meter and reports the PulseParametersAdv command type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetPulseParametersAdvResponse : MeterResponseBase
    {
        public PulseParAdvDTO PulseParAdvDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.PulseParametersAdv;
    }
}

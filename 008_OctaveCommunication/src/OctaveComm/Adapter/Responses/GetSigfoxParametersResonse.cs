/*
 * Holds the SigfoxParametersDTO returned by the meter and reports the SigfoxParameters command
 * type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetSigfoxParametersResonse : MeterResponseBase
    {
        public SigfoxParametersDTO SigfoxParametersDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.SigfoxParameters;
    }
}

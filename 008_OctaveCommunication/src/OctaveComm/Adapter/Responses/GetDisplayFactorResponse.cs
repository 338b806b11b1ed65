/*
 * Holds the DisplayFactorDTO read from the meter and reports the DisplayFactor command type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetDisplayFactorResponse : MeterResponseBase
    {
        public DisplayFactorDTO DisplayFactorDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.DisplayFactor;
    }
}

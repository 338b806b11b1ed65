/*
 * Holds an EncoderParametersDTO, exposed as EncoderParams, and reports the EncoderParams command
 * type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetEncoderParametersResponse : MeterResponseBase
    {
        public EncoderParametersDTO EncoderParams { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.EncoderParams;
    }
}

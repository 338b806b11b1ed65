/*
 * Holds the EncoderPulsesDTO returned by the meter and reports the EncoderPulses command type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetEncoderPulsesResponse : MeterResponseBase
    {
        public override MeterCommandType ResponseType => MeterCommandType.EncoderPulses;
        public EncoderPulsesDTO EncoderPulsesDTO { get; set; }
    }
}

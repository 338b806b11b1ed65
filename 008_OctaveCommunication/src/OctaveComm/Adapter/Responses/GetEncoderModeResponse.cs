/*
 * Holds the EncoderModeDTO read from the meter and reports the EncoderMode command type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetEncoderModeResponse : MeterResponseBase
    {
        public EncoderModeDTO EncoderModeDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.EncoderMode;
    }
}

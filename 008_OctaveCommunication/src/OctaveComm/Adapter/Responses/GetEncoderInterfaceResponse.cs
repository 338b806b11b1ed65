/*
 * Holds the EncoderInterfaceDTO read from the meter and reports the EncoderInterface command type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetEncoderInterfaceResponse : MeterResponseBase
    {
        public EncoderInterfaceDTO EncoderInterfaceDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.EncoderInterface;
    }
}

/*
 * Holds the EncoderExtInterfaceDTO returned by the meter and reports the EncoderExtConfig command
 * type for this response.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetEncoderExtInterfaceResponse : MeterResponseBase
    {
        public EncoderExtInterfaceDTO EncoderExtInterfaceDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.EncoderExtConfig;
    }
}

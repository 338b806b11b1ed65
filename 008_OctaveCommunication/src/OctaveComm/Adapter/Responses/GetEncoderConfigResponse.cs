/*
 * Holds an EncoderConfigurationDTO, exposed as EncoderConfig, and reports the EncoderConfig
 * command type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetEncoderConfigResponse : MeterResponseBase
    {
        public EncoderConfigurationDTO EncoderConfig { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.EncoderConfig;
    }
}

/*
 * Holds the LoraInfoDTO read from the meter and reports the LoraConfig command type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes.Lora;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetLoraInfoResponse : MeterResponseBase
    {
        public LoraInfoDTO LoraInfoDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.LoraConfig;
    }
}

/*
 * Bundles three Lora DTOs, for info, timestamp and OMS parameters, into one response that reports
 * the LoraParameters command type, and each one is set on its own.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes.Lora;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetLoraConfigurationResponse : MeterResponseBase
    {
        public LoraInfoDTO LoraInfoDTO { get; set; }
        public LoraTimeStampDTO LoraTimeStampDTO { get; set; }
        public LoraOMSParamsDTO LoraOMSParamsDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.LoraParameters;
    }
}

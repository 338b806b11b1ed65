/*
 * Holds a LoraOMSParamsDTO and reports the LoraParameters command type, as
 * GetLoraConfigurationResponse also does.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes.Lora;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetLoraOmsParamsResponse : MeterResponseBase
    {
        public LoraOMSParamsDTO LoraOMSParamsDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.LoraParameters;
    }
}

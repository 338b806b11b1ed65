/*
 * Holds the LoraTimeStampDTO read from the meter and reports the LoraRTC command type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes.Lora;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetLoraRtcResponse : MeterResponseBase
    {
        public LoraTimeStampDTO LoraTimeStampDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.LoraRTC;
    }
}


/*
 * Carries a single IsAllegroMeter flag and reports the GetIsAllegroMeter command type.
 */
namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetIsAllegroMeterResponse : MeterResponseBase
    {
        public bool IsAllegroMeter { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.GetIsAllegroMeter;
    }
}


/*
 * Carries a single IsSonataMeter flag and reports the GetIsSonataMeter command type.
 */
namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetIsSonataMeterResponse : MeterResponseBase
    {
        public bool IsSonataMeter { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.GetIsSonataMeter;
    }
}

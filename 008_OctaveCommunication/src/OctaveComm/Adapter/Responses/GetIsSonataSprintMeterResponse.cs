
/*
 * An internal response with an IsSonataSprintMeter flag that reports the GetIsSonataMeter command
 * type.
 */
namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    internal class GetIsSonataSprintMeterResponse : MeterResponseBase
    {
        public bool IsSonataSprintMeter { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.GetIsSonataMeter;
    }
}


/*
 * Carries MaxLogs as a plain integer under the GetMaxLogInOneCommand command type.
 */
namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetMaxLogInOneCommandResponse : MeterResponseBase
    {
        public int MaxLogs { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.GetMaxLogInOneCommand;
    }
}

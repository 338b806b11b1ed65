
/*
 * A response with no payload that carries only a command type and a status. The parameterless
 * constructor sets the type to General and the status to Success.
 */
namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GeneralResponse : MeterResponseBase
    {
        private MeterCommandType m_type;

        public GeneralResponse(MeterCommandType type, ResponseStatus status)
        {
            m_type = type;
            ResponseStatus = status;
        }

        public GeneralResponse()
        {
            m_type = MeterCommandType.General;
            ResponseStatus = Adapter.Responses.ResponseStatus.Success;
        }

        public override MeterCommandType ResponseType => m_type;
    }
}

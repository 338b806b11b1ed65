/*
 * Holds a CommunicationTimeoutDTO, exposed as CommTimeoutDTO, and reports the CommTimeout command
 * type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetCommTimeoutResponse : MeterResponseBase
    {
        public CommunicationTimeoutDTO CommTimeoutDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.CommTimeout;
    }
}

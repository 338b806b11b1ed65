/*
 * Holds the CommunicationModeDTO read from the meter and reports the CommMode command type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetCommModeResponse : MeterResponseBase
    {
        public CommunicationModeDTO CommunicationModeDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.CommMode;
    }
}

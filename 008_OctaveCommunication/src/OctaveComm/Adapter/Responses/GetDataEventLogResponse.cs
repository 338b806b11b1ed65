/*
 * Holds an EventLogDTO, exposed as ListEventStrDTO, and reports the GetDataEventLog command type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetDataEventLogResponse : MeterResponseBase
    {
        public EventLogDTO ListEventStrDTO { get; set; }
        public override MeterCommandType ResponseType => MeterCommandType.GetDataEventLog;
    }
}

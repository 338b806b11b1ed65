/*
 * Holds a MeterEventTypeDTO, exposed as EventTypeDTO, and reports the EventType command type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetEventTypeResponse : MeterResponseBase
    {
        public MeterEventTypeDTO EventTypeDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.EventType;
    }
}

/*
 * Holds the FlowDisplayFilterDTO returned by the meter and reports the FlowDisplayFilter command
 * type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetFlowDisplayFilterResponse : MeterResponseBase
    {
        public FlowDisplayFilterDTO FlowDisplayFilterDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.FlowDisplayFilter;
    }
}

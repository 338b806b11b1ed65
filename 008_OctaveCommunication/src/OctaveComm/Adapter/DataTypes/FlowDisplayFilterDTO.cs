/*
 * Copies the flow display filter's state and period bytes to and from the native FLOW_DISP_FILTER
 * struct without changing them.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;
using System.Linq.Expressions;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class FlowDisplayFilterDTO
    {
        public byte State { get; set; }

        public byte Period { get; set; }

        /// <summary>
        /// Both bytes are copied as they are; no range is checked in either direction.
        /// </summary>
        internal static FlowDisplayFilterDTO From(FLOW_DISP_FILTER pDataStruct)
        {
            return new FlowDisplayFilterDTO()
            {
                State = pDataStruct.state,
                Period = pDataStruct.period
            };
        }

        internal FLOW_DISP_FILTER ToStruct()
        {
            return new FLOW_DISP_FILTER { state = State, period = Period };
        }
    }
}

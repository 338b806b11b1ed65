/*
 * Represents an OCTAVE_EVENT_TYPE struct as one ushort EventType. From reads event_type into the
 * property and ToStruct writes it back into a new struct, with no check on which codes are
 * allowed.
 */
using ZendeBex.Log;
using Wrapper = Octave.Communication.OctaveComm.Wrapper;
using Newtonsoft.Json.Linq;
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class MeterEventTypeDTO
    {
        internal static MeterEventTypeDTO From(OCTAVE_EVENT_TYPE pDataStructure)
        {
            return new MeterEventTypeDTO()
            {
                EventType = pDataStructure.event_type
            };
        }

        public ushort EventType
        {
            set;
            get;
        }

        internal OCTAVE_EVENT_TYPE ToStruct()
        {
            return new OCTAVE_EVENT_TYPE()
            {
                event_type = this.EventType
            };
        }
    }
}

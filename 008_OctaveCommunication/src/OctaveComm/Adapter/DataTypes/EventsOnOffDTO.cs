/*
 * Holds an on/off byte and builds the native EVT_ONOFF struct from it; nothing converts it back.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;
using System.Linq.Expressions;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class EventsOnOffDTO
    {
        public byte OnOff { get; set; }

        internal EVT_ONOFF ToStruct()
        {
            return new EVT_ONOFF() { on_off = OnOff };
        }
    }
}

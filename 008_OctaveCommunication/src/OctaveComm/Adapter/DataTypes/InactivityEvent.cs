/*
 * Marks an inactivity event; it adds nothing beyond EventBase.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;


namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class InactivityEvent : EventBase
    {
        public override EventObjectType EventObjectType
        {
            get
            {
                return EventObjectType.Inactivity;
            }
        }
    }
}

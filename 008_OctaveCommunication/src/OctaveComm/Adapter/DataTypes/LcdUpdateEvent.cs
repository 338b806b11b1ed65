/*
 * An LCD update event that records whether the update is active. Sonata returns false here and can
 * be overridden by subclasses.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class LCDUpdateEvent : EventBase
    {
        public LCDUpdateEvent(bool active)
        {
            // Active can only be set here, because its setter is private.
            Active = active;
        }

        public override EventObjectType EventObjectType
        {
            get
            {
                return EventObjectType.LCDUpdate;
            }
        }

        /// <summary>
        /// Virtual, so a derived event can report true.
        /// </summary>
        public virtual bool Sonata
        {
            get
            {
                return false;
            }
        }

        public bool Active { get; private set; }
    }
}

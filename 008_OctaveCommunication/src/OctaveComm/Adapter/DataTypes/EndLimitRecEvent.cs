
/*
 * Marks an end-limit-record event; it carries no data beyond what EventBase holds.
 */
namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class EndLimitRecEvent : EventBase
    {
        public override EventObjectType EventObjectType
        {
            get
            {
                return EventObjectType.EndLimitRec;
            }
        }
        
    }
}

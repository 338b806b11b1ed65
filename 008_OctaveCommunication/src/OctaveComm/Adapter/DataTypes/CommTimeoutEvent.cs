namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    /// <summary>
    /// This class is a placeholder for the SeriesEvent
    /// It has a series communication timeout data structures. 
    /// </summary>
    public class CommTimeoutEvent : EventBase
    {
        /// <summary>
        /// Fixed type tag so consumers can tell this event apart without a type test.
        /// </summary>
        public override EventObjectType EventObjectType
        {
            get { return EventObjectType.CommTimeout; }
        }
    }
}

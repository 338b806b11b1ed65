/*
 * Common base for device events; each subclass reports which kind it is through EventObjectType.
 */
namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    using Octave.Communication.OctaveComm.Wrapper.Structs;

    public abstract class EventBase
    {
        public abstract EventObjectType  EventObjectType { get; }
    }
}

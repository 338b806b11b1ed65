using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Delegates
{
    /// <summary>
    /// ReceivedEventCallbackDelegate delegate.
    /// </summary>
    /// <param name="pEventBase"></param>
    public delegate void ReceivedEventCallbackDelegate(EventBase pEventBase);
}

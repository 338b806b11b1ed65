/*
 * Callback signature for a finished login, receiving the command type that responded and its
 * status.
 */
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.Responses;

namespace Octave.UI.OctaveService.Delegates
{
    public delegate void LoginCompletedDelegate(MeterCommandType pResponseType, ResponseStatus pResponseStatus);
}

/*
 * Callback signature for a finished disconnect, receiving only the response status.
 */
using Octave.Communication.OctaveComm.Adapter.Responses;

namespace Octave.UI.OctaveService.Delegates
{
    public delegate void DisconnectCompletedDelegate(ResponseStatus pResponseStatus);
}

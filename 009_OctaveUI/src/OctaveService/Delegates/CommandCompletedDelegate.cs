/*
 * Callback signature for a finished command, receiving only its response status.
 */
using Octave.Communication.OctaveComm.Adapter.Responses;

namespace Octave.UI.OctaveService.Delegates
{
    public delegate void CommandCompletedDelegate(ResponseStatus pResponseStatus);
}

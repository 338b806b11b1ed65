/*
 * Callback signature for a finished operation, receiving only its response status.
 */
using Octave.Communication.OctaveComm.Adapter.Responses;

namespace Octave.UI.OctaveService.Delegates
{
    public delegate void OperationCompletedDelegate(ResponseStatus pResponseStatus);
}

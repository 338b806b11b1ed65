using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.Responses;

namespace Octave.Communication.Service.Delegates {
    /// <summary>
    /// Describes callback behavior for an operation that does not need to return data
    /// </summary>
    /// <param name="pResponseType">The meter response type</param>
    /// <param name="pResponseStatus">The meter response status</param>
    public delegate void GeneralOperationCompletionDelegate(MeterCommandType pResponseType, ResponseStatus pResponseStatus);
}

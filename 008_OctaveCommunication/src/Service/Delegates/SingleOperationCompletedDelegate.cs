using Octave.Communication.OctaveComm.Adapter.Responses;

namespace Octave.Communication.Service.Delegates {
    /// <summary>
    /// Defines completion behavior of operations
    /// </summary>
    /// <param name="pResponse">The meter response</param>
    public delegate void SingleOperationCompletedDelegate(MeterResponseBase pResponse);
}

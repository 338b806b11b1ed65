using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.Responses;

namespace Octave.Communication.Service.Delegates {
    /// <summary>
    /// Describes the completion callback for package
    /// </summary>
    /// <param name="pResponseType">The meter command type</param>
    /// <param name="pResponseStatus">The meter response status</param>
    /// <param name="pAuthenticateParameters">Response parameters</param>
    public delegate void AuthenticateUserDelegate(MeterCommandType pResponseType, ResponseStatus pResponseStatus, AuthenticateParameters pAuthenticateParameters);
}

/*
 * Completion callback for a debug parameter read, given the command type, the response status and
 * the resulting DebugExtParamsDTO.
 */
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;

namespace Octave.Communication.Service.Delegates {
    public delegate void ReadDebugParamsCompletionDelegate(MeterCommandType pRespnsetype, ResponseStatus pResponseStatus, DebugExtParamsDTO pDebugExtParamsDTO);
}

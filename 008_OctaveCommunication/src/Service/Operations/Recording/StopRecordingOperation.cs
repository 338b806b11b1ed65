/*
 * Stops a meter's recording with a single adapter call and passes the response to
 * CheckForErrorAndUpdateStatus. The return value is ignored because no further step follows, and
 * nothing is stored on the operation.
 */
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.Responses;

namespace Octave.Communication.Service.Operations.Recording
{
    /// <summary>
    /// Stop recording operation
    /// </summary>
    public class StopRecordingOperation : OperationBase
    {
        /// <summary>
        /// do the operation
        /// </summary>
        /// <param name="pOctaveCommAdapter">adapter</param>
        internal override void DoOperation(MeterCommAdapter pOctaveCommAdapter)
        {
            GeneralResponse localResponse = pOctaveCommAdapter.StopRecording();

            CheckForErrorAndUpdateStatus(localResponse);
        }
    }
}

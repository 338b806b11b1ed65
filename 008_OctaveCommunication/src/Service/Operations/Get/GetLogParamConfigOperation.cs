/*
 * Reads the log parameter configuration with one adapter request and exposes it through
 * LogParamConfigDTO when the error check passes.
 */
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;

namespace Octave.Communication.Service.Operations.Get
{
    public class GetLogParamConfigOperation : OperationBase
    {
        internal override void DoOperation(MeterCommAdapter pOctaveCommAdapter)
        {
            var response = pOctaveCommAdapter.GetLogParamConfig();
            if (CheckForErrorAndUpdateStatus(response))
            {
                return;
            }

            this.LogParamConfigDTO = response.LogParamConfigDTO;
        }
        /// <summary>
        /// Keeps its previous value, its default at first, when the request fails.
        /// </summary>
        public LogParamConfigDTO LogParamConfigDTO { get; private set; }
    }
}

/*
 * Reads the simulation parameters with one adapter request and, when the error check passes,
 * exposes the response's SimulationParams as SimulationParametersDTO.
 */
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.Service.Operations.Get
{
    public class GetSimulationParametersOperation : OperationBase
    {
        internal override void DoOperation(MeterCommAdapter pOctaveCommAdapter)
        {
            var response = pOctaveCommAdapter.GetSimulationParameters();
            if (CheckForErrorAndUpdateStatus(response))
            {
                return;
            }

            this.SimulationParametersDTO = response.SimulationParams;
        }

        /// <summary>
        /// Keeps its previous value, or its default, after a failed request.
        /// </summary>
        public SimulationParametersDTO SimulationParametersDTO { get; private set; }
    }
}

/*
 * Writes simulation parameters to a meter and sets SimulationParametersDTOResult to what the
 * operation ends with. That is the meter's read-back when the inherited m_readAfterSet flag is
 * set, and the input DTO otherwise. If CheckForErrorAndUpdateStatus returns true for either the
 * write or the read, DoOperation ends before the result is assigned.
 */
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;

namespace Octave.Communication.Service.Operations.Set
{
    /// <summary>
    /// Set simulation parameters operation class
    /// </summary>
    public class SetSimulationParametersOperation : OperationBase
    {
        private readonly SimulationParametersDTO m_simulationParametersDTO;

        /// <summary>
        /// result simulation parameters DTO
        /// </summary>
        public SimulationParametersDTO SimulationParametersDTOResult { get; private set; }

        public SetSimulationParametersOperation(SimulationParametersDTO pSimulationParametersDTO)
        {
            m_simulationParametersDTO = pSimulationParametersDTO;
        }

        internal override void DoOperation(MeterCommAdapter pOctaveCommAdapter)
        {
            GeneralResponse localResponse = pOctaveCommAdapter.SetSimulationParameters(m_simulationParametersDTO);

            // The read-back is attempted only after a successful write, so a rejected write never
            // triggers GetSimulationParameters.
            if (CheckForErrorAndUpdateStatus(localResponse)) return;

            if (m_readAfterSet)
            {
                GetSimulationParametersResponse localGetResponse = pOctaveCommAdapter.GetSimulationParameters();

                if (CheckForErrorAndUpdateStatus(localGetResponse)) return;

                SimulationParametersDTOResult = localGetResponse.SimulationParams;
            }
            else
            {
                SimulationParametersDTOResult = m_simulationParametersDTO;
            }
        }
    }
}

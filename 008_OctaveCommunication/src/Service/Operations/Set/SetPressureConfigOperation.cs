/*
 * Sends a pressure sensor configuration to the meter and exposes the configuration that results.
 * The set call is always made, and a failure returns before any read. With read-after-set on, the
 * Result is the configuration read back from the meter. Otherwise it is the DTO given to the
 * constructor.
 */
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;

namespace Octave.Communication.Service.Operations.Set
{
    public class SetPressureConfigOperation : OperationBase
    {
        private readonly PressureSensorCfgDTO m_pressureSensorCfgDTO;
        public PressureSensorCfgDTO PressureSensorCfgDTOResult { get; private set; }

        public SetPressureConfigOperation(PressureSensorCfgDTO pPressureSensorCfgDTO)
        {
            m_pressureSensorCfgDTO = pPressureSensorCfgDTO;
        }

        override internal void DoOperation(MeterCommAdapter pOctaveCommAdapter)
        {
            GeneralResponse TGeneralResponse = pOctaveCommAdapter.SetPressureConfiguration(m_pressureSensorCfgDTO);
            if (CheckForErrorAndUpdateStatus(TGeneralResponse))
                return;

            if (m_readAfterSet)
            {
                GetPressureConfigResponse TGetPressureConfigResponse = pOctaveCommAdapter.GetPressureConfiguration();
                if (CheckForErrorAndUpdateStatus(TGetPressureConfigResponse))
                    return;

                // Assigned only when the read succeeds; after a failed read the Result stays
                // unset.
                PressureSensorCfgDTOResult = TGetPressureConfigResponse.PressureSensorCfgDTO;
            }
            else
            {
                PressureSensorCfgDTOResult = m_pressureSensorCfgDTO;
            }
        }

    }
}

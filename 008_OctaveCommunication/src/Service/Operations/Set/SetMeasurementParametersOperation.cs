/*
 * Applies up to three measurement configuration groups to the meter: system ticks, the Asic
 * configuration set and the Asic high/low setup. Each group is optional and a null one is skipped.
 * The others are written in that fixed order, stopping at the first response
 * CheckForErrorAndUpdateStatus flags. Afterwards the three result properties are filled either
 * from a read-back of all three groups or by echoing the inputs.
 */
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.Service.Operations.Set
{
    public class SetMeasurementParametersOperation : OperationBase
    {
        #region Members
        private readonly SystemTicksDTO m_systemTicksDTO;
        private readonly AsicConfigurationSetDTO m_asicConfigurationSetDTO;
        private readonly AsicHighLowSetupDTO m_asicHighLowSetupDTO;
        
        #endregion

        public SystemTicksDTO SystemTicksDTOResult { get; private set; }

        public AsicConfigurationSetDTO AsicConfigurationSetDTOResult { get; private set; }

        public AsicHighLowSetupDTO AsicHighLowSetupDTOResult { get; private set; }

        #region C'Tor

        /// <summary>
        /// Any argument may be null to leave that group unchanged on the meter.
        /// </summary>
        public SetMeasurementParametersOperation(SystemTicksDTO pSystemTicksDTO, AsicConfigurationSetDTO pAsicConfigurationSetDTO, AsicHighLowSetupDTO pAsicHighLowSetupDTO)
        {
            m_systemTicksDTO = pSystemTicksDTO;
            m_asicConfigurationSetDTO = pAsicConfigurationSetDTO;
            m_asicHighLowSetupDTO = pAsicHighLowSetupDTO;
        }

        #endregion

        #region Overrides of OperationBase

        internal override void DoOperation(MeterCommAdapter pOctaveCommAdapter)
        {
            if (m_systemTicksDTO != null)
            {
                var generalResponse = pOctaveCommAdapter.SetSystemTicks(m_systemTicksDTO);
                if (CheckForErrorAndUpdateStatus(generalResponse))
                    return;
            }
            if (m_asicConfigurationSetDTO != null)
            {
                // The Asic configuration set is sent through SetDFlowParameters and read back
                // through GetDFlowParameters, so those two calls carry the same group.
                var generalResponse = pOctaveCommAdapter.SetDFlowParameters(m_asicConfigurationSetDTO);
                if (CheckForErrorAndUpdateStatus(generalResponse))
                    return;
            }
            if (m_asicHighLowSetupDTO != null)
            {
                var generalResponse = pOctaveCommAdapter.SetAsicHighLowSetup(m_asicHighLowSetupDTO);
                if (CheckForErrorAndUpdateStatus(generalResponse))
                    return;
            }
            // All three groups are read back even if some were skipped above. Results are assigned
            // only after all three reads succeed, so one failing read leaves every result as it
            // was.
            if (m_readAfterSet)
            {
                var generalResponseSys = pOctaveCommAdapter.GetSystemTicks();
                if (CheckForErrorAndUpdateStatus(generalResponseSys))
                    return;
                var generalResponseAsic = pOctaveCommAdapter.GetDFlowParameters();
                if (CheckForErrorAndUpdateStatus(generalResponseAsic))
                    return;
                var generalResponseHighLows = pOctaveCommAdapter.GetAsicHighLowSetup();
                if (CheckForErrorAndUpdateStatus(generalResponseHighLows))
                    return;
                AsicConfigurationSetDTOResult = generalResponseAsic.AsicConfigurationSetDTO;
                SystemTicksDTOResult = generalResponseSys.SystemTicksDTO;
                AsicHighLowSetupDTOResult = generalResponseHighLows.AsicHighLowSetupDTO;
            }
            else
            {
                // On the echo path, a group passed as null produces a null result.
                AsicConfigurationSetDTOResult = m_asicConfigurationSetDTO;
                SystemTicksDTOResult = m_systemTicksDTO;
                AsicHighLowSetupDTOResult = m_asicHighLowSetupDTO;
            }
            
        }

        #endregion
    }
}

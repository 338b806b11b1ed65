/*
 * Writes one log parameter configuration to the meter and then exposes it as
 * LogParamConfigDTOResult. The value is read back from the meter when m_readAfterSet is on, or
 * echoed from the input otherwise.
 */
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;

namespace Octave.Communication.Service.Operations.Set
{
    public class SetLogParamConfigOperation : OperationBase
    {
        #region Members
        private readonly LogParamConfigDTO m_logParamConfigDTO;

        #endregion

        public LogParamConfigDTO LogParamConfigDTOResult { get; private set; }

        #region C'Tor
        public SetLogParamConfigOperation(LogParamConfigDTO pLogParamConfigDTO)
        {
            m_logParamConfigDTO = pLogParamConfigDTO;
        }

        #endregion

        #region Overrides of OperationBase

        internal override void DoOperation(MeterCommAdapter pOctaveCommAdapter)
        {
            // The write is sent with no null check on the stored DTO. If
            // CheckForErrorAndUpdateStatus flags the response, the operation ends and the result
            // stays unset.
            var generalResponse = pOctaveCommAdapter.SetLogParamConfig(m_logParamConfigDTO);
            if (CheckForErrorAndUpdateStatus(generalResponse))
                return;

            if (m_readAfterSet)
            {
                var logParamConfigRes = pOctaveCommAdapter.GetLogParamConfig();
                if (CheckForErrorAndUpdateStatus(logParamConfigRes))
                    return;
                LogParamConfigDTOResult = logParamConfigRes.LogParamConfigDTO;
            }
            else
            {
                LogParamConfigDTOResult = m_logParamConfigDTO;
            }
        }

        #endregion
    }
}

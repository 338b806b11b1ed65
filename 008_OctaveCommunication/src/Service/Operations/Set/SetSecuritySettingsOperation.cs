/*
 * Writes a meter's security configuration and reports the configuration the operation ends with.
 * DoOperation sends the stored DTO with SetSecurityConfig. If CheckForErrorAndUpdateStatus does
 * not flag that response, the result comes from a fresh GetSecurityConfig read when the inherited
 * m_readAfterSet flag is set, and from the input DTO otherwise.
 */
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;

namespace Octave.Communication.Service.Operations.Set
{
    /// <summary>
    /// Set security settings operation class
    /// </summary>
    public class SetSecuritySettingsOperation : OperationBase
    {
        private readonly SecurityConfigurationDTO m_securityConfigurationDTO;

        /// <summary>
        /// This is not assigned when either the write or the read-back returns early.
        /// </summary>
        public SecurityConfigurationDTO SecurityConfigurationDTOResult { get; private set; }
        public SecurityPasswordsDTO SecurityPasswordsDTOResult { get; private set; }

        /// <summary>
        /// SetSecuritySettingsOperation constractor
        /// </summary>
        /// <param name="pSecurityConfigurationDTO">securityt DTO</param>
        public SetSecuritySettingsOperation(
            SecurityConfigurationDTO pSecurityConfigurationDTO)
        {
            m_securityConfigurationDTO = pSecurityConfigurationDTO;
        }

        /// <summary>
        /// do the required operation
        /// </summary>
        /// <param name="pOctaveCommAdapter">adapter</param>
        internal override void DoOperation(MeterCommAdapter pOctaveCommAdapter)
        {
            GeneralResponse localResponse = pOctaveCommAdapter.SetSecurityConfig(m_securityConfigurationDTO);

            if (CheckForErrorAndUpdateStatus(localResponse)) return;
            if (m_readAfterSet)
            {
                GetSecurityConfigResponse localGetResponse =  pOctaveCommAdapter.GetSecurityConfig();

                if (CheckForErrorAndUpdateStatus(localGetResponse)) return;
                // Here the result is whatever the meter reports, which may differ from
                // m_securityConfigurationDTO. The else branch returns the input as sent.
                SecurityConfigurationDTOResult = localGetResponse.SecurityConfig;
            }
            else
            {
                SecurityConfigurationDTOResult = m_securityConfigurationDTO;
            }
        }
    }
}

/*
 * Reads the security configuration with one adapter request and exposes the response's
 * SecurityConfig as SecurityConfigurationDTO only when the error check passes.
 */
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.Service.Operations.Get
{
    public class GetSecuritySettingsOperation : OperationBase
    {
        internal override void DoOperation(MeterCommAdapter pOctaveCommAdapter)
        {
            var response = pOctaveCommAdapter.GetSecurityConfig();
            if (CheckForErrorAndUpdateStatus(response))
            {
                return;
            }

            this.SecurityConfigurationDTO = response.SecurityConfig;
        }

        /// <summary>
        /// Left unchanged when the request fails.
        /// </summary>
        public SecurityConfigurationDTO SecurityConfigurationDTO { get; private set; }
    }
}

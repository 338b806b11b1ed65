/*
 * Holds a SecurityConfigurationDTO, exposed as SecurityConfig, and reports the SecurityConfig
 * command type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetSecurityConfigResponse : MeterResponseBase
    {
        public SecurityConfigurationDTO SecurityConfig { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.SecurityConfig;
    }
}

/*
 * Holds a SecurityPasswordsDTO, exposed as SecPasswordsDTO, and reports the SecurityPasswords
 * command type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetSecurityPasswordsResponse : MeterResponseBase
    {
        public SecurityPasswordsDTO SecPasswordsDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.SecurityPasswords;
    }
}

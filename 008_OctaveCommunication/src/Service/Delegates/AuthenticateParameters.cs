/*
 * Bundles a security level, a device version and an IsSonata flag into one settable object.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.Service.Delegates
{
    public class AuthenticateParameters
    {
        public SecurityLevelDTO SecurityLevel { get; set; }
        public DeviceVersionDTO DeviceVersion { get; set; }

        public bool IsSonata { get; set; }
    }
}

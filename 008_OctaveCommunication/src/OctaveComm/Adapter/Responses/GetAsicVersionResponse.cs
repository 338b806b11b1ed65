/*
 * Holds a DeviceVersionDTO for the Asic version query and reports the GetAsicVersion command type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetAsicVersionResponse : MeterResponseBase
    {
        public DeviceVersionDTO DeviceVersionDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.GetAsicVersion;
    }
}

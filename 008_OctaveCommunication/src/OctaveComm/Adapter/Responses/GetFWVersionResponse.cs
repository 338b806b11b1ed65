/*
 * Holds the FWSoftwareVersionDTO read from the meter and reports the GetFWVersion command type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetFWVersionResponse : MeterResponseBase
    {
        public FWSoftwareVersionDTO FWSoftwareVersionDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.GetFWVersion;
    }
}

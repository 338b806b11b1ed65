/*
 * Holds the LCDTypeDTO read from the meter and reports the SonataLCDType command type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetSonataLCDTypeResponse : MeterResponseBase
    {
        public LCDTypeDTO LCDTypeDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.SonataLCDType;
    }
}

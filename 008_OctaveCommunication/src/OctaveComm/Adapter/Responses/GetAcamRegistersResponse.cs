/*
 * Holds ACAM register values in AcamRegistersDTO; ResponseType always returns AcamRegisters, the
 * same tag SetAcamRegisters uses.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetAcamRegistersResponse : MeterResponseBase
    {
        public AcamRegistersDTO AcamRegistersDTO { get; set; }

        public override MeterCommandType ResponseType
        {
            get { return MeterCommandType.AcamRegisters; }
        }
    }
}

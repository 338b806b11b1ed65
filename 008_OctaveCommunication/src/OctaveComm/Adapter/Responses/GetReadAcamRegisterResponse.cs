/*
 * Holds the AcamTestRegsDTO returned by the meter and reports the AcamTestRegister command type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetReadAcamRegisterResponse : MeterResponseBase
    {
        public AcamTestRegsDTO AcamTestRegsDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.AcamTestRegister;
    }
}

/*
 * Holds the TestModeDTO read from the meter and reports the TestMode command type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetTestModeResponse : MeterResponseBase
    {
        public TestModeDTO TestModeDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.TestMode;
    }
}

/*
 * Holds the SecurityLevelDTO read from the meter and reports the GetSecurityLevel command type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetSecurityLevelResponse : MeterResponseBase
    {
        public SecurityLevelDTO SecurityLevelDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.GetSecurityLevel;
    }
}

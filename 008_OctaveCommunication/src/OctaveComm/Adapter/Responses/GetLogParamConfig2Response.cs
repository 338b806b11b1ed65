/*
 * Holds the LogParamConfig2DTO returned by the meter and reports the LogAlarmConfig2 command type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetLogParamConfig2Response : MeterResponseBase
    {
        public LogParamConfig2DTO LogParamConfig2DTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.LogAlarmConfig2;
    }
}

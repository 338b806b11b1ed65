/*
 * Holds the LogParamConfigDTO returned by the meter and reports the LogAlarmConfig command type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetLogParamConfigResponse : MeterResponseBase
    {
        public LogParamConfigDTO LogParamConfigDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.LogAlarmConfig;
    }
}

/*
 * Holds the alarm configuration as an AlarmCfgDTO and reports the AlarmConfig command type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetAlarmConfigResponse : MeterResponseBase
    {
        public AlarmCfgDTO AlarmConfigDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.AlarmConfig;
    }
}

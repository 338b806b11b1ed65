/*
 * Holds the SleepModeCfgDTO returned by the meter and reports the SleepModeConfig command type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetSleepModeConfigResponse : MeterResponseBase
    {
        public SleepModeCfgDTO SleepModeCfgDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.SleepModeConfig;
    }
}

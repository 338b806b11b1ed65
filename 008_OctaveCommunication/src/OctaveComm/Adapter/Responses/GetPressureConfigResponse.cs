/*
 * Holds the PressureSensorCfgDTO returned by the meter and reports the PressureSensorCfg command
 * type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetPressureConfigResponse : MeterResponseBase
    {
        public PressureSensorCfgDTO PressureSensorCfgDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.PressureSensorCfg;
    }
}

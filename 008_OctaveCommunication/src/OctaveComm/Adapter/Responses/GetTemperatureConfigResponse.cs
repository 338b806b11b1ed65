/*
 * Holds the TemperatureConfigDTO returned by the meter and reports the TemperatureConfig command
 * type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetTemperatureConfigResponse : MeterResponseBase
    {
        public TemperatureConfigDTO TemperatureConfigDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.TemperatureConfig;
    }
}

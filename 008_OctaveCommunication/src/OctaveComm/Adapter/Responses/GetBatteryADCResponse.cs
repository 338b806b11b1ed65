/*
 * Holds the BatteryAdcDTO read from the meter and reports the GetBatteryADC command type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetBatteryADCResponse : MeterResponseBase
    {
        public BatteryAdcDTO BatteryAdcDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.GetBatteryADC;
    }
}

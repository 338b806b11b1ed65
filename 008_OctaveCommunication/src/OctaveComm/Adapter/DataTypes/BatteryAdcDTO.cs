/*
 * Reads the native battery ADC reading into an int property. There is no ToStruct, so the value
 * only flows from the device to callers.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class BatteryAdcDTO
    {
        public int USBattery { get; set; }

        internal static BatteryAdcDTO From(BATTERY_ADC pDataStructure)
        {
            return new BatteryAdcDTO()
            {
                USBattery = pDataStructure.usBattery
            };
        }
    }
}

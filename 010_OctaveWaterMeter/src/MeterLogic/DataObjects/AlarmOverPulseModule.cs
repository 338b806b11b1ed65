/*
 * Source module codes 0x00 to 0x02: Pulse, Encoder, Modbus.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum AlarmOverPulseModule
    {
        Pulse = 0x00,
        Encoder = 0x01,
        Modbus = 0x02
    }
}

/*
 * Uses the same 0x01 and 0x03 codes as MbusModeType.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum ModbusModeType
    {
        ModbusOnly = 0x01,
        ModbusPulses = 0x03
    }
}

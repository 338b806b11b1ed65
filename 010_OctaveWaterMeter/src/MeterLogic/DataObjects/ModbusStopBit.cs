/*
 * StopBit1 is coded 0x00 and StopBit2 0x01, not 1 and 2.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum ModbusStopBit
    {
        StopBit1 = 0x00,
        StopBit2 = 0x01
    }
}

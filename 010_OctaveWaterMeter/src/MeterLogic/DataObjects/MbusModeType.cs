/*
 * MbusOnly is 0x01 and MbusPulses 0x03; 0x02 is not defined.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum MbusModeType
    {
        MbusOnly = 0x01,
        MbusPulses = 0x03
    }
}

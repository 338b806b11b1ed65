/*
 * Each value is the named baud rate: 2400, 4800 or 9600.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum ModbusBaudRate
    {
        BaudRate2400 = 2400,
        BaudRate4800 = 4800,
        BaudRate9600 = 9600
    }
}

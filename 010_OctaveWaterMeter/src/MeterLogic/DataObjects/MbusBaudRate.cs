/*
 * Each value is the baud rate named: 300, 2400 or 9600.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum MbusBaudRate
    {
        BaudRate300 = 300,
        BaudRate2400 = 2400,
        BaudRate9600 = 9600
    }
}

/*
 * Off is 0x00, then Celcius 0x01 and Fahrenheit 0x02.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum TemperatureMode
    {
        Off = 0x00,
        Celcius = 0x01,
        Fahrenheit = 0x02
    }
}

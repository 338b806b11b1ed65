/*
 * Each value equals the seconds in its name, 15 to 60.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum PressureStop
    {
        Seconds_15 = 15,
        Seconds_30 = 30,
        Seconds_45 = 45,
        Seconds_60 = 60
    }
}

/*
 * Each member's value equals the minute count in its name, 15 to 60.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum AlarmLeakageStop
    {
        Minutes_15 = 15,
        Minutes_30 = 30,
        Minutes_45 = 45,
        Minutes_60 = 60
    }
}

/*
 * Values equal the minutes named, in even steps from 2 to 10.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum AlarmPipeBurstStop
    {
        Minutes_2 = 2,
        Minutes_4 = 4,
        Minutes_6 = 6,
        Minutes_8 = 8,
        Minutes_10 = 10
    }
}

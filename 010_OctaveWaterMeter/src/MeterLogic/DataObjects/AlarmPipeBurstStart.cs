/*
 * Values equal the minutes in each name: steps of 2 from 10 to 20, then steps of 10 up to 60.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum AlarmPipeBurstStart
    {
        Minutes_10 = 10,
        Minutes_12 = 12,
        Minutes_14 = 14,
        Minutes_16 = 16,
        Minutes_18 = 18,
        Minutes_20 = 20,
        Minutes_30 = 30,
        Minutes_40 = 40,
        Minutes_50 = 50,
        Minutes_60 = 60
    }
}

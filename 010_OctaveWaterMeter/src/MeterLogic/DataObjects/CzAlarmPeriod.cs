/*
 * Values 0 to 2 are consecutive, then single bits 4 through 32.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum CzAlarmPeriod
    {
        Seconds = 0,
        Minutes = 1,
        ThenMinutes = 2,
        Hours = 4,
        Weeks = 8,
        Days = 16,
        Months = 32
    }
}

/*
 * Save periods coded 0 to 3, from Weekly to Quarterly.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum CzSavePeriod
    {
        Weekly = 0,
        Monthly = 1,
        Bimonthly = 2,
        Quarterly = 3,
    }
}

/*
 * Six volume units coded 1 to 6; zero is unused.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum CzUnits
    {
        M3 = 1,
        Liters = 2,
        USGallon = 3,
        ImpGallon = 4,
        Ft3 = 5,
        AcreFeet = 6
    }
}

/*
 * Pressure units BAR 0 and PSI 1; None is 2.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum PressureValueType
    {
        BAR = 0,
        PSI = 1,
        None = 2
    }
}

/*
 * Parity codes start at Odd 0; None is 2, not 0.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum ModbusParity
    {
        Odd = 0,
        Even = 1,
        None = 2
    }
}

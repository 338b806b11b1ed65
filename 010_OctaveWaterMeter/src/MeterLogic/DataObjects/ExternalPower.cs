/*
 * Enable is 1 and Disable 0, declared in reverse order.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum ExternalPower
    {
        Enable = 1,
        Disable = 0
    }
}

/*
 * Disable is 0x01 and Enable is 1000, not 0 and 1.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum DisplayFactorMode
    {
        Disable = 0x01,
        Enable = 1000
    }
}

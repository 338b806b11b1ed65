/*
 * Disable 0x00 and Enable 0x01; unlike DayLightMode, there is no zone choice.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum LoraDayLightMode
    {
        Disable = 0x00,
        Enable = 0x01
    }
}

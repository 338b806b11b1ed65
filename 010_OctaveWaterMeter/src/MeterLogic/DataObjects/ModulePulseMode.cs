/*
 * Pulse direction codes 0x00 to 0x03, Disable first.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum ModulePulseMode
    {
        Disable = 0x00,
        Forward = 0x01,
        Reverse = 0x02,
        Net = 0x03
    }
}

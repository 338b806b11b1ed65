/*
 * Off is 0x00 and On is 0x01, a two-value switch.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum A3GSelfActiveMode
    {
        Off = 0x00,
        On = 0x01
    }
}

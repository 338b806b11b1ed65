/*
 * Two-value switch: Disable 0x00, Enable 0x01, the same codes as A3GSwitchTxMode.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum A3GTxMode
    {
        Disable = 0x00,
        Enable = 0x01
    }
}

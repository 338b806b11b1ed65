/*
 * Two-value switch: Disable is 0x00 and Enable is 0x01.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum A3GAutoResetAlarmMode
    {
        Disable = 0x00,
        Enable = 0x01
    }
}

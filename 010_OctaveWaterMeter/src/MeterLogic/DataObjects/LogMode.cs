/*
 * Disable 0x00 and Enable 0x01 switch for logging.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum LogMode
    {
        Disable = 0x00,
        Enable = 0x01
    }
}

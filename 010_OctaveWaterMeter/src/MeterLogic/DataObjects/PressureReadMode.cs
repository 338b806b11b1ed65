/*
 * Pressure read modes coded 0x00 to 0x02, Periodically first.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum PressureReadMode
    {
        Periodically = 0x00,
        ByRequest = 0x01,
        ByTime = 0x02
    }
}

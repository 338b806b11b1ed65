/*
 * Event kinds coded 0x02, 0x03 and 0x07; zero and 0x01 are unused.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum EventType
    {
        Short = 0x02,
        Long = 0x03,
        ExtendedLong = 0x07
    }
}

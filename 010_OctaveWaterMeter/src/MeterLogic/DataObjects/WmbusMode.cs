/*
 * Mode codes S1 0x00, T1 0x01, C1 0x04; 0x02 and 0x03 are unused.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum WmbusMode
    {
        S1 = 0x00,
        T1 = 0x01,
        C1 = 0x04
    }
}

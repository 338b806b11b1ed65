/*
 * Update modes 0x00 to 0x03; None is the highest code, 0x03.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum UpdateMode
    {
        Period = 0x00,
        Once = 0x01,
        Twice = 0x02,
        None = 0x03
    }
}

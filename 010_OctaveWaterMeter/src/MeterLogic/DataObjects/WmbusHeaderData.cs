/*
 * Header data choice: None 0x00 or Short 0x01.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum WmbusHeaderData
    {
        None = 0x00,
        Short = 0x01
    }
}

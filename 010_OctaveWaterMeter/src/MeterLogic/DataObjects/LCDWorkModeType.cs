/*
 * LCD work modes coded 0x00 to 0x04, Normal first.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum LCDWorkModeType
    {
        Normal = 0x00,
        AllOn = 0x01,
        AllOff = 0x02,
        Odd = 0x03,
        Even = 0x04
    }
}

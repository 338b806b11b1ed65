/*
 * Display resolution codes run 0x00 to 0x07 in declaration order, from Point1Zero1 to
 * HundredThousand.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum A3GResolutionDisplay
    {
        Point1Zero1 = 0x00,
        Point1 = 0x01,
        One = 0x02,
        Ten = 0x03,
        Hundred = 0x04,
        Thousand = 0x05,
        TenThousand = 0x06,
        HundredThousand = 0x07
    }
}

/*
 * Resolution codes are not in size order: Ten is 0 and One is 12.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum A3GResolution
    {
        Point1Zero1 = 10,
        Point1 = 3,
        One = 12,
        Ten = 0,
        Hundred = 5,
        Thousand = 6,
        TenThousand = 8,
        HundredThousand = 15
    }
}

/*
 * Codes start at 0x03, not zero, and climb by one through TenThousand at 0x0B.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum AllegroResolutionDisplay
    {
        Point3Zero1 = 0x03,
        Point2Zero1 = 0x04,
        Point1Zero1 = 0x05,
        Point1 = 0x06,
        One = 0x07,
        Ten = 0x08,
        Hundred = 0x09,
        Thousand = 0x0A,
        TenThousand = 0x0B
    }
}

/*
 * Codes 0x00 to 0x08; AllegroResolutionDisplay lists the same nine names, each 3 higher.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum Resolution
    {
        Point3Zero1 = 0x00,
        Point2Zero1 = 0x01,
        Point1Zero1 = 0x02,
        Point1 = 0x03,
        One = 0x04,
        Ten = 0x05,
        Hundred = 0x06,
        Thousand = 0x07,
        TenThousand = 0x08

    }
}

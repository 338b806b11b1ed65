/*
 * Eleven display resolutions coded 0x00 to 0x0A in declaration order, from Point4Zero1 to
 * hundredThousand.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum LoraResolutionDisplay
    {
        Point4Zero1 = 0x00,
        Point3Zero1 = 0x01,
        Point2Zero1 = 0x02,
        Point1Zero1 = 0x03,
        Point1 = 0x04,
        One = 0x05,
        Ten = 0x06,
        Hundred = 0x07,
        Thousand = 0x08,
        TenThousand = 0x09,
        hundredThousand = 0x0A
    }
}

/*
 * Eight resolution codes, 0 to 7, from Point2Zero1 to TenThousand.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum MbusFlowResolution
    {
        Point2Zero1 = 0,
        Point1Zero1 = 1,
        Point1 = 2,
        One = 3,
        Ten = 4,
        Hundred = 5,
        Thousand = 6,
        TenThousand = 7
    }
}

/*
 * Eight codes 0x00 to 0x07, with the same names and values as MbusFlowResolution.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum WmbusResolution
    {
        Point2Zero1 = 0x00,
        Point1Zero1 = 0x01,
        Point1 = 0x02,
        One = 0x03,
        Ten = 0x04,
        Hundred = 0x05,
        Thousand = 0x06,
        TenThousand = 0x07
    }
}

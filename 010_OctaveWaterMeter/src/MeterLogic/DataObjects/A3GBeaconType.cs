/*
 * Beacon kinds, numbered 0 to 2 in declaration order.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum A3GBeaconType
    {
        ReadCurrent = 0,
        TBR = 1,
        TBRSwitched = 2,
    }
}

/*
 * Disable is 0x00; UsZone and EuZone are 0x01 and 0x02.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum DayLightMode
    {
        Disable = 0x00,
        UsZone = 0x01,
        EuZone = 0x02
    }
}

/*
 * Off 0x00 and On 0x01 switch for the over-pulse alarm.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum AlarmOverPulseMode
    {
        Off = 0x00,
        On = 0x01
    }
}

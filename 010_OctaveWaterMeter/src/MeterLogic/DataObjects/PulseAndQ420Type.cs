/*
 * Codes 0x00 to 0x03; NotConfigured is the highest, not zero.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum PulseAndQ420Type
    {
        Q420mAOnly = 0x00,
        PulseOnly = 0x01,
        PulseAndQ420mA = 0x02,
        NotConfigured = 0x03
    }
}

/*
 * EncoderPulses, 0x03, equals the bitwise OR of the other two.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum EncoderModeType
    {
        EncoderOnly = 0x01,
        PulseOnly = 0x02,
        EncoderPulses = 0x03
    }
}

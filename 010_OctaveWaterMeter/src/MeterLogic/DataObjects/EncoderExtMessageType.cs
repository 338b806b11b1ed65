/*
 * Standard is 0x00 and Extended 0x01; ExtendedMM jumps to 0x04.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum EncoderExtMessageType
    {
        Standard = 0x00,
        Extended = 0x01,
        ExtendedMM = 0x04 
    }
}

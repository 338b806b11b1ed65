/*
 * Each value equals the digit count in its name; counts 1 to 9 are consecutive, then 12 is coded
 * 0x0C.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum EncoderExtNumDigits
    {
        ExtNumDigits_1 = 0x01,
        ExtNumDigits_2 = 0x02,
        ExtNumDigits_3 = 0x03,
        ExtNumDigits_4 = 0x04,
        ExtNumDigits_5 = 0x05,
        ExtNumDigits_6 = 0x06,
        ExtNumDigits_7 = 0x07,
        ExtNumDigits_8 = 0x08,
        ExtNumDigits_9 = 0x09,
        ExtNumDigits_12 = 0x0C
    }
}

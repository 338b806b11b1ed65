/*
 * LCD kinds coded 1 to 6; no member is 0.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum LCDType
    {
        Alpha = 1,
        USA = 2,
        Raw = 3,
        ALLEGRO_SONATA = 4,
        Type_4_Digit_LCD = 5,
        Type_7_Digit_LCD = 6,
    }
}

/*
 * Off is 0; the other modes, including the test modes, take 1 to 7.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum HolidayMode
    {
        Off = 0,
        Halperin = 1,
        Glat = 2,
        Zomet = 3,
        NORMAL_TEST = 4,
        TEST = 5,
        En_FixedFlow = 6,
        En_FixedReadingOnLcd = 7
    }
}

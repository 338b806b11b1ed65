/*
 * Display modes numbered 0 to 6 in declaration order, Forward first.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum DisplayMode
    {
        Forward = 0,
        NetSigned = 1,
        Alternate = 2,
        NetUnsigned = 3,
        M3 = 4,
        ACC = 5,
        Exercise = 6
    }
}

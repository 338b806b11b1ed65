/*
 * Off is 0 and On follows implicitly as 1.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum TestModeState
    {
        Off = 0,
        On,
    }
}

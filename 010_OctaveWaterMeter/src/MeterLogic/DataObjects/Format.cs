/*
 * Two format codes, Variable 0x01 and Back 0x02; zero is unused.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum Format
    {
        Variable = 0x01,
        Back = 0x02
    }
}

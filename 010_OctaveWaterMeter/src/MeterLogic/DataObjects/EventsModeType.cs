/*
 * Off 0 and On 1 switch for event mode.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum EventsModeType
    {
        Off = 0,
        On = 1
    }
}

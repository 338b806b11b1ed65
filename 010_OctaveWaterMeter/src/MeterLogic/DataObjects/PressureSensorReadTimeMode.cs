/*
 * Disable and Enable with implicit values 0 and 1.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum PressureSensorReadTimeMode
    {
        Disable,
        Enable
    }
}

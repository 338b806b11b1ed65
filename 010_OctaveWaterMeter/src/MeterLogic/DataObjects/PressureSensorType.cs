/*
 * Sensor kinds coded 0x01 and 0x02; zero is not defined.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum PressureSensorType
    {
        Type20Bar = 0x01,
        Type50Bar = 0x02
    }
}

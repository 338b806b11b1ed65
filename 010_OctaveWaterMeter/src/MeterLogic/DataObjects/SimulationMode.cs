/*
 * Two modes: Measurement is 0x00, Simulator is 0x01.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum SimulationMode
    {
        Measurement = 0x00,
        Simulator = 0x01
    }
}

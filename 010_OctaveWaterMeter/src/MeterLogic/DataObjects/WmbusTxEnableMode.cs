/*
 * Disable 0 and Enable 1, the same codes as A3GTxMode.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum WmbusTxEnableMode
    {
        Disable = 0,
        Enable = 1
    }
}

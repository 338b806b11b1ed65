/*
 * Two work modes: ByRequest is 0x00 and Polling is 0x01.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum ModbusMbusWorkMode
    {
        ByRequest = 0x00,
        Polling = 0x01
    }
}

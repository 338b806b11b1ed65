/*
 * Counter kinds coded 0x01 to 0x04; no member uses zero.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum CounterType
    {
        NetSigned = 0x01,
        NetUnsigned = 0x02,
        Forward = 0x03,
        Backward = 0x04
    };
}

/*
 * Rtu is 0x00 and Ascii 0x01 for the Modbus framing choice.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum ModbusProtocol
    {
        Rtu = 0x00,
        Ascii = 0x01
    }
}

/*
 * Two data representation codes: Long is 0x00, Short is 0x01.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum ModbusDataRepresentation
    {
        Long = 0x00,
        Short = 0x01 
    }
}

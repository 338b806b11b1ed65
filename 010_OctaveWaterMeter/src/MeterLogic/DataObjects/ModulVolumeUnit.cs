/*
 * Volume unit codes with gaps at 0x02, 0x03 and 0x07; the same values as VolumeUnit1.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum ModulVolumeUnit
    {
        M3 = 0x00,
        Ft3 = 0x01,
        USGallon = 0x04,
        ImpGallon = 0x05,
        AcreFeet = 0x06,

        Liters = 0x08,
        AcreInch = 0x09,
        Barrel = 0x0A,
    }
}

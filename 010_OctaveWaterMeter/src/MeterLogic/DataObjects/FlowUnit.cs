/*
 * Flow-rate unit codes 0x00 to 0x06, consecutive, starting with M3H.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum FlowUnit
    {
        M3H = 0x00,
        GalMin = 0x01,
        LtrsSec = 0x02,
        ImpGalMin = 0x03,
        LiterMin = 0x04,
        BarrelMin = 0x05,
        LiterHour = 0x06,
    }
}

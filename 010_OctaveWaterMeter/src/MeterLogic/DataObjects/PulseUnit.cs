namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// Codes 0x00 to 0x06 are contiguous; M3 is the default.
    /// </summary>
    public enum PulseUnit
    {
        M3 = 0x00,
        Gal = 0x01,
        FT3 = 0x02,
        AF = 0x03,
        ImpGal = 0x04,
        AI = 0x05,
        Barrel = 0x06
    }
}

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// Codes 0x00 to 0x0A are contiguous; M3 is the default.
    /// </summary>
    public enum PulseUnit
    {
        M3 = 0x00,
        Gal = 0x01,
        FT3 = 0x02,
        AF = 0x03,
        ImpGal = 0x04,
        AI = 0x05,
        Barrel = 0x06,
        L = 0x07,
        LIT = 0x08,
        _0_01m3 = 0x09,
        _0_001m3 = 0x0A
    }
}

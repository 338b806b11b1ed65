namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// Current, Maximum and Minimum are chars, so the int value is the ASCII code: Current is 67.
    /// The Sonata encoder types count from 0x00 in the order the Sonata screen lists them.
    /// </summary>
    public enum FlowType
    {
        Current = 'C',
        Maximum = 'X',
        Minimum = 'N',
        Universal = 0x00,
        Actaris = 0x01,
        Sensus = 0x02,
        Elster = 0x03,
        Schlumberger_ultraS4 = 0x04,
        Amco_Veris_Badger100 = 0x05,
        AMCO_Veris_400E = 0x06,
        Schlumberger_multical = 0x07,
        NzrDhz = 0x08,
        R700_NZR = 0x09,
        AmcoNzr = 0x0A,
        Ultraex = 0x0B,
        SonataEncoderAmcoNzr = 0x0C,
        SonataEncoderAmcoEcosure = 0x0D
    }
}

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// Matches PulseOneMode codes 0x00 to 0x03.
    /// </summary>
    public enum PulseTwoMode
    {
        None = 0x00,
        NetForward = 0x01,
        Forward = 0x02,
        Reverse = 0x03
    }
}

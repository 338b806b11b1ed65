namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// Matches PulseOneMode codes 0x00 to 0x03 and 0x05.
    /// </summary>
    public enum PulseTwoMode
    {
        None = 0x00,
        NetForward = 0x01,
        Forward = 0x02,
        Reverse = 0x03,
        ScalingDelivery = 0x05,
        ScalingFlow = 0x06
    }
}

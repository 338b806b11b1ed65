namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// Only this enum has ForwardAndReverse (0x04); PulseTwoMode has no 0x04.
    /// </summary>
    public enum PulseOneMode
    {
        None = 0x00,
        NetForward = 0x01,
        Forward = 0x02,
        Reverse = 0x03,
        ForwardAndReverse = 0x04,
        ScalingDelivery = 0x05
    }
}

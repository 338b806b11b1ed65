namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// Starts at 1; 0 is not a member.
    /// </summary>
    public enum LCDType
    {
        Alpha = 1,
        USA = 2,
        Raw = 3,
    }
}

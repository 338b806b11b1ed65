namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// Values are chars, so the int value is the ASCII code: Current is 67.
    /// </summary>
    public enum FlowType
    {
        Current = 'C',
        Maximum = 'X',
        Minimum = 'N'
    }
}

using Octave.Infra.Extensions;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// Values are not sequential and 0 is not a member, so default(Manufacturer) is unnamed.
    /// </summary>
    public enum Manufacturer
    {
        Velmera = 0x4D,
        Sensus = 0x42,
        MasterMeter = 0x41
    }
}

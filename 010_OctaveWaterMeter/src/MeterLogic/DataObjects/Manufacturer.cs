/*
 * Manufacturer codes fill 0x41 to 0x4D without gaps, thirteen members in all, with Velmera at 0x4D
 * declared first.
 */
using Octave.Infra.Extensions;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum Manufacturer
    {
        Velmera = 0x4D,
        Sensus = 0x42,
        MasterMeter = 0x41,
        Raylar = 0x43,
        Actaris20 = 0x44,
        Actaris30 = 0x45,
        Actaris32 = 0x46,
        E110 = 0x47,
        Invensys = 0x48,
        Itron = 0x49,
        User = 0x4A,
        AelNeptune = 0x4B,
        Infinity = 0x4C
    }
}

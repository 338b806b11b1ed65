/*
 * Flag set using bits 0 to 3; all four together give 0x0F.
 */
using System;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    [Flags]
    public enum SendFlags
    {
        Alarm = 1 << 0,
        Unit = 1 << 1,
        Flow = 1 << 2,
        Volume = 1 << 3
    }
}

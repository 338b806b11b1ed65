/*
 * Flag set with one bit per weekday; all seven days together give 0x7F.
 */
using System;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    [Flags]
    public enum CzHistDay
    {
        Monday = 0x01,
        Tuesday = 0x02,
        Wednsday = 0x04,
        Thursday = 0x08,
        Friday = 0x10,
        Saturday = 0x20,
        Sunday = 0x40
    }
}

/*
 * Flag set with one bit per alarm in bits 0 to 5, so several alarms combine into one value.
 */
using System;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    [Flags]
    public enum Alarms
    {
        Service = 1 << 0,
        LowBattery = 1 << 1,
        Tamper = 1 << 2,
        WaterBurst = 1 << 3,
        DryPipe = 1 << 4,
        Leakage = 1 << 5
    }
}

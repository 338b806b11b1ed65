/*
 * Security area codes 0x0 to 0xB, twelve in all, numbered in declaration order starting from
 * MeterSize.
 */
using System;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum SecurityModule
    {
        MeterSize = 0x0,
        Calibration = 0x1,
        LogAlarm = 0x2,
        LockingLocks = 0x3,
        QMinMax = 0x4,
        Accumulator = 0x5,
        Units = 0x6,
        DateTime = 0x7,
        Alarms = 0x8,
        Display = 0x9,
        OutputModules = 0xA,
        SecuritySettings = 0xB,
    }
}

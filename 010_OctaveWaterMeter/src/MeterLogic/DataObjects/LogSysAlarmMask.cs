/*
 * Flag mask of system alarms using bits 0 to 8 without gaps, so all set is 0x1FF.
 */
using System;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    [Flags]
    public enum LogSysAlarmMask
    {
        CriticalCnfg = 0x001,
        UnitsChange = 0x002,
        WatchDog = 0x004,
        MeasFail = 0x008,
        Tamper = 0x010,
        Battery = 0x020,
        ServiceRequired = 0x040,
        PressureCommError = 0x0080,
        CC_Counter = 0x0100

    }
}

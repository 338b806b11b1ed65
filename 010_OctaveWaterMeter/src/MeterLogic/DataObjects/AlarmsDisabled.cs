using System;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// Alarm bits of an output's AlarmsDisEn word. Cast to AlarmDef, so each value is the AlarmDef
    /// bit of the same alarm.
    /// </summary>
    [Flags]
    public enum AlarmsDisabled
    {
        Leakage = 0x0001,
        WaterBurst = 0x0002,
        ReverseFlow = 0x0004,
        DryPipe = 0x0008,
        Tamper = 0x0040
    }

    /// <summary>
    /// AlarmsDisabled with the system and pressure-sensor alarms added, on the same AlarmDef bits.
    /// </summary>
    [Flags]
    public enum AlarmsDisabledExtended
    {
        Leakage = 0x0001,
        WaterBurst = 0x0002,
        ReverseFlow = 0x0004,
        DryPipe = 0x0008,
        CriticalAlarm = 0x0010,
        MeasFail = 0x0020,
        Tamper = 0x0040,
        LowBattery = 0x0080,
        UnitsChange = 0x0100,
        WatchDog = 0x0200,
        Service = 0x0400,
        FlowRateAlarm = 0x0800,
        PostpaidPressLow = 0x1000,
        PostpaidPressHighTemp = 0x2000,
        PostpaidCommErr = 0x4000
    }
}

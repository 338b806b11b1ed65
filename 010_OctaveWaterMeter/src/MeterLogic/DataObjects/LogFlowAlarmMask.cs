/*
 * Flag mask of flow alarms; bits 0 to 4, 7, 8 and 12 are used.
 */
using System;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    [Flags]
    public enum LogFlowAlarmMask
    {
        Leakage = 0x001,
        PipeBurst = 0x002,
        ReverseFlow = 0x004,
        Dry = 0x008,
        FlowAlarm = 0x010,
        HighPressure = 0x080,
        LowPressure = 0x100,
        Freeze = 0x1000,
    }
}

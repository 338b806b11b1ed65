using System;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// A bit mask sent as a ushort; the first eight bits give 0xFF.
    /// </summary>
    [Flags]
    public enum EncoderExtSendFlags
    {
        Alarms = 0x01,
        Units = 0x02,
        CurrentFlow = 0x04,
        Volume = 0x08,
        MaxFlow = 0x10,
        PressureValue = 0x20,
        TemperatureValue = 0x40,
        LowCostEncoder = 0x80,
        F708 = 0x100
    }
}

/*
 * Flag set of telegram items in bits 0 to 5; all six give 0x3F.
 */
using System;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    [Flags]
    public enum WmbusDataTelegram
    {
        Alarms = 1 << 0,
        DeviceId = 1 << 1,
        RtcMeter = 1 << 2,
        FwVolume = 1 << 3,
        NetUnsigneVolume = 1 << 4,
        Flow = 1 << 5
    }
}

/*
 * Flag set of telegram items, one bit each in bits 0 to 8; all nine give 0x1FF.
 */
using System;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    [Flags]
    public enum MbusTelegram
    {
        Alarms = 1 << 0,
        SupplierInfo = 1 << 1,
        RtcMeter = 1 << 2,
        FwVolume = 1 << 3,
        BwVolume = 1 << 4,
        NetSignedVolume = 1 << 5,
        NetUnsignedVolume = 1 << 6,
        Flow = 1 << 7,
        Temperature = 1 << 8
    }
}

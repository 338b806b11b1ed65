/*
 * Alarm configuration layouts with one-byte packing; ALARM_ADV_CNFG and ALARM_CNFG hold per-alarm
 * blocks in the same order (leakage, pipe burst, reverse, dry, then tamper), and that order fixes
 * each block's offset.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ALARM_ADV_CNFG
    {
        public ALARM_ADV_s sLeakageEvent;
        public ALARM_ADV_s sPipeBurstEvent;
        public ALARM_ADV_s sReverseEvent;
        public ALARM_ADV_s sDryEvent;
        public TAMPER_ALARM_ADV_PARAMS sTamperEvent;
        public uint AlarmActivationQuantity;
        public TEMPERATURE_ALARM_t sTemperatureEvent;
        public MFP_ALARM_ADV_PARAMS sMfpEvent;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ALARM_ADV_s
    {
        /// <summary>
        /// ALARM_ADV_s is 8+4+4+1+1+2 = 20 bytes, so the four blocks before it put sTamperEvent at
        /// offset 80 in ALARM_ADV_CNFG.
        /// </summary>
        public double eventActThreshold;
        public float eventStartDuration;
        public float eventStopDuration;
        public byte eventFilterDurationTime;
        public byte spare1;
        public ushort spare2;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ALARM_CNFG
    {
        public FLOW_ALARM_s sLeakageEvent;
        public FLOW_ALARM_s sPipeBurstEvent;
        public FLOW_ALARM_s sReverseEvent;
        public FLOW_ALARM_s sDryEvent;
        public TAMPER_ALARM_PARAMS sTamperEvent;
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ALARM_OVER_PULSE
    {
        /// <summary>
        /// Three ALARM_PULSE_CNFG entries embedded inline.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public ALARM_PULSE_CNFG[] AlarmOverPulse;
    }
}

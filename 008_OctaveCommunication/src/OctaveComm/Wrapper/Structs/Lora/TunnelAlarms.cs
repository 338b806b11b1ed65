/*
 * Byte-exact mirrors of two LoRa tunnel messages: TunnelAlarms holds the leakage, pipe burst,
 * reverse, dry, tamper, freeze and MFP alarm settings, and TunnelInfoDump carries version,
 * identity, timing, battery, temperature and CW/CCW fields with a TunnelAlarms block at its tail.
 * Both use sequential layout with Pack = 1, so marshalling places each field directly after the
 * previous one with no padding.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs.Lora {
    /// <summary>
    /// Pack = 1 is what keeps the offset comments true: without it the ushort at byte 1 would be
    /// aligned to byte 2. The block marshals to 43 bytes (0 to 42), so adding, removing or resizing
    /// any field shifts every later offset.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TunnelAlarms {
        public byte MsgType;                            // 0
        public ushort LeakageEventThld;             // [1–2]
        public ushort LeakageEventStartDuration;    // [3–4]
        public ushort LeakageEventStopDuration;     // [5–6]
        public byte LeakageFilterDurationTime;      // [7]
        public ushort PipeBursteEventThld;          // [8–9]
        public ushort PipeBurstStartDuration;       // [10–11]
        public ushort PipeBursteEventStopDuration;  // [12–13]
        public byte PipeBursteFilterDurationTime;   // [14]
        public ushort ReverseEventStartDuration;    // [15–16]
        public byte ReverseFilterDurationTime;      // [17]
        public ushort DryEventStartDuration;        // [18–19]
        public ushort DryEventStopDuration;         // [20–21]
        public ushort TamperThldAngle;              // [22–23]
        public ushort TamperVolumeLevel;            // [24–25]
        public ushort TamperDetectTime;             // [26–27]
        public uint AlarmActivationQuantity;        // [28–31]
        public byte FreezeEventAveragingInterval;   // [32]
        public byte FreezeEventThldOn;              // [33]
        public byte FreezeEventThldOff;             // [34]
        public uint MFPThldOn;                      // [35–38]
        public uint MFPThldOff;                     // [39–42]
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TunnelInfoDump {
        public byte TunnelMessageType; // 1:TunnelInfoMessage
        public byte ProtocolVersion;
        public byte Rssi;
        public byte SwVersionMinor;
        public byte SwVersionMajor;
        public byte HwVersionMinor;
        public byte HwVersionMajor;

        /// <summary>
        /// Marshalled inline as exactly 8 bytes at offsets 7 to 14, right after the seven
        /// single-byte header fields.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] LoRaID;

        public ushort VtrListenTimeout; //serviceMode 
        public byte VtrListenInterval;

        public ushort VtrQaTimeout; //serviceMode 
        public byte VtrQaInterval;
        public byte OpMode;
        public ushort BattLevel;

        public ushort Temperature;
        public uint CW;
        public uint CCW;
        /// <summary>
        /// Embedded by value, so the 43-byte alarm block starts at offset 34 and the whole dump
        /// marshals to 77 bytes.
        /// </summary>
        public TunnelAlarms Alarms;
    }
}

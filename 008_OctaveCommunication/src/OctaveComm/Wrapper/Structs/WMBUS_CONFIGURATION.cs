/*
 * Packed wireless M-Bus settings: mode, a DataTelegram word, inline byte arrays for DeviceID (4),
 * AES_WBUS (16) and SuplierInform (16), unit and resolution bytes, an alarm enable word, transmit
 * and self activation fields, then two spare words; 67 bytes in total.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs {
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct WMBUS_CONFIGURATION {
        public byte Mode;
        public uint DataTelegram;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] DeviceID;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] AES_WBUS;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] SuplierInform;

        public byte HeaderData;
        public byte TXPower;
        public byte ubFlowUnit;
        public byte ubVolumeUnit;
        public byte ubFlowResolutionIndex;
        public byte ubVolumeResolutionIndex;
        public ushort uAlarmEnable;

        /// <summary>
        /// The transmit and self activation fields begin at byte 49, right after the alarm enable
        /// word at bytes 47 to 48.
        /// </summary>
        public byte TxTransmitEnabled;
        public uint TxIntervalInSeconds;
        public byte SelfActivationOnOff;
        public float SelfActivationOnOffVol;

        public uint SPARE_1;
        public uint SPARE_2;
    }
}

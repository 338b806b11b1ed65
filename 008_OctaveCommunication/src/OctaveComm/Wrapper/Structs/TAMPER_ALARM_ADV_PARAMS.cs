/*
 * Same first two words as TAMPER_ALARM_PARAMS, then a detect time word and a 4-byte spare, 10
 * packed bytes.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs {
    [StructLayout(LayoutKind.Sequential,Pack = 1)]
    public struct TAMPER_ALARM_ADV_PARAMS {
        public ushort usThresholdAngle;
        public ushort usVolumeLevel;
        public ushort usDetectTime;
        public uint spare1;
    }
}

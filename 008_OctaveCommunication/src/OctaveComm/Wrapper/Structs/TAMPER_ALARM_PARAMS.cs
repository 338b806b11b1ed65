/*
 * Two packed 16-bit values: threshold angle, then volume level.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs {
    [StructLayout(LayoutKind.Sequential,Pack = 1)]
    public struct TAMPER_ALARM_PARAMS {
        public ushort usThresholdAngle;
        public ushort usVolumeLevel;
    }
}

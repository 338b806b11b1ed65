/*
 * Wraps a single 16-bit usMask as a packed structure.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs {
    [StructLayout(LayoutKind.Sequential,Pack = 1)]
    public struct SYS_LOG_ALARM_u {
        public ushort usMask;
    }
}

/*
 * Holds a four-entry uint SecurityTable marshalled inline as 16 bytes.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs {
    [StructLayout(LayoutKind.Sequential,Pack = 1)]
    public struct SECURITY_CONFIG {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public uint[] SecurityTable;
    }
}

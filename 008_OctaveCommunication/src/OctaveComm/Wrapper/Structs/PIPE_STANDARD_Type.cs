/*
 * Holds a fixed 30-byte pipeTypeStandard buffer, marshalled inline with no length prefix or
 * padding.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs {
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PIPE_STANDARD_Type {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)]
        public byte[] pipeTypeStandard;
    }
}

/*
 * Wraps a single 32-bit size value as a packed structure.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs {
    [StructLayout(LayoutKind.Sequential,Pack = 1)]
    public struct TABLE3_EX_PARAM {
        public uint size;
    }
}

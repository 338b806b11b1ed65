/*
 * Holds one 32-bit size field, four packed bytes.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs {
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TABLE3_PARAM {
        public uint size;
    }
}

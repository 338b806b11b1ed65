/*
 * Two doubles, Re and c, plus a 16-bit Idx: 18 packed bytes per point.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs {
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TABLE3_POINT {
        public double Re;
        public double c;
        public ushort Idx;
    }
}

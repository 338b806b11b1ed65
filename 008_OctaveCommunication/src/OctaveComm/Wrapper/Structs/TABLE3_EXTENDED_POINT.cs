/*
 * Three doubles (Re, Kfactor, K_tb) and a 16-bit Idx, 26 packed bytes per point.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs {
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TABLE3_EXTENDED_POINT {
        public double Re;
        public double Kfactor;
        public double K_tb;
        public ushort Idx;
    }
}

/*
 * Four packed doubles, 32 bytes: min, max, min_Low and min_High.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs {
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Q4_20_PARAM {
        public double min;
        public double max;
        public double min_Low;
        public double min_High;
    }
}

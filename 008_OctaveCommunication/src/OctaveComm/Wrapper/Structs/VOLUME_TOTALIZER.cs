/*
 * Positive and negative volume as two doubles, 16 packed bytes.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs {
    [StructLayout(LayoutKind.Sequential,Pack = 1)]
    public struct VOLUME_TOTALIZER {
        public double dPositiveVolume;
        public double dNegativeVolume;
    }
}

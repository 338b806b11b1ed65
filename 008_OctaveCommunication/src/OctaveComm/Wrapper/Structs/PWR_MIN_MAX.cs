/*
 * Two packed bytes, pwr_min then pwr_max.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs {
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PWR_MIN_MAX {
        public byte pwr_min;
        public byte pwr_max;
    }
}

/*
 * Packed pulse settings with two-entry arrays for mode, width and resolution plus one units byte:
 * 8 + 4 + 4 + 1 = 17 bytes.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs {
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PULSE_PAR {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public uint[] pulse_mode;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public ushort[] pulse_width;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public ushort[] pulse_res;

        public byte pulse_units;
    }
}

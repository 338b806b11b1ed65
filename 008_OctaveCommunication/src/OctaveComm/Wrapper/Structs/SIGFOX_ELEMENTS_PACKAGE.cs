/*
 * A reguieredElements byte followed by a fixed 12-byte elementNumbers array, 13 packed bytes.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs {
    [StructLayout(LayoutKind.Sequential,Pack = 1)]
    public struct SIGFOX_ELEMENTS_PACKAGE {
        public byte reguieredElements;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public byte[] elementNumbers;
    }
}

/*
 * Fixed inline byte arrays for SiliconRevision (4), FWVersion (4), PartNumber (12) and SW_Number
 * (3), 23 packed bytes with no length prefixes.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs {
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct WMBUS_INFO {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] SiliconRevision;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] FWVersion;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public byte[] PartNumber;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public byte[] SW_Number;
    }
}

/*
 * Four Password entries of 13 characters each, laid out inline back to back.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs {
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SECURITY_PASSWORDS {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Password[] SecLevelPassword;
    }
}

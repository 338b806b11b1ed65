/*
 * Fixed 13-character inline string; the marshaller keeps the last slot for the terminating null,
 * so at most 12 characters are stored.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs {
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Password {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string PasswordValue;
    }
}

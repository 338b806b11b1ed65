/*
 * One fixed 169-byte buffer, marshalled inline with one-byte packing, so the struct is exactly 169
 * bytes.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MODULE_EXTENDED_TUNNEL_t
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 169)]
        public byte[] data;
    }
}

/*
 * Wraps a single 16-bit event_type value as a packed two-byte structure.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs {
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct OCTAVE_EVENT_TYPE {
        public ushort event_type;
    }
}

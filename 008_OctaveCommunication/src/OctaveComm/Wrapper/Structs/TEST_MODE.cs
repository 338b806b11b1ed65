/*
 * Wraps a single State byte as a packed structure.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs {
    [StructLayout(LayoutKind.Sequential,Pack = 1)]
    public struct TEST_MODE {
        public byte State;
    }
}

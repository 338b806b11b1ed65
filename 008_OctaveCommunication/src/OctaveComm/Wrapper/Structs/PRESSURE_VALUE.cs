/*
 * Wraps one 4-byte float pressure value in a packed structure.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs {
    [StructLayout(LayoutKind.Sequential,Pack = 1)]
    public struct PRESSURE_VALUE {
        public float value;
    }
}

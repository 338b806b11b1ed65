/*
 * Wraps a single ModuleType byte as a packed one-byte structure.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs {
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PULSE_AND_4_20mA_Handler_Type {
        public byte ModuleType;
    }
}

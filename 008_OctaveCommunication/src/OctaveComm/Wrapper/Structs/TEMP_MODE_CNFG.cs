/*
 * Wraps a single Mode byte as a packed structure.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs {
    [StructLayout(LayoutKind.Sequential,Pack = 1)]
    public struct TEMP_MODE_CNFG {
        public byte Mode;
    }
}

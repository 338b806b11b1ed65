/*
 * Two packed 16-bit values, sys_tick then mes_tick, four bytes in total.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs {
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SYS_TICKS {
        public ushort sys_tick;
        public ushort mes_tick;
    }
}

/*
 * An updatePeriodOnOff byte followed by a 16-bit updatePeriod, three packed bytes.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs {
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct UPDATE_CCW_s {
        public byte updatePeriodOnOff;
        public ushort updatePeriod;
    }
}

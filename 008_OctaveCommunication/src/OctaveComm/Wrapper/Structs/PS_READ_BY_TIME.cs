/*
 * Pairs an enable byte with a 3-byte RTC_TIME, giving 4 packed bytes per scheduled read.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs {
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PS_READ_BY_TIME {
        public byte readByTimeEnable;
        public RTC_TIME readByTime;
    }
}

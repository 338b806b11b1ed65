/*
 * Hours, minutes and seconds, one byte each, in that order with no padding.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs {
    [StructLayout(LayoutKind.Sequential,Pack = 1)]
    public struct RTC_TIME {
        public byte RTC_Hours;
        public byte RTC_Minutes;
        public byte RTC_Seconds;
    }
}

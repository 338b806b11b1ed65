/*
 * Places the 4-byte RTC_DATE directly before the 3-byte RTC_TIME, 7 packed bytes in all.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs {
    [StructLayout(LayoutKind.Sequential,Pack = 1)]
    public struct RTC_DATE_TIME {
        public RTC_DATE RTC_DATE_Struct;
        public RTC_TIME RTC_TIME_Struct;
    }
}

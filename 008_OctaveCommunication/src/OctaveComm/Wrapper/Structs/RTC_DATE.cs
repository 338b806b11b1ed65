/*
 * Four packed bytes in the order weekday, month, date, year; the year is a single byte.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs {
    [StructLayout(LayoutKind.Sequential,Pack = 1)]
    public struct RTC_DATE {
        public byte RTC_WeekDay;
        public byte RTC_Month;
        public byte RTC_Date;
        public byte RTC_Year;
    }
}

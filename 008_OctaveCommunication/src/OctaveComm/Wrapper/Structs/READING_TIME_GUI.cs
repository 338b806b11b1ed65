/*
 * Packed hour and minute bytes for four reading times; slots 2 to 4 each start with a state byte
 * while slot 1 has none, so the structure is 11 bytes.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs {
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct READING_TIME_GUI {
        public byte rtcHours1;
        public byte rtcMinutes1;
        public byte rtcState2;
        public byte rtcHours2;
        public byte rtcMinutes2;
        public byte rtcState3;
        public byte rtcHours3;
        public byte rtcMinutes3;
        public byte rtcState4;
        public byte rtcHours4;
        public byte rtcMinutes4;
    }
}

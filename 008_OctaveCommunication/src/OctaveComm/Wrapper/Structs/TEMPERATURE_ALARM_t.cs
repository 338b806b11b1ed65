/*
 * A 16-bit counterRead followed by on and off threshold bytes, four packed bytes.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs {
    [StructLayout(LayoutKind.Sequential,Pack = 1)]
    public struct TEMPERATURE_ALARM_t {
        public ushort counterRead;
        public byte eventThresholdOn;
        public byte eventThresholdOff;
    }
}

/*
 * Packed alarm settings: a float threshold, start and stop durations, a filter byte and spare
 * fields, 12 bytes in total.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs {
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PS_ALARM {
        public float actThreshold;
        public ushort startDuration;
        public ushort stopDuration;
        public byte filterDurationTime;
        public byte spare1;
        public ushort spare2;
    }
}

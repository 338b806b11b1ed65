/*
 * Three packed bytes: ActStatus, DetectPeriod and MeasCycle, in that order.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs {
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SLEEP_MODE_CFG {
        public byte ActStatus;
        public byte DetectPeriod;
        public byte MeasCycle;
    }
}

/*
 * A 16-bit mode word followed by four doubles for simulated flow, simulated_NetoValue and positive
 * and negative volumes, 34 packed bytes.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs {
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SIMULATOR_PARAM {
        public ushort mode;
        public double simulated_flow;
        public double simulated_NetoValue;
        public double simulated_PositiveVolume;
        public double simulated_NegativeVolume;
    }
}

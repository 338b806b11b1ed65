/*
 * Packed measurement snapshot: positive and negative volume as doubles, a 16-bit ActiveAlarms word
 * and an EVENT_TIME_STAMP.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs {
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct NFC_MEAS_DATA_N_STATUS {
        public double PositiveVolume;
        public double NegativeVolume;
        public ushort ActiveAlarms;
        public EVENT_TIME_STAMP EventTimeStamp;
    }
}

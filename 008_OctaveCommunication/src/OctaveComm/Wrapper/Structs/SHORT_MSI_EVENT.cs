/*
 * MSI event values: dwMask, dbUncalibVel, fReynoldsNum, dbAccumulation and five 16-bit AGC fields;
 * no StructLayout is applied, so default alignment rules set the field offsets.
 */
namespace Octave.Communication.OctaveComm.Wrapper.Structs {
    public struct SHORT_MSI_EVENT {
        public uint dwMask;
        public double dbUncalibVel;
        public float fReynoldsNum;
        public double dbAccumulation;
        public ushort nAGC1;
        public ushort nAGC2;
        public ushort nAGC3;
        public ushort nAGC4;
        public ushort nAGCSelect;
    }
}

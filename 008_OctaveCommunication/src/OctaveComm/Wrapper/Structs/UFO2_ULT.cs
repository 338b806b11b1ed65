/*
 * Fifteen consecutive 16-bit fields, 30 packed bytes, from control through test_config; as with
 * the other UFO2 structures, declaration order alone decides which word each field maps to.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs {
    [StructLayout(LayoutKind.Sequential,Pack = 1)]
    public struct UFO2_ULT {
        public ushort control;
        public ushort config;
        public ushort start;
        public ushort loopc;
        public ushort Smark;
        public ushort sspace;
        public ushort anasample;
        public ushort pre_meas_delay_cal;
        public ushort pre_meas_delay_0;
        public ushort pre_meas_delay_1;
        public ushort init_pulse_delay;
        public ushort last_pulse_delay;
        public ushort hfosc_sel;
        public ushort ref_config;
        public ushort test_config;
    }
}

/*
 * Sixteen consecutive 16-bit fields, 32 packed bytes, from control through loop_agc; only
 * declaration order decides which word each field maps to, so reordering changes the mapping.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs {
    [StructLayout(LayoutKind.Sequential,Pack = 1)]
    public struct UFO2_AG {
        public ushort control;
        public ushort stage1_static;
        public ushort stage1_auto;
        /// <summary>
        /// The four stag11_auto_results words occupy byte offsets 6 to 13.
        /// </summary>
        public ushort stag11_auto_results0;
        public ushort stag11_auto_results1;
        public ushort stag11_auto_results2;
        public ushort stag11_auto_results3;
        public ushort stage1_config;
        public ushort stage1_bandwidth;
        public ushort stage2;
        public ushort other;
        public ushort power;
        public ushort ptriglev;
        public ushort ofs_trim;
        public ushort ptrig_mem_mask;
        public ushort loop_agc;
    }
}

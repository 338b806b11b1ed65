/*
 * Thirty-nine consecutive 16-bit fields, 78 packed bytes, covering strength, excitation, mseq and
 * strong_pd settings, four-word send and receive groups per direction and for AGC, and polarity
 * controls; each field's position fixes its offset.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs {
    [StructLayout(LayoutKind.Sequential,Pack = 1)]
    public struct UFO2_TX {
        public ushort p_strength;
        public ushort n_strength;
        public ushort exc_length;
        public ushort exc_config;
        public ushort mseq_pol_enable;
        public ushort mseq_pol_select;
        public ushort mseq_exclevel;
        public ushort mseq_outputenable;
        public ushort strong_pd_control;
        public ushort strong_pd_disable_dir0;
        public ushort strong_pd_disable_dir1;
        /// <summary>
        /// dummy0 still occupies bytes 22 to 23; removing it would shift every later field by two
        /// bytes.
        /// </summary>
        public ushort dummy0;
        /// <summary>
        /// Four-word groups follow: dir0 send at byte 24, dir1 send at 32, dir0 receive at 40, dir1
        /// receive at 48.
        /// </summary>
        public ushort sendreg_dir0_0;
        public ushort sendreg_dir0_1;
        public ushort sendreg_dir0_2;
        public ushort sendreg_dir0_3;
        public ushort sendreg_dir1_0;
        public ushort sendreg_dir1_1;
        public ushort sendreg_dir1_2;
        public ushort sendreg_dir1_3;
        public ushort receivereg_dir0_0;
        public ushort receivereg_dir0_1;
        public ushort receivereg_dir0_2;
        public ushort receivereg_dir0_3;
        public ushort receivereg_dir1_0;
        public ushort receivereg_dir1_1;
        public ushort receivereg_dir1_2;
        public ushort receivereg_dir1_3;
        /// <summary>
        /// AGC send words start at byte 56 and AGC receive words at 64, with the polarity words
        /// from 72 to 77.
        /// </summary>
        public ushort sendreg_agc_0;
        public ushort sendreg_agc_1;
        public ushort sendreg_agc_2;
        public ushort sendreg_agc_3;
        public ushort receivereg_agc_0;
        public ushort receivereg_agc_1;
        public ushort receivereg_agc_2;
        public ushort receivereg_agc_3;
        public ushort pol_send;
        public ushort pol_receive;
        public ushort pol_swap_en;
    }
}

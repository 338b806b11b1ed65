/*
 * Packed Sonata host extras: three floats, five single-byte settings including MSI_commID and
 * MSI_version, and a five-byte spare array, 12 + 5 + 5 = 22 bytes.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs.Sonata {
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MAIN_EXTRA_HOST_CONFIGURATION{
        public float self_activation_on_off_vol;
        public float reverse_flow_thresh_hold;
        public float leakage_time_span;
        public byte amr_factor;
        public byte tx_blocking_enabled;
        public byte self_activation_on_off;
        public byte MSI_commID;
        public byte MSI_version;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public byte[] spare;
    };
}

/*
 * Holds a double PulseMaxFlow followed by three reserved uint slots, 20 packed bytes in total.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs {
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PULSE_PAR_ADV {
        public double PulseMaxFlow;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public uint[] Reserve;
    }
}

/*
 * A transmit interval word, an alarms enable word and a units byte, followed by the 22-byte extra
 * block, 27 packed bytes.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs.Sonata {
    [StructLayout(LayoutKind.Sequential,Pack = 1)]
    public struct MAIN_HOST_CONFIGURATION {
        public ushort DataMessageTransmitInterval;
        public ushort AlarmsEnable;
        public byte MesUnits;
        public MAIN_EXTRA_HOST_CONFIGURATION MainExtraHostConfig;
    }
}

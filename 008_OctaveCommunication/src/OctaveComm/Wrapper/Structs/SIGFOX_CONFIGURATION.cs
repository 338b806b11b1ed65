/*
 * Packed Sigfox settings: transmit enable, interval in seconds, self activation switch and float
 * volume, counter, units, a 16-byte pac buffer, module id, output power and out-of-band period.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs {
    [StructLayout(LayoutKind.Sequential,Pack = 1)]
    public struct SIGFOX_CONFIGURATION {
        public byte txTransmitEnabled;
        public uint txIntervalInSeconds;
        public byte selfActivationOnOff;
        public float selfActivationOnOffVol;
        public byte txCounter;
        public byte units;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] pac;

        public uint moduleID;
        public byte outputPower;
        public ushort outOfBandPeriod;
    }
}

/*
 * Packed pressure sensor settings: type, read mode and period, value type, activation quantity,
 * separate low and high PS_ALARM blocks, an enable word and six scheduled read times.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs {
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PRESSURE_SENSOR_CONFIG {
        public byte type;
        public byte readType;
        public ushort readMeasPeriod;
        public byte valueType;
        public uint activationQuantity;
        public PS_ALARM lowAlarmConfig;
        public PS_ALARM highAlarmConfig;
        public short alarmEnable;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public PS_READ_BY_TIME[] pressureSensorReadTime;
    }
}

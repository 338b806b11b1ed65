/*
 * Sequential layouts with one-byte packing for the 3G configuration blocks, so each field follows
 * the previous one with no padding and a struct's size is the plain sum of its fields. Nested
 * structs are embedded inline; for example, A3G_CONFIGURATION is an 18-byte A3G_PARAMETERS
 * followed by a 5-byte A3G_APP_PARAM, 23 bytes in all. Field order fixes every offset, so
 * reordering or retyping a field shifts all later ones.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct A3G_ADV2_CNFG
    {
        public A3G_RTC_PARAM rtcParam;
        public UPDATE_CCW_s ccwParam;
        public ushort logTimeBetweenRead;
        public uint spare1;
        public uint spare2;
        public uint spare3;
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct A3G_ADV_CNFG
    {
        /// <summary>
        /// No padding follows this byte: selfActivationOnOffVol sits at offset 1, and the struct is
        /// 1+4+4+4 = 13 bytes.
        /// </summary>
        public byte selfActivationOnOff;
        public float selfActivationOnOffVol;
        public float spare1;
        public float spare2;
    } ;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct A3G_APP_PARAM
    {
        public ushort uAlarmEnable;
        public byte a3G_Activation;
        public byte a3G_TxCounter;
        public byte a3G_DispUnits;
    } ;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct A3G_CONFIGURATION
    {
        public A3G_PARAMETERS a3GParam;
        public A3G_APP_PARAM appParam;
    } ;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct A3G_DS_PARAMETERS
    {
        public byte centralFrequency;
        public byte outputPower;
        public byte wbBeaconInterval;
        public byte reserved;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct A3G_PARAMETERS
    {
        /// <summary>
        /// txIntervalInSeconds lands at offset 1; the three inline arrays add 3+2+2 bytes, giving
        /// 18 bytes in all.
        /// </summary>
        public byte txBlockingEnabled;
        public ushort txIntervalInSeconds;
        public byte a3GStatus;
        public byte sonataStatus;
        public byte operationMode;
        public ushort autoAlertResetMinutes;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public byte[] factoryId;              
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] usrId;                    
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] softwareVersion;             
        public byte ucSystemType;
        public byte moduleId;
        public byte tf;
    } ;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct A3G_RTC_PARAM
    {
        public byte beaconType;
        public READING_TIME_GUI readingTime;
        public byte switchTransmition;
    }
}

/*
 * Sequential layouts, most with one-byte packing, for ACAM calibration and register blocks and
 * ACCM data. Packed structs take the sum of their field sizes and embed nested structs inline; for
 * example, ACCM_CURRENT_DATA is a 1-byte state followed by a 6-byte ACCM_DATA, 7 bytes in all.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ACAM_ADV_CNG
    {
        public byte TriggerLavel;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] Reserved;
    } ;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ACAM_AMP_CALIB_EVENT
    {
        public byte bIndex;
        /// <summary>
        /// Three 4-byte ACAM_AMP_ITEM entries are embedded inline after bIndex, so the struct is 13
        /// bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public ACAM_AMP_ITEM[] acamAmpItems;
    } ;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ACAM_AMP_ITEM
    {
        public ushort nValueUp;
        public ushort nValueDown;
    } ;

    /// <summary>
    /// Carries no StructLayout attribute, so it takes the C# default of sequential layout with
    /// default packing rather than one-byte packing; it holds two ints followed by the packed
    /// amplitude event.
    /// </summary>
    public struct ACAM_CALIB_EVENT
    {
        public int iError;
        public int bComplete;
        public ACAM_AMP_CALIB_EVENT acamMeas;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ACAM_CALIB_MODE
    {
        public byte mode;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ACAM_REGS
    {
        /// <summary>
        /// The arrays are embedded inline: 15, 6 and 1 uints, 88 bytes; SRR_Reg stays an array even
        /// with one element and is reached as SRR_Reg[0].
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 15)]
        public uint[] CR_Reg;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public uint[] SHR_Reg;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public uint[] SRR_Reg;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ACAM_TEST_REGS
    {
        public uint ADR_Reg;
        public uint REG_Data;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ACCM_CURRENT_DATA
    {
        public ACCM_LAST_STATE_MASH StateMashine;
        public ACCM_DATA Accm_Data;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ACCM_DATA
    {
        public short unAxisX;
        public short unAxisY;
        public short unAxisZ;
    } ;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ACCM_LAST_STATE_MASH
    {
        public byte ucLastStateMash;
    } ;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ACC_PARAM_TO_SAV
    {
        /// <summary> Gets or sets the amount of positive accum volume. </summary>
        public double PosVolume;
        public double NegVolume;
        public double NetVolume;
        public int Counter;
    }
}

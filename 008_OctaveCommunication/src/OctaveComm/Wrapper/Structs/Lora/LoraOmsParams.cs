namespace Octave.Communication.OctaveComm.Wrapper.Structs.Lora
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Explicit offsets pin each field to its byte position in the module's parameter record.
    /// Offsets 26 to 28 carry no field, so LIntervalSeconds starts at 29 and Crc16 ends the record
    /// at byte 36.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct LoraOmsParams
    {
        // A flag that indicates the LoRa is enabled and at what mode while OMS is disabled.
        [FieldOffset(0)]
        public byte Flags;

        // Flag that indicates the OMS is enabled.
        public bool IsOmsEnabled
        {
            // Bits 0 to 3 of Flags are exposed as separate booleans. Each setter changes only its
            // own bit, so setting one flag leaves the other bits of Flags as they were.
            get { return (this.Flags & (1 << 0)) != 0; }
            set { this.Flags = (byte)(value ? this.Flags | (1 << 0) : this.Flags & ~(1 << 0)); }
        }

        // Flag that indicates the LoRa mode is manual while OMS is disabled.
        public bool IsOmsVtrMode
        {
            get { return (this.Flags & (1 << 1)) != 0; }
            set { this.Flags = (byte)(value ? this.Flags | (1 << 1) : this.Flags & ~(1 << 1)); }
        }

        // Flag that indicates the LoRa short check is enabled.
        public bool IsLoraShortCheck
        {
            get { return (this.Flags & (1 << 2)) != 0; }
            set { this.Flags = (byte)(value ? this.Flags | (1 << 2) : this.Flags & ~(1 << 2)); }
        }

        // Flag that indicates the LoRa is disabled while OMS is eanbled.
        public bool IsOmsLoraSwitchDisabled
        {
            get { return (this.Flags & (1 << 3)) != 0; }
            set { this.Flags = (byte)(value ? this.Flags | (1 << 3) : this.Flags & ~(1 << 3)); }
        }

        // Octave Manufacturer ID
        [FieldOffset(1)]
        public byte PcManufr1;

        [FieldOffset(2)]
        public byte PcManufr2;

        // Octave Lot Number
        [FieldOffset(3)]
        public byte PcIdent1;

        [FieldOffset(4)]
        public byte PcIdent2;

        [FieldOffset(5)]
        public byte PcIdent3;

        [FieldOffset(6)]
        public byte PcIdent4;

        [FieldOffset(7)]
        public byte CVersion; // Version of generation/Protocol/Index layout

        [FieldOffset(8)]
        public byte CType; // Module type

        [FieldOffset(9)]
        public byte CTxPower; // Transmit power Index

        /// <summary>
        /// A two-byte field at offset 10, so EEncryption comes next at 12.
        /// </summary>
        [FieldOffset(10)]
        public short SiFreqOffset; // Frequency offset being used (Unused)

        [FieldOffset(12)]
        public byte EEncryption; // Selection flag for the encryption algorithm being used

        // Encryption password
        [FieldOffset(13)]
        public byte PcKey1;

        [FieldOffset(14)]
        public byte PcKey2;

        [FieldOffset(15)]
        public byte PcKey3;

        [FieldOffset(16)]
        public byte PcKey4;

        [FieldOffset(17)]
        public byte PcKey5;

        [FieldOffset(18)]
        public byte PcKey6;

        [FieldOffset(19)]
        public byte PcKey7;

        [FieldOffset(20)]
        public byte PcKey8;

        [FieldOffset(21)]
        public byte PcKey9;

        [FieldOffset(22)]
        public byte PcKey10;

        [FieldOffset(23)]
        public byte PcKey11;

        [FieldOffset(24)]
        public byte PcKey12;

        [FieldOffset(25)]
        public byte PcKey13;

        // LoRa transmit interval parameter. (Unused)
        [FieldOffset(29)]
        public uint LIntervalSeconds;

        [FieldOffset(33)]
        public ushort Mode;

        // CRC used for data verification
        [FieldOffset(35)]
        public ushort Crc16;
    }

    /// <summary>
    /// A packed 8-byte timestamp. The uint at offset 0 holds bit 0 invalid, bits 1-6 minute, 7-11
    /// hour, 12-14 weekday, 15-19 day, 20-23 month, 24-30 year and bit 31 DST.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct LoraTimeStamp
    {
        // Time stamp components and flags.
        [FieldOffset(0)]
        public uint Time;
        private const uint BIT_0 = (1 << 0);
        private const uint MINUTE_MASK = (uint)0x7E;
        private const uint HOUR_MASK = (uint)0xF80;
        private const uint WEEKDAY_MASK = (uint)0x7000;
        private const uint DAY_MASK = (uint)0xF8000;
        private const uint MONTH_MASK = (uint)0xF00000;
        private const uint YEAR_MASK = (uint)0x7F000000;
        private const uint DST_MASK = (uint)0x80000000;

        // Flag that indicates if bit 0 of the time stamp is set.
        public bool Invalid
        {
            get { return ((this.Time & BIT_0) != 0); }
            set { this.Time = (value ? (this.Time | BIT_0) : (this.Time & ~BIT_0)); }
        }

        /// <summary>
        /// Setters do not mask value, so an out-of-range value spills into neighbouring fields.
        /// Minute = 64 would set bit 7, which is the low bit of Hour.
        /// </summary>
        public uint Minute
        {
            get { return (this.Time >> 1) & 0x3F; }
            set { Time = ((Time & ~MINUTE_MASK) | (value << 1)); }
        }

        public uint Hour
        {
            get { return (this.Time >> 7) & 0x1F; }
            set { Time = (Time & ~HOUR_MASK) | (value << 7); }
        }

        public uint WeekDay
        {
            get { return (this.Time >> 12) & 0x07; }
            set { Time = (Time & ~WEEKDAY_MASK) | (value << 12); }
        }

        public uint Day
        {
            get { return (this.Time >> 15) & 0x1F; }
            set { Time = (Time & ~DAY_MASK) | (value << 15); }
        }

        public uint Month
        {
            get { return (this.Time >> 20) & 0x0F; }
            set { Time = (Time & ~MONTH_MASK) | (value << 20); }
        }

        /// <summary>
        /// Seven bits, so Year holds 0 to 127. Example: Time = 0x19000000 reads as Year 25.
        /// </summary>
        public uint Year
        {
            get { return (this.Time >> 24) & 0x7F; }
            set { Time = (Time & ~YEAR_MASK) | (value << 24); }
        }

        //  Flag that indicates the date is within the DST period.
        public bool DST
        {
            get { return ((this.Time & DST_MASK) != 0); }
            set { this.Time = (value ? (this.Time | DST_MASK) : (this.Time & ~DST_MASK)); }
        }

        [FieldOffset(4)]
        public byte Seconds;

        [FieldOffset(5)]
        public byte TimeZone;

        [FieldOffset(6)]
        public sbyte TimeZoneOffset;

        // [7] Time stamp additional flags.
        [FieldOffset(7)]
        public byte TimeStampFlags;
        /// <summary>
        /// RESERVE_MASK is declared here but is not read anywhere in this struct.
        /// </summary>
        private const byte RTC_LOCK_MASK = (byte)0x01;
        private const byte RESERVE_MASK = (byte)0x7F;

        //  Flag that indicates the RTC is locked.
        public bool RtcLock
        {
            get { return ((this.TimeStampFlags & RTC_LOCK_MASK) != 0); }
            set { this.TimeStampFlags = (value ? (byte)(this.TimeStampFlags | RTC_LOCK_MASK) : (byte)(this.TimeStampFlags & ~RTC_LOCK_MASK)); }
        }
    }
}

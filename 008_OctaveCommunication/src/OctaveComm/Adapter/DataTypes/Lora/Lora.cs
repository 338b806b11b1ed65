/*
 * Converts LoRa wrapper structs into DTOs: module info with a hex identifier and an OMS-region
 * flag, OMS parameters as a hex ID, RTC hours, minutes and seconds, and a broken-out timestamp.
 * The static From methods build a new DTO from a struct, and the ToStruct methods build a struct
 * from a DTO. On the DTOs that have IsValid, it defaults to true, and every From method shown sets
 * it to true.
 */
using System;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes.Lora
{

    public class LoraInfoDTO
    {
        /// <summary>
        /// Compared only against the low four bits of the software minor version.
        /// </summary>
        private const int RegsionWithOms = 11;

        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(LoraInfoDTO));

        public LoraInfoDTO(bool isValid = true)
        {
            IsValid = isValid;
        }

        public bool IsValid { get; set; }

        public string Id { get; set; }
        public byte OpMode { get; set; }

        public bool HasOMS { get; set; }
        internal static bool IsRegionWithOms(byte SwVersionMinor)
        {
            Log.Info($"IsRegionWithOms {SwVersionMinor}");
            // Only the low four bits count: 0x1B and 0x0B both give 11 and match, while 0x1C does
            // not.
            return (SwVersionMinor & 0x0F) == RegsionWithOms;
        }

        internal static LoraInfoDTO From(Wrapper.Structs.Lora.TunnelInfoDump pDataStructure)
        {
            // The ID bytes are cloned before reversing, so the struct's own array keeps its order.
            // Reversing puts the last byte first, so bytes 01 02 0A become "0A0201" once the
            // dashes that BitConverter adds are removed.
            var loraIDByteArr = (byte[])pDataStructure.LoRaID.Clone();
            Array.Reverse(loraIDByteArr);
            return new LoraInfoDTO(true)
            {
                OpMode = pDataStructure.OpMode,
                HasOMS = IsRegionWithOms(pDataStructure.SwVersionMinor),
                Id = BitConverter.ToString(loraIDByteArr).Replace("-", ""),
                IsValid = true
            };
        }
    }

    public class LoraOMSParamsDTO
    {
        public string OMSID { get; set; }

        public LoraOMSParamsDTO(bool isValid = true)
        {
            IsValid = isValid;
        }

        public bool IsValid { get; set; }

        /// <summary>
        /// Each of the four ident bytes becomes two uppercase hex digits, joined in order, so 0x12,
        /// 0x0A, 0xFF, 0x00 give "120AFF00".
        /// </summary>
        public static LoraOMSParamsDTO From(Wrapper.Structs.Lora.LoraOmsParams pDataStructure)
        {
            return new LoraOMSParamsDTO(true)
            {
                OMSID = "" + pDataStructure.PcIdent1.ToString("X2") + pDataStructure.PcIdent2.ToString("X2") + pDataStructure.PcIdent3.ToString("X2") + pDataStructure.PcIdent4.ToString("X2")
            };
        }

        internal Wrapper.Structs.Lora.LoraOmsParams ToStruct()
        {
            return new Wrapper.Structs.Lora.LoraOmsParams
            {

            };
        }

    }
    public class LoraRTCTimeDTO
    {
        public byte RTC_Hours { get; set; }
        public byte RTC_Minutes { get; set; }
        public byte RTC_Seconds { get; set; }

        internal static RTCTimeDTO From(Wrapper.Structs.RTC_TIME pDataStructure)
        {
            return new RTCTimeDTO
            {
                RTC_Hours = pDataStructure.RTC_Hours,
                RTC_Minutes = pDataStructure.RTC_Minutes,
                RTC_Seconds = pDataStructure.RTC_Seconds
            };
        }

        /// <summary>
        /// Copies the three time fields back one for one, so From followed by ToStruct keeps hours,
        /// minutes and seconds unchanged.
        /// </summary>
        internal Wrapper.Structs.RTC_TIME ToStruct()
        {
            return new Wrapper.Structs.RTC_TIME()
            {
                RTC_Hours = RTC_Hours,
                RTC_Minutes = RTC_Minutes,
                RTC_Seconds = RTC_Seconds
            };
        }
    }

    public class LoraTimeStampDTO
    {
        public LoraTimeStampDTO(bool isValid = true)
        {
            IsValid = isValid;
        }

        public bool IsValid { get; set; }

        public bool Invalid;
        public uint Minute;
        public uint Hour;
        public uint WeekDay;
        public uint Day;
        public uint Month;
        public uint Year;
        public bool DST;
        public byte Seconds;
        public byte TimeZone;
        public sbyte TimeZoneOffset;
        public byte TimeStampFlags;

        public bool RtcLock;

        public  RTCDateDTO RTCDateDTO { get; set; }
        public LoraRTCTimeDTO RTCTimeDTO { get; set; }

        /// <summary>
        /// Copies the date, time, zone and lock fields from the struct one for one, with no range
        /// checks.
        /// </summary>
        internal static LoraTimeStampDTO From(Wrapper.Structs.Lora.LoraTimeStamp pDataStructure)
        {
            return new LoraTimeStampDTO(true)
            {
                Invalid = pDataStructure.Invalid,
                Minute = pDataStructure.Minute,
                Hour = pDataStructure.Hour,
                WeekDay = pDataStructure.WeekDay,
                Day = pDataStructure.Day,
                Month = pDataStructure.Month,
                Year = pDataStructure.Year,
                DST = pDataStructure.DST,
                Seconds = pDataStructure.Seconds,
                TimeZone = pDataStructure.TimeZone,
                TimeZoneOffset = pDataStructure.TimeZoneOffset,
                RtcLock = pDataStructure.RtcLock
            };
        }

    }
}

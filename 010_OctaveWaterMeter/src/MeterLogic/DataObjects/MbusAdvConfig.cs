/*
 * Holds the M-Bus advanced settings, a telegram selection and a device id, and converts them
 * between the transport DTO, an INI section and a display form. The DTO and the INI file both
 * carry the device id as a packed 32-bit value, while the DeviceId property keeps it as a digit
 * string, so every conversion goes through the two private helpers at the bottom. Both the DTO
 * constructor and From route through Update. FromSectionData changes a field only when its key is
 * present and parses, so absent or bad keys keep the current values.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using IniParser.Model;
using System;
using Octave.WaterMeter.MeterLogic;
using Octave.WaterMeter.MeterLogic.Converters;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public class MbusAdvConfig : IConfigurationSupport
    {
        //*************************************************************************************
        //Fields
        //*************************************************************************************
        public const string ConfigName = "Comm_Mbus_Adv";
        public const string TelegramFieldName = "DataTelegram";
        public const string DeviceIdFieldName = "DeviceID";

        //*************************************************************************************
        //Static Methods
        //*************************************************************************************
        public static MbusAdvConfig From(MbusAdvancedCnfgDTO pMbusAdvancedCnfgDTO)
        {
            return new MbusAdvConfig(pMbusAdvancedCnfgDTO);
        }

        //*************************************************************************************
        //Methods
        //*************************************************************************************
        public MbusAdvConfig(MbusAdvancedCnfgDTO pMbusAdvancedCnfgDTO)
        {
            Update(pMbusAdvancedCnfgDTO);
        }

        public MbusAdvConfig(MbusAdvConfig pMbusAdvancedCnfg)
        {
            Telegram = pMbusAdvancedCnfg.Telegram;
            DeviceId = pMbusAdvancedCnfg.DeviceId;
        }
     
        public MbusTelegram Telegram { get; set; }

        public string DeviceId { get; set; }

        public SectionData ToSectionData()
        {
            var section = new SectionData(MbusAdvConfig.ConfigName);

            // Convert.ChangeType with the enum's own type code yields the underlying integral
            // value, so the INI key stores a number such as 3 rather than the member name.
            object enumValToInt = Convert.ChangeType(Telegram, Telegram.GetTypeCode());
            if (enumValToInt != null)
            {
                section.Keys.AddKey(MbusAdvConfig.TelegramFieldName, enumValToInt.ToString());
            }

            // The INI file gets the packed value in invariant decimal, not the display string, so
            // a DeviceId of "12345678" is written as the decimal form of its packed uint.
            uint value = MbusDevideIdToValue(DeviceId);

            section.Keys.AddKey(MbusAdvConfig.DeviceIdFieldName, value.ToString(System.Globalization.CultureInfo.InvariantCulture));

            return section;
        }

        public void FromSectionData(SectionData pSectionData)
        {
            int telegraphVal;
            // A telegram is accepted only if the key exists, parses as an int and equals a
            // declared MbusTelegram member; any other value leaves Telegram unchanged.
            if (pSectionData.Keys[MbusAdvConfig.TelegramFieldName] != null 
                && Int32.TryParse(pSectionData.Keys[MbusAdvConfig.TelegramFieldName], out telegraphVal)
                && Enum.IsDefined(typeof(MbusTelegram), telegraphVal))
            {
                Telegram = (MbusTelegram)telegraphVal;
            }

            uint idVal;
            // The stored id is read as a decimal uint and turned back into the digit string by the
            // same helper that Update uses.
            if (pSectionData.Keys[MbusAdvConfig.DeviceIdFieldName] != null
                && UInt32.TryParse(pSectionData.Keys[MbusAdvConfig.DeviceIdFieldName], out idVal))
            {
                DeviceId = MbusDevideIdToDisplay(idVal);
            }
        }

        public MbusAdvancedCnfgDTO ToDTO()
        {
            MbusAdvancedCnfgDTO dto = new MbusAdvancedCnfgDTO();

            dto.MbusTelegramDTO = new MbusTelegramDTO();

            // DeviceId must be non-null here, because the packing helper calls PadLeft on it.
            dto.DeviceId = MbusDevideIdToValue(DeviceId);
            dto.MbusTelegramDTO.Mask = (uint)Telegram;

            return dto;
        }

        public void Update(MbusAdvancedCnfgDTO pMbusAdvancedCnfgDTO)
        {
            // The mask is cast straight to the enum with no range check, and MbusTelegramDTO must
            // be non-null.
            Telegram = (MbusTelegram)pMbusAdvancedCnfgDTO.MbusTelegramDTO.Mask;
            DeviceId = MbusDevideIdToDisplay(pMbusAdvancedCnfgDTO.DeviceId);
        }

        /// <summary>
        /// Left-pads to eight characters, splits the result into four two-character pairs, parses
        /// each pair as a decimal byte and passes it through BCDConverter.ToBCD; "1234" becomes
        /// "00001234", giving the pairs "00", "00", "12", "34". Only the first eight characters are
        /// used, and a pair that fails to parse contributes 0.
        /// </summary>
        private static UInt32 MbusDevideIdToValue(string value)
        {
            string newValue = value.PadLeft(8, '0');
            UInt32 nVal = 0;

            for (int i = 0; i < 4; i++)
            {
                string s = newValue.Substring(i * 2, 2);

                byte b = 0;
                if (byte.TryParse(s, out b))
                {
                    b = BCDConverter.ToBCD(b);

                }

                // The first pair lands in bits 31–24 and the last in bits 7–0, since i = 0 shifts
                // by 24 and i = 3 shifts by 0.
                nVal |= ((UInt32)b) << (3 - i) * 8;
            }
            return nVal;
        }

        /// <summary>
        /// Reverses the packing: the top byte is taken first, each byte is decoded with
        /// BCDConverter.FromBCD and formatted with at least two zero-padded digits, so an input of
        /// 0 gives "00000000".
        /// </summary>
        private static string MbusDevideIdToDisplay(UInt32 nVal)
        {
            Byte b = (Byte)((nVal >> 0) & 0xFF);
            Byte a = (Byte)((nVal >> 8) & 0xFF);
            Byte b2 = (Byte)((nVal >> 16) & 0xFF);
            Byte a2 = (Byte)((nVal >> 24) & 0xFF);

            string val = BCDConverter.FromBCD(a2).ToString("D2") + BCDConverter.FromBCD(b2).ToString("D2") +
                        BCDConverter.FromBCD(a).ToString("D2") + BCDConverter.FromBCD(b).ToString("D2");

            return  val;
        }

        /// <summary>
        /// Compares the telegram and the device id string by ordinal value; both arguments must be
        /// non-null.
        /// </summary>
        public static bool Equals(MbusAdvConfig obj1, MbusAdvConfig obj2)
        {
            return ((obj1.Telegram == obj2.Telegram)
                     && (obj1.DeviceId == obj2.DeviceId));
        }

        public static bool NotEquals(MbusAdvConfig obj1, MbusAdvConfig obj2)
        {
            return !Equals(obj1, obj2);
        }
    }
}

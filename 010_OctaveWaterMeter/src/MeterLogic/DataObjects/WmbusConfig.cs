/*
 * Holds the Wmbus communication settings as string and enum properties and moves them between two
 * other forms: an INI section through ToSectionData and FromSectionData, and the WmbusCfgDTO
 * through ToDTO and Update, which From and the DTO constructor also use. Device ID, encryption key
 * and supplier info are strings here, and private helpers convert them to the fixed-length byte
 * arrays the DTO carries. In the INI section enums are written as their integer values and the
 * device ID as one decimal number built from its four bytes. FromSectionData overwrites only
 * properties whose keys parse, so it merges onto the current state.
 */
using System;
using System.Text;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Infra.Extensions;
using System.Globalization;
using IniParser.Model;
using Octave.WaterMeter.MeterLogic.Converters;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public class WmbusConfig : IConfigurationSupport
    {
        

        public static WmbusConfig From(WmbusCfgDTO pWmbusCfgDTO)
        {
            return new WmbusConfig(pWmbusCfgDTO);
        }

        public WmbusConfig(WmbusCfgDTO pWmbusCfgDTO)
        {
            Update(pWmbusCfgDTO);
        }

        /// <summary>
        /// Copies all fifteen properties. A new property must be added here, in Equals, in both DTO
        /// methods and in both section methods, or it is silently lost in that path.
        /// </summary>
        public WmbusConfig(WmbusConfig pWmbusCfg)
        {
            Mode = pWmbusCfg.Mode;
            DataTelegram = pWmbusCfg.DataTelegram;
            DeviceId = pWmbusCfg.DeviceId;
            EncryptionKey = pWmbusCfg.EncryptionKey;
            SupplierInfo = pWmbusCfg.SupplierInfo;
            HeaderData = pWmbusCfg.HeaderData;
            TxPower = pWmbusCfg.TxPower;
            AlarmEnable = pWmbusCfg.AlarmEnable;
            Units = pWmbusCfg.Units;
            FlowResolution = pWmbusCfg.FlowResolution;
            VolumeResolution = pWmbusCfg.VolumeResolution;
            TxMode = pWmbusCfg.TxMode;
            TxInterval = pWmbusCfg.TxInterval;
            SelfActiveMode = pWmbusCfg.SelfActiveMode;
            SelfActivationVolume = pWmbusCfg.SelfActivationVolume;
        }

        public WmbusMode Mode { get; set; }
        public WmbusDataTelegram DataTelegram { get; set; }
        public string DeviceId { get; set; }
        public string EncryptionKey { get; set; }
        public string SupplierInfo { get; set; }
        public WmbusHeaderData HeaderData { get; set; }
        public Byte TxPower { get; set; }
        public AlarmDef AlarmEnable { get; set; }
        public DisplayUnit Units { get; set; }
        public WmbusResolution FlowResolution { get; set; }
        public WmbusResolution VolumeResolution { get; set; }
        public WmbusTxEnableMode TxMode { get; set; }
        public UInt32 TxInterval { get; set; }
        public WmbusSelfActiveMode SelfActiveMode { get; set; }
        public Single SelfActivationVolume { get; set; }
        
        /// <summary>
        /// Builds a section named ConfigName with one key per setting. Each enum is turned into its
        /// underlying integer by Convert.ChangeType with the enum's own type code, so Mode is
        /// written as a number rather than its member name, matching the int.TryParse in
        /// FromSectionData. Units has no key of its own; it is split into the FlowUnit and
        /// VolumeUnit keys below.
        /// </summary>
        public SectionData ToSectionData()
        {
            SectionData sectionData = new SectionData(ConfigName);
            object Value = Convert.ChangeType(Mode, Mode.GetTypeCode());
            if (Value != null)
            {
                sectionData.Keys.AddKey(ModeFieldName, Value.ToString());
            }
            // The display string becomes four bytes through WmbusDevideIdToValue, and those bytes
            // are read as one UInt32 in the machine's byte order, so the key holds a decimal
            // number, not the displayed digits. A null DeviceId, or one longer than eight
            // characters (the helper then returns null), makes this line throw.
            UInt32 lID = BitConverter.ToUInt32(WmbusDevideIdToValue(DeviceId),0);
            sectionData.Keys.AddKey(DeviceIDFieldName, lID.ToString(CultureInfo.InvariantCulture));
            // Both strings are written exactly as the properties hold them, with no conversion.
            sectionData.Keys.AddKey(EncryptionKeyFieldName, EncryptionKey);
            sectionData.Keys.AddKey(SupplierInfoFieldName, SupplierInfo);
            Value = Convert.ChangeType(HeaderData, HeaderData.GetTypeCode());
            if (Value != null)
            {
                sectionData.Keys.AddKey(HeaderDataFieldName, Value.ToString());
            }
            sectionData.Keys.AddKey(TxPowerFieldName, TxPower.ToString(CultureInfo.InvariantCulture));
            Value = Convert.ChangeType(DataTelegram, DataTelegram.GetTypeCode());
            if (Value != null)
            {
                sectionData.Keys.AddKey(DataTelegramFieldName, Value.ToString());
            }
            FlowUnit lFlowUnit = UnitsConverter.FlowRateUnitsFromDisplayUnits(Units);
            Value = Convert.ChangeType(lFlowUnit, lFlowUnit.GetTypeCode());
            if (Value != null)
            {
                sectionData.Keys.AddKey(FlowUnitFieldName, Value.ToString());
            }
            ModulVolumeUnit lVolUnit = UnitsConverter.VolumeUnitsFromDisplayUnits(Units);
            Value = Convert.ChangeType(lVolUnit, lVolUnit.GetTypeCode());
            if (Value != null)
            {
                sectionData.Keys.AddKey(VolumeUnitFieldName, Value.ToString());
            }
            Value = Convert.ChangeType(FlowResolution, FlowResolution.GetTypeCode());
            if (Value != null)
            {
                sectionData.Keys.AddKey(FlowResolutionFieldName, Value.ToString());
            }
            Value = Convert.ChangeType(VolumeResolution, VolumeResolution.GetTypeCode());
            if (Value != null)
            {
                sectionData.Keys.AddKey(VolumeResolutionFieldName, Value.ToString());
            }
            Value = Convert.ChangeType(AlarmEnable, AlarmEnable.GetTypeCode());
            if (Value != null)
            {
                sectionData.Keys.AddKey(EnableMaskFieldName, Value.ToString());
            }
            Value = Convert.ChangeType(TxMode, TxMode.GetTypeCode());
            if (Value != null)
            {
                sectionData.Keys.AddKey(TxEnableFieldName, Value.ToString());
            }
            sectionData.Keys.AddKey(TxIntervalFieldName, TxInterval.ToString(CultureInfo.InvariantCulture));
            Value = Convert.ChangeType(SelfActiveMode, SelfActiveMode.GetTypeCode());
            if (Value != null)
            {
                sectionData.Keys.AddKey(SelfActiveEnableFieldName, Value.ToString());
            }
            // Written with the invariant culture so the decimal separator is always '.', matching
            // the invariant parse in FromSectionData; for example 2.5 is stored as "2.5" whatever
            // the current locale.
            sectionData.Keys.AddKey(SelfActiveVolumeFieldName, SelfActivationVolume.ToString(CultureInfo.InvariantCulture));
            return sectionData;
        }

        /// <summary>
        /// Reads each key on its own. A key that is missing, fails to parse, or names no defined
        /// enum member leaves its property unchanged, so the result is the current state overlaid
        /// with whatever the section holds. Nothing is reset and no error is raised.
        /// </summary>
        public void FromSectionData(SectionData pSectionData)
        {
            // Shared out target for every enum key; each TryParse writes it before it is read.
            int Val;
            if ((pSectionData.Keys[ModeFieldName] != null) &&
                int.TryParse(pSectionData.Keys[ModeFieldName], out Val) &&
                Enum.IsDefined(typeof(WmbusMode), Val))
            {
                Mode = (WmbusMode)Val;
            }
            UInt32 lID;
            // The number is split back into bytes in the same machine byte order that BitConverter
            // used when writing, so a section written by ToSectionData restores the same display
            // string.
            if ((pSectionData.Keys[DeviceIDFieldName] != null) &&
                UInt32.TryParse(pSectionData.Keys[DeviceIDFieldName], out lID))
            {
                byte[] bytes = BitConverter.GetBytes(lID);
                DeviceId = WbusDevideIdToDisplay(bytes);
            }
            if (pSectionData.Keys[EncryptionKeyFieldName] != null)
            {
                EncryptionKey = pSectionData.Keys[EncryptionKeyFieldName];
            }
            if (pSectionData.Keys[SupplierInfoFieldName] != null)
            {
                SupplierInfo = pSectionData.Keys[SupplierInfoFieldName];
            }
            if ((pSectionData.Keys[HeaderDataFieldName] != null) &&
                int.TryParse(pSectionData.Keys[HeaderDataFieldName], out Val) &&
                Enum.IsDefined(typeof(WmbusHeaderData), Val))
            {
                HeaderData = (WmbusHeaderData)Val;
            }
            Byte lTxPower;
            if ((pSectionData.Keys[TxPowerFieldName] != null) &&
                Byte.TryParse(pSectionData.Keys[TxPowerFieldName], out lTxPower))
            {
                TxPower = lTxPower;
            }
            if ((pSectionData.Keys[DataTelegramFieldName] != null) &&
                int.TryParse(pSectionData.Keys[DataTelegramFieldName], out Val) &&
                Enum.IsDefined(typeof(WmbusDataTelegram), Val))
            {
                DataTelegram = (WmbusDataTelegram)Val;
            }
            int lFlowVal, lVolVal;
            // Units is replaced only when both unit keys are present and valid, because one
            // DisplayUnit is rebuilt from the pair; a single valid key is ignored.
            if ((pSectionData.Keys[FlowUnitFieldName] != null) &&
                (pSectionData.Keys[VolumeUnitFieldName] != null) &&
                int.TryParse(pSectionData.Keys[FlowUnitFieldName], out lFlowVal) &&
                Enum.IsDefined(typeof(FlowUnit), lFlowVal) &&
                int.TryParse(pSectionData.Keys[VolumeUnitFieldName], out lVolVal) &&
                Enum.IsDefined(typeof(ModulVolumeUnit), lVolVal))
            {
                Units = UnitsConverter.ToDisplayUnit((FlowUnit)lFlowVal, (ModulVolumeUnit)lVolVal);
            }
            if ((pSectionData.Keys[FlowResolutionFieldName] != null) &&
                int.TryParse(pSectionData.Keys[FlowResolutionFieldName], out Val) &&
                Enum.IsDefined(typeof(WmbusResolution), Val))
            {
                FlowResolution = (WmbusResolution)Val;
            }
            if ((pSectionData.Keys[VolumeResolutionFieldName] != null) &&
                int.TryParse(pSectionData.Keys[VolumeResolutionFieldName], out Val) &&
                Enum.IsDefined(typeof(WmbusResolution), Val))
            {
                VolumeResolution = (WmbusResolution)Val;
            }
            // The mask is accepted when every set bit belongs to a named member of AlarmDef, so
            // combined masks are restored.
            if ((pSectionData.Keys[EnableMaskFieldName] != null) &&
                int.TryParse(pSectionData.Keys[EnableMaskFieldName], out Val) &&
                FlagsExtensions.IsDefinedFlags<AlarmDef>(Val))
            {
                AlarmEnable = (AlarmDef)Val;
            }
            if ((pSectionData.Keys[TxEnableFieldName] != null) &&
                int.TryParse(pSectionData.Keys[TxEnableFieldName], out Val) &&
                Enum.IsDefined(typeof(WmbusTxEnableMode), Val))
            {
                TxMode = (WmbusTxEnableMode)Val;
            }
            UInt32 lTxInter;
            if ((pSectionData.Keys[TxIntervalFieldName] != null) &&
                UInt32.TryParse(pSectionData.Keys[TxIntervalFieldName], out lTxInter))
            {
                TxInterval = lTxInter;
            }
            if ((pSectionData.Keys[SelfActiveEnableFieldName] != null) &&
                int.TryParse(pSectionData.Keys[SelfActiveEnableFieldName], out Val) &&
                Enum.IsDefined(typeof(WmbusSelfActiveMode), Val))
            {
                SelfActiveMode = (WmbusSelfActiveMode)Val;
            }
            Single lSelfVal;
            // The invariant culture with AllowThousands treats a comma as a group separator, so
            // "1,5" is read as 15, not 1.5.
            if ((pSectionData.Keys[SelfActiveVolumeFieldName] != null) &&
                Single.TryParse(pSectionData.Keys[SelfActiveVolumeFieldName], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out lSelfVal))
            {
                SelfActivationVolume = lSelfVal;
            }

        }

        /// <summary>
        /// Narrows the enums with casts to the DTO's byte fields, and DataTelegram to UInt32, and
        /// turns the string properties into fixed-length arrays through the private helpers.
        /// DeviceID and AesWmbus come out null when their strings have the wrong length, while
        /// SupplierInform always has WMBUS_SUPPLY_INFO bytes. A null string property throws.
        /// </summary>
        public WmbusCfgDTO ToDTO()
        {
            WmbusCfgDTO rtWmbusCfgDTO = new WmbusCfgDTO();
            rtWmbusCfgDTO.Mode = (byte)Mode;
            rtWmbusCfgDTO.DataTelegram = (UInt32)DataTelegram;
            rtWmbusCfgDTO.DeviceID = WmbusDevideIdToValue(DeviceId);
            rtWmbusCfgDTO.AesWmbus = EncryptionKeyToValue(EncryptionKey);
            rtWmbusCfgDTO.SupplierInform = SupplierInfoToValue(SupplierInfo);
            rtWmbusCfgDTO.HeaderData= (byte)HeaderData;
            rtWmbusCfgDTO.TxPower = TxPower;
            rtWmbusCfgDTO.AlarmEnable = AlarmEnable;
            // The single DisplayUnit is split into the separate flow and volume unit codes the DTO
            // carries; Update joins them again with ToDisplayUnit.
            rtWmbusCfgDTO.FlowUnit = (byte)UnitsConverter.FlowRateUnitsFromDisplayUnits(Units);
            rtWmbusCfgDTO.VolumeUnit = (byte)UnitsConverter.VolumeUnitsFromDisplayUnits(Units);
            rtWmbusCfgDTO.FlowResolutionIndex = (byte)FlowResolution;
            rtWmbusCfgDTO.VolumeResolutionIndex = (byte)VolumeResolution;
            rtWmbusCfgDTO.TxTransmitEnabled = (byte)TxMode;
            rtWmbusCfgDTO.TxIntervalInSeconds = TxInterval;
            rtWmbusCfgDTO.SelfActivationOnOff = (byte)SelfActiveMode;
            rtWmbusCfgDTO.SelfActivationOnOffVol = SelfActivationVolume;
            return rtWmbusCfgDTO;
        }
        

        /// <summary>
        /// Overwrites every property from the DTO with plain casts. Unlike FromSectionData there is
        /// no Enum.IsDefined check, so a device value outside an enum is kept as that raw number.
        /// </summary>
        public void Update(WmbusCfgDTO pWmbusCfgDTO)
        {
            Mode = (WmbusMode)pWmbusCfgDTO.Mode;
            DataTelegram = (WmbusDataTelegram)pWmbusCfgDTO.DataTelegram;
            // A DeviceID array that is null or not four bytes long gives an empty DeviceId;
            // AesWmbus and EncryptionKey behave the same way.
            DeviceId = WbusDevideIdToDisplay(pWmbusCfgDTO.DeviceID);
            EncryptionKey = EncryptionKeyToDisplay(pWmbusCfgDTO.AesWmbus);
            // SupplierInform must be non-null, because SupplierInfoToDisplay reads its length
            // without a check.
            SupplierInfo = SupplierInfoToDisplay(pWmbusCfgDTO.SupplierInform);
            HeaderData = (WmbusHeaderData)pWmbusCfgDTO.HeaderData;
            TxPower = pWmbusCfgDTO.TxPower;
            AlarmEnable = (AlarmDef)pWmbusCfgDTO.AlarmEnable;
            Units = UnitsConverter.ToDisplayUnit((FlowUnit)pWmbusCfgDTO.FlowUnit,(ModulVolumeUnit) pWmbusCfgDTO.VolumeUnit);
            FlowResolution = (WmbusResolution)pWmbusCfgDTO.FlowResolutionIndex;
            VolumeResolution = (WmbusResolution)pWmbusCfgDTO.VolumeResolutionIndex;
            TxMode = (WmbusTxEnableMode)pWmbusCfgDTO.TxTransmitEnabled;
            TxInterval = pWmbusCfgDTO.TxIntervalInSeconds;
            SelfActiveMode = (WmbusSelfActiveMode)pWmbusCfgDTO.SelfActivationOnOff;
            SelfActivationVolume = pWmbusCfgDTO.SelfActivationOnOffVol;
        }
            
        private static byte[] DevideIdToValue(string sVal)
        {
            string sDevId = sVal.PadLeft(8, '0');
            if (sDevId.Length != 8)
            {
                return null;
            }
            byte[] arrResult = new byte[WMBUS_DEV_ID_LENGTH];
            for (int i = 0; i < WMBUS_DEV_ID_LENGTH; i++)
            {
                string strVal = sDevId.Substring(i * 2, 2);
                arrResult[(WMBUS_DEV_ID_LENGTH - 1) - i] = Byte.Parse(strVal, NumberStyles.HexNumber);
            }
            return arrResult;
        }

        /// <summary>
        /// Pads the string with leading zeros to eight characters, so "1234" becomes "00001234"; a
        /// longer string returns null. Each two-character pair is parsed as a decimal byte and
        /// passed through BCDConverter.ToBCD, and the pairs are stored last-first: for "12345678"
        /// the pair "12" goes to index 3 and "78" to index 0. A pair that fails Byte.TryParse, such
        /// as "AB", leaves its byte at zero instead of failing.
        /// </summary>
        private static byte[] WmbusDevideIdToValue(string value)
        {
            string sDevId = value.PadLeft(8, '0');
            if (sDevId.Length != 8)
            {
                return null;
            }
            byte[] arrResult = new byte[WMBUS_DEV_ID_LENGTH];
            for (int i = 0; i < WMBUS_DEV_ID_LENGTH; i++)
            {
                string strVal = sDevId.Substring(i * 2, 2);
                byte lBCD = 0;
                if (Byte.TryParse(strVal, out lBCD))
                {
                    arrResult[(WMBUS_DEV_ID_LENGTH - 1) - i] = BCDConverter.ToBCD(lBCD);
                }
            }
            return arrResult;
        }



        private static string DevideIdToDisplay(byte[] id)
        {
            string strResult = "";
            if ((id != null) && (id.Length == WMBUS_DEV_ID_LENGTH))
            {
                UInt32 lDevID = id[0];
                lDevID |= ((uint)id[1]) << 8;
                lDevID |= ((uint)id[2]) << 16;
                lDevID |= ((uint)id[3]) << 24;
                strResult = lDevID.ToString("X8");
            }
            return strResult;
        }

        /// <summary>
        /// Reverses WmbusDevideIdToValue by printing index 3 first. Each byte is passed through
        /// BCDConverter.FromBCD and formatted with at least two digits, so the digit pairs come out
        /// in their original left-to-right order. A null array or one of the wrong length gives an
        /// empty string.
        /// </summary>
        private static string WbusDevideIdToDisplay(byte[] id)
        {
            string strResult = "";
            if ((id != null) && (id.Length == WMBUS_DEV_ID_LENGTH))
            {
                strResult =BCDConverter.FromBCD( id[3]).ToString("D2")+BCDConverter.FromBCD( id[2]).ToString("D2")+BCDConverter.FromBCD( id[1]).ToString("D2")+BCDConverter.FromBCD( id[0]).ToString("D2");
            }
            return strResult;
        }


        /// <summary>
        /// Requires exactly 32 hex characters, two per key byte, and returns null otherwise; unlike
        /// the device ID there is no padding. The first pair of the string lands in the last array
        /// slot, and Byte.Parse throws FormatException on a pair that is not hex.
        /// </summary>
        private static byte[] EncryptionKeyToValue(string sValue)
        {
            if (sValue.Length != WMBUS_AES_LENGTH*2)
            {
                return null;
            }
            byte[] arrResult = new byte[WMBUS_AES_LENGTH];
            for (int i = 0; i < WMBUS_AES_LENGTH; i++)
            {
                string strVal = sValue.Substring(i * 2, 2);
                arrResult[(WMBUS_AES_LENGTH - 1) - i] = Byte.Parse(strVal, NumberStyles.HexNumber);
            }
            return arrResult;
        }
        /// <summary>
        /// Walks the array from the last index down, so the string reads in the same order
        /// EncryptionKeyToValue parsed it and the two make a round trip. Digits come out in upper
        /// case, and a null array or one of the wrong length gives an empty string.
        /// </summary>
        private static string EncryptionKeyToDisplay(byte[] ver)
        {
            string strResult = "";
            if ((ver != null) && (ver.Length == WMBUS_AES_LENGTH))
            {
                for (int i = WMBUS_AES_LENGTH-1; i >= 0; i--)
                {
                    strResult += ver[i].ToString("X2");
                }
            }
            return strResult;
        }

        /// <summary>
        /// Always returns WMBUS_SUPPLY_INFO bytes. The ASCII encoding of the text is copied in, cut
        /// off after 16 bytes and zero-padded when shorter; under Encoding.ASCII's default
        /// replacement, characters outside ASCII become '?'. A null string throws.
        /// </summary>
        private static byte[] SupplierInfoToValue(string sVal)
        {
            byte[] arrResult = new byte[WMBUS_SUPPLY_INFO];
            byte[] arrVal = Encoding.ASCII.GetBytes(sVal);
            for (int i = 0; i < WMBUS_SUPPLY_INFO; i++)
            {
                arrResult[i] = i < arrVal.Length ? arrVal[i] : (Byte)0;
            }
            return arrResult;
        }
        /// <summary>
        /// Decodes as UTF-8 and cuts at the first NUL, which drops the zero padding added by
        /// SupplierInfoToValue. A buffer that starts with NUL gives an empty string, and one with
        /// no NUL is kept whole.
        /// </summary>
        private static string SupplierInfoToDisplay(byte[] bVal)
        {
            string sResult = Encoding.UTF8.GetString(bVal, 0, bVal.Length);
            int lZeroIndex = sResult.IndexOf('\0');
            if (lZeroIndex>0)
            {
                sResult = sResult.Substring(0, lZeroIndex);
            }
            else if (lZeroIndex==0)
            {
                sResult = "";
            }
            return sResult;
        }
        /// <summary>
        /// Compares all fifteen properties, the strings by value and SelfActivationVolume by exact
        /// float equality. Both arguments must be non-null.
        /// </summary>
        public static bool Equals(WmbusConfig obj1, WmbusConfig obj2)
        {
            return (obj1.DataTelegram == obj2.DataTelegram) &&
                (obj1.DeviceId == obj2.DeviceId) &&
                (obj1.Mode == obj2.Mode) &&
                (obj1.EncryptionKey == obj2.EncryptionKey) &&
                (obj1.SupplierInfo == obj2.SupplierInfo) &&
                (obj1.HeaderData == obj2.HeaderData) &&
                (obj1.TxPower == obj2.TxPower) &&
                (obj1.AlarmEnable == obj2.AlarmEnable) &&
                (obj1.Units == obj2.Units) &&
                (obj1.FlowResolution == obj2.FlowResolution) &&
                (obj1.VolumeResolution == obj2.VolumeResolution) &&
                (obj1.TxMode == obj2.TxMode) &&
                (obj1.TxInterval == obj2.TxInterval) &&
                (obj1.SelfActiveMode == obj2.SelfActiveMode) &&
                (obj1.SelfActivationVolume == obj2.SelfActivationVolume);
        }
        /// <summary>
        /// Calls the typed Equals above, which overload resolution prefers over object.Equals for
        /// two WmbusConfig arguments.
        /// </summary>
        public static bool NotEquals(WmbusConfig obj1, WmbusConfig obj2)
        {
            return !(Equals(obj1, obj2));
        }

        /// <summary>
        /// Section and key names in the INI file; renaming one makes FromSectionData miss that
        /// value in sections written under the old name.
        /// </summary>
        public const string ConfigName = "Comm_WMbus_Cfg";
        public const string ModeFieldName = "Mode";
        public const string DeviceIDFieldName = "DeviceID";
        public const string EncryptionKeyFieldName = "EncryptionKey";
        public const string SupplierInfoFieldName = "SupplierInfo";
        public const string HeaderDataFieldName = "HeaderData";
        public const string TxPowerFieldName = "TxPower";
        public const string DataTelegramFieldName = "DataTelegram";
        public const string FlowUnitFieldName = "FlowUnit";
        public const string VolumeUnitFieldName = "VolumeUnit";
        public const string FlowResolutionFieldName = "FlowResolution";
        public const string VolumeResolutionFieldName = "VolumeResolution";
        public const string EnableMaskFieldName = "EnableMask";
        public const string TxEnableFieldName = "TxEnable";
        public const string TxIntervalFieldName = "TxInterval";
        public const string SelfActiveEnableFieldName = "SelfActiveEnable";
        public const string SelfActiveVolumeFieldName = "SelfActiveVolume";

        /// <summary>
        /// Byte lengths of the DTO arrays for device ID, encryption key and supplier info.
        /// EncryptionKeyToValue derives its expected 32 characters from WMBUS_AES_LENGTH.
        /// </summary>
        private const int WMBUS_DEV_ID_LENGTH = 4;
        private const int WMBUS_AES_LENGTH = 16;
        private const int WMBUS_SUPPLY_INFO = 16;
    }
}

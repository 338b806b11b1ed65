/*
 * Holds the meter's main 3G settings and identity fields. It converts them between a packed
 * communication DTO, an INI section named Comm_3G_Cfg, and copies of another instance. In the DTO,
 * autoAlertResetMinutes carries the reset time in bits 0–14 and the mode in bit 15, and tf carries
 * meter type in its high nibble and resolution code in its low nibble. Factory ID, user ID and
 * software version travel as little-endian byte arrays. From unpacks these through the private
 * helpers and ToDTO repacks them with the inverse helpers. The INI section carries only the
 * transmit and alarm settings, type/factor and user code.
 */
using System;
using System.Globalization;
using IniParser.Model;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{

    /// <summary>
    /// 3G parameters of water meter.
    /// </summary>
    public class A3GParameters : IConfigurationSupport
    {

        /// <summary>
        /// These are the byte-array lengths expected for the DTO's version, factory ID and user ID
        /// fields.
        /// </summary>
        private const int A3GSwVersionLength = 2;
        private const int A3GFactoryIDLength = 3;
        private const int A3GUserIDLength = 2;

        /// <summary>
        /// Copies every field one by one, so a field added to the class must also be added here, in
        /// From, ToDTO and Equals to keep them in step.
        /// </summary>
        public A3GParameters(A3GParameters pA3GParameters)
        {
            this.TxMode = pA3GParameters.TxMode;
            this.TxInterval = pA3GParameters.TxInterval;
            this.AutoAlertReset = pA3GParameters.AutoAlertReset;
            this.AutoResetAlarmMode = pA3GParameters.AutoResetAlarmMode;
            this.OperationMode = pA3GParameters.OperationMode;
            this.Resolution = pA3GParameters.Resolution;
            this.MeterType = pA3GParameters.MeterType;
            this.FactorId = pA3GParameters.FactorId;
            this.UserId = pA3GParameters.UserId;
            this.FwVersion = pA3GParameters.FwVersion;
            this.SystemType = pA3GParameters.SystemType;
            this.ModuleId = pA3GParameters.ModuleId;
        }

        private A3GParameters() { }

        /// <summary>
        /// Get A3GParameters instance for water meter from \a pA3GParametersDTO.
        /// </summary>
        /// <param name="pA3GParametersDTO">the meter data as a DTO struct</param>
        /// <returns>A3GDsParameters instance</returns>
        public static A3GParameters From(A3GParametersDTO pA3GParametersDTO)
        {
            // Unpacks the DTO. For example, autoAlertResetMinutes 0x801E gives AutoAlertReset 30
            // and mode 1, and tf 0x23 gives MeterType 2 with resolution code 3. The transmit-mode
            // cast is unchecked, but ResolutionToDisplay throws ArgumentOutOfRangeException when
            // tf's low nibble is not one of the eight resolution codes.
            return new A3GParameters
            {
                TxMode = (A3GTxMode)pA3GParametersDTO.txBlockingEnabled,
                TxInterval = pA3GParametersDTO.txIntervalInSeconds,
                AutoAlertReset = (ushort)(pA3GParametersDTO.autoAlertResetMinutes & 0x7FFF),
                AutoResetAlarmMode = (A3GAutoResetAlarmMode)(pA3GParametersDTO.autoAlertResetMinutes >> 15),
                OperationMode = pA3GParametersDTO.operationMode,
                Resolution = ResolutionToDisplay(Factor(pA3GParametersDTO.tf)),
                MeterType = Type(pA3GParametersDTO.tf),
                FactorId = FactoryIdToString(pA3GParametersDTO.factoryId),
                UserId = UserIdToUshort(pA3GParametersDTO.userId),
                FwVersion = SwVersionToString(pA3GParametersDTO.softwareVersion),
                SystemType = pA3GParametersDTO.systemType,
                ModuleId = pA3GParametersDTO.moduleId
            };
        }
        
        /// <summary>
        /// Both arguments must be non-null; the string fields compare by value with ==.
        /// </summary>
        public static bool Equals(A3GParameters obj1, A3GParameters obj2)
        {
            return obj1.TxMode == obj2.TxMode
                && obj1.TxInterval == obj2.TxInterval
                && obj1.AutoAlertReset == obj2.AutoAlertReset
                && obj1.AutoResetAlarmMode == obj2.AutoResetAlarmMode
                && obj1.OperationMode == obj2.OperationMode
                && obj1.Resolution == obj2.Resolution
                && obj1.MeterType == obj2.MeterType
                && obj1.FactorId == obj2.FactorId
                && obj1.UserId == obj2.UserId
                && obj1.FwVersion == obj2.FwVersion
                && obj1.SystemType == obj2.SystemType
                && obj1.ModuleId == obj2.ModuleId;
        }

        public static bool NotEquals(A3GParameters obj1, A3GParameters obj2)
        {
            return !Equals(obj1, obj2);
        }

        public A3GTxMode TxMode { get; set; }
        public ushort TxInterval { get; set; }
        public ushort AutoAlertReset { get; set; }
        public A3GAutoResetAlarmMode AutoResetAlarmMode { get; set; }
        public byte OperationMode { get; set; }
        public A3GResolutionDisplay Resolution { get; set; }
        public byte MeterType { get; set; }
        public string FactorId { get; set; }
        public ushort UserId { get; set; }
        public byte ModuleId { get; set; }
        public string FwVersion { get; set; }
        public byte SystemType { get; set; }

        /// <summary>
        /// These section and key names are shared by ToSectionData and FromSectionData; firmware
        /// version, factory ID, system type, module ID and operation mode have no key.
        /// </summary>
        public const string ConfigName = "Comm_3G_Cfg";
        public const string TxBlockingFieldName = "TxBlocking";
        public const string TxIntervalFieldName = "TxInterval";
        public const string FactorTypeFieldName = "FactorType";
        public const string AutoAlarmResetFieldName = "AutoAlarmReset";
        public const string AutoAlarmResetModeFieldName = "AutoAlarmResetMode";
        public const string UserCodeFieldName = "UserCode";

        public SectionData ToSectionData()
        {
            var section = new SectionData(ConfigName);
            // The mode is written as its underlying integer, which the int parse in
            // FromSectionData reads back.
            var txModeValue = System.Convert.ChangeType(TxMode, TxMode.GetTypeCode());
            if (txModeValue != null)
            {
                section.Keys.AddKey(TxBlockingFieldName, txModeValue.ToString());
            }
            section.Keys.AddKey(TxIntervalFieldName, TxInterval.ToString(CultureInfo.InvariantCulture));
            // Type and resolution share one key as the packed byte in decimal, so type 2 with
            // resolution code 3 becomes 0x23 and is written "35". ResolutionToValue throws if
            // Resolution is not one of its eight handled members.
            section.Keys.AddKey(FactorTypeFieldName, MakeTypeFactor(MeterType, ResolutionToValue(Resolution)).ToString(CultureInfo.InvariantCulture));
            var autoAlarmResetModeValue = System.Convert.ChangeType(AutoResetAlarmMode, AutoResetAlarmMode.GetTypeCode());
            if (autoAlarmResetModeValue != null)
            {
                section.Keys.AddKey(AutoAlarmResetModeFieldName, autoAlarmResetModeValue.ToString());
            }
            // The reset time is written unmasked; only ToDTO limits it to 15 bits, so a value
            // above 32767 loses its top bit on the way to the DTO.
            section.Keys.AddKey(AutoAlarmResetFieldName, AutoAlertReset.ToString(CultureInfo.InvariantCulture));
            section.Keys.AddKey(UserCodeFieldName, UserId.ToString(CultureInfo.InvariantCulture));
            return section;
        }

        public void FromSectionData(SectionData pSectionData)
        {
            // us is reused for the three ushort keys. Each key is applied only when present and
            // parsable; otherwise its field keeps its value.
            ushort us;
            int mode;
            if (pSectionData.Keys[TxBlockingFieldName] != null &&
                int.TryParse(pSectionData.Keys[TxBlockingFieldName], out mode) &&
                System.Enum.IsDefined(typeof(A3GTxMode), mode))
            {
                TxMode = (A3GTxMode)mode;
            }
            if (pSectionData.Keys[TxIntervalFieldName] != null &&
                ushort.TryParse(pSectionData.Keys[TxIntervalFieldName], out us))
            {
                TxInterval = us;
            }
            byte factorType;
            // A FactorType of "35" (0x23) sets MeterType 2 and resolution code 3; a low nibble
            // outside the eight resolution codes makes ResolutionToDisplay throw.
            if (pSectionData.Keys[FactorTypeFieldName] != null &&
                byte.TryParse(pSectionData.Keys[FactorTypeFieldName], out factorType))
            {
                MeterType = Type(factorType);
                Resolution = ResolutionToDisplay(Factor(factorType));
            }
            if (pSectionData.Keys[AutoAlarmResetFieldName] != null &&
                ushort.TryParse(pSectionData.Keys[AutoAlarmResetFieldName], out us))
            {
                AutoAlertReset = us;
            }
            int autoAlertMode;
            // The reset mode is taken only when it parses as an int and is a defined
            // A3GAutoResetAlarmMode member.
            if (pSectionData.Keys[AutoAlarmResetModeFieldName] != null &&
                int.TryParse(pSectionData.Keys[AutoAlarmResetModeFieldName], out autoAlertMode) && 
                System.Enum.IsDefined(typeof(A3GAutoResetAlarmMode), autoAlertMode))
            {
                AutoResetAlarmMode = (A3GAutoResetAlarmMode) autoAlertMode;
            }
            if (pSectionData.Keys[UserCodeFieldName] != null &&
                ushort.TryParse(pSectionData.Keys[UserCodeFieldName], out us))
            {
                UserId = us;
            }
        }

        /// <summary>
        /// Get the current A3GParameters instance as an DTO struct.
        /// </summary>
        /// <returns>an DTO struct instance</returns>
        public A3GParametersDTO ToDTO()
        {
            // Both status bytes are always sent as 0, and the reset time is masked to its low 15
            // bits before the mode bit is added.
            var dto= new A3GParametersDTO
            {
                a3GStatus = 0,
                sonataStatus = 0,
                txBlockingEnabled = (byte)TxMode,
                txIntervalInSeconds = TxInterval,
                autoAlertResetMinutes = (ushort)(AutoAlertReset & 0x7FFF)
            };
            // Only bit 0 of the mode goes into bit 15, so AutoAlertReset 30 with mode 1 packs to
            // 0x801E, the inverse of the split in From.
            dto.autoAlertResetMinutes |= (ushort)(((ushort)AutoResetAlarmMode & 0x1) << 15);
            dto.operationMode = OperationMode;
            // The same nibble packing as ToSectionData; ResolutionToValue throws for a Resolution
            // outside its eight handled members.
            dto.tf = MakeTypeFactor(MeterType, ResolutionToValue(Resolution));
            // FactoryIdToArrayValue returns null for a non-numeric ID, and SwVersionToArrayValue
            // returns null unless the version has exactly one dot, so these DTO arrays can be
            // null.
            dto.factoryId = FactoryIdToArrayValue(FactorId);
            dto.userId = UserIdToArrayValue(UserId);
            dto.softwareVersion = SwVersionToArrayValue(FwVersion);
            dto.systemType = SystemType;
            dto.moduleId = ModuleId;
            return dto;
        }
        /*
         * each of type and factor takes half of the byte.
         * higher bits hold type while the lower ones factor
         */

        private static byte MakeTypeFactor(byte type, A3GResolution factor)
        {
            // Each part is masked to 4 bits before packing, so type 0x12 with code 3 packs to 0x23
            // and the type's high bits are lost.
            return (byte)((type & 0xF) << 4 | (byte)factor & 0xF);
        }

        private static byte Type(byte typeFactor)
        {
            // Shifts out the low nibble, so 0x23 gives type 2.
            return (byte)((typeFactor >> 4) & 0xF);
        }

        private static A3GResolution Factor(byte typeFactor)
        {
            // Keeps the low nibble, so 0x23 gives code 3; the result need not be a defined
            // A3GResolution member.
            return (A3GResolution)(typeFactor & 0xF);
        }

        private static string SwVersionToString(byte[] id)
        {
            var factoryIdStr = "";

            // Only an array of exactly two bytes is formatted; null or any other length returns
            // the initial empty value.
            if (id != null && id.Length == A3GSwVersionLength)
            {
                // The second byte comes first, each as two uppercase hex digits, so {0x05, 0x01}
                // becomes "01.05".
                factoryIdStr = id[1].ToString("X2");
                factoryIdStr += ".";
                factoryIdStr += id[0].ToString("X2");
            }

            return factoryIdStr;
        }

        private static byte[] SwVersionToArrayValue(string id)
        {
            // Reverses SwVersionToString, so "01.05" becomes {0x05, 0x01}. Text without exactly
            // one dot gives null, a part that is not hex makes byte.Parse throw FormatException,
            // and a null string throws at Split.
            var versionString = id.Split('.');
            return versionString.Length == A3GSwVersionLength ? new[] { byte.Parse(versionString[1], NumberStyles.HexNumber), byte.Parse(versionString[0], NumberStyles.HexNumber) } : null;
        }

        private static byte[] FactoryIdToArrayValue(string id)
        {
            uint factoryId;
            // Parses decimal text and splits it into three little-endian bytes, so "66051"
            // (0x010203) becomes {0x03, 0x02, 0x01}. Bits above 24 are dropped, and unparsable
            // text returns null.
            if (uint.TryParse(id, out factoryId))
            {
                return new[] { (byte)(factoryId & 0xFF), (byte)((factoryId >> 8) & 0xFF), (byte)((factoryId >> 16) & 0xFF) };
            }
            else
            {
                return null;
            }
        }

        private static string FactoryIdToString(byte[] bFactoryId)
        {
            // Inverse of FactoryIdToArrayValue: it reassembles the first three bytes little-endian
            // and formats the result in decimal. The array must hold at least three bytes.
            uint factoryId = bFactoryId[0];
            uint partialFactoryId = bFactoryId[1];
            factoryId |= partialFactoryId << 8;
            partialFactoryId = bFactoryId[2];
            factoryId |= partialFactoryId << 16;
            return factoryId.ToString(CultureInfo.InvariantCulture);
        }

        private static byte[] UserIdToArrayValue(ushort id)
        {
            // Splits the ID little-endian, so 0x1234 becomes {0x34, 0x12}.
            return new[] { (byte)(id & 0xFF), (byte)((id >> 8) & 0xFF) };
        }

        private static ushort UserIdToUshort(byte[] bUserId)
        {
            // Reassembles the ID little-endian; any length other than two gives 0, and a null
            // array throws.
            return bUserId.Length == A3GUserIDLength ? (ushort)(bUserId[0] | bUserId[1] << 8) : (ushort)0;
        }

        private static A3GResolution ResolutionToValue(A3GResolutionDisplay res)
        {
            // Maps each display member to the resolution member of the same name; any other value
            // throws ArgumentOutOfRangeException, which propagates out of ToSectionData and ToDTO.
            switch (res)
            {
                case A3GResolutionDisplay.Point1Zero1:
                    return A3GResolution.Point1Zero1;
                case A3GResolutionDisplay.Point1:
                    return A3GResolution.Point1;
                case A3GResolutionDisplay.One:
                    return A3GResolution.One;
                case A3GResolutionDisplay.Ten:
                    return A3GResolution.Ten;
                case A3GResolutionDisplay.Hundred:
                    return A3GResolution.Hundred;
                case A3GResolutionDisplay.Thousand:
                    return A3GResolution.Thousand;
                case A3GResolutionDisplay.TenThousand:
                    return A3GResolution.TenThousand;
                case A3GResolutionDisplay.HundredThousand:
                    return A3GResolution.HundredThousand;
                default:
                    throw new ArgumentOutOfRangeException("res");
            }
        }

        private static A3GResolutionDisplay ResolutionToDisplay(A3GResolution res)
        {
            // Inverse of ResolutionToValue; a code from tf's low nibble that matches none of the
            // eight members throws, which propagates out of From and FromSectionData.
            switch (res)
            {
                case A3GResolution.Point1Zero1:
                    return A3GResolutionDisplay.Point1Zero1;
                case A3GResolution.Point1:
                    return A3GResolutionDisplay.Point1;
                case A3GResolution.One:
                    return A3GResolutionDisplay.One;
                case A3GResolution.Ten:
                    return A3GResolutionDisplay.Ten;
                case A3GResolution.Hundred:
                    return A3GResolutionDisplay.Hundred;
                case A3GResolution.Thousand:
                    return A3GResolutionDisplay.Thousand;
                case A3GResolution.TenThousand:
                    return A3GResolutionDisplay.TenThousand;
                case A3GResolution.HundredThousand:
                    return A3GResolutionDisplay.HundredThousand;
                default:
                    throw new ArgumentOutOfRangeException("res");
            }
        }
    }
}

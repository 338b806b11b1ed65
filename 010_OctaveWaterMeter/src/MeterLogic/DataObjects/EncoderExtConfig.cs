/*
 * Holds the extended encoder configuration as typed values and converts it to and from two forms:
 * an INI section named by ConfigName, and the communication DTO. DTO fields are raw bytes. On the
 * typed side, TPOR is widened by 10 and the two-wire pulse width by 5. Format and MessageType are
 * packed into one power/format byte. The DTO's separate flow and volume unit codes are joined into
 * one DisplayUnit through UnitsConverter. ToSectionData and FromSectionData use the field-name
 * constants as INI keys, ToDTO and Update mirror each other field by field, and Equals compares
 * all twelve values.
 */
using IniParser.Model;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.WaterMeter.MeterLogic.Converters;
using System;
using System.Globalization;

namespace Octave.WaterMeter.MeterLogic.DataObjects {
    /// <summary>
    /// Communication Wrapper Representation of the Encoder Config V2
    /// </summary>
    public class EncoderExtConfig : IConfigurationSupport {
        /// <summary>
        /// Section name given to the SectionData built by ToSectionData.
        /// </summary>
        public const string ConfigName = "Comm_Ext_Encoder_Cfg";
        public const string AMRSerialNumbFieldName = "AMRSerialNum";
        /// <summary>
        /// The INI value under this key is on the DTO scale (width / 5), not the property value.
        /// </summary>
        public const string Pulse2WWidthFieldName = "PulseWidth2W";
        /// <summary>
        /// Holds the single packed byte from PowerFormatFrom, not separate Format and MessageType
        /// values.
        /// </summary>
        public const string PowerFormatFieldName = "ExtPowerEncFormat";
        /// <summary>
        /// Together with VolumeUnitFieldName this key encodes Units, which is split into two codes
        /// on write and rebuilt from both on read.
        /// </summary>
        public const string FlowUnitFieldName = "FlowUnit";
        public const string ManufacturerIDFieldName = "ManufacturerId";
        public const string NumOfDigitsFieldName = "NumOfDigits";
        /// <summary>
        /// The INI value under this key is on the DTO scale (TPOR / 10), not the property value.
        /// </summary>
        public const string TPORFieldName = "TRR";
        public const string VolumeTypeFieldName = "VolumeType";
        public const string VolumeUnitFieldName = "VolumeUnit";
        public const string SendFlagsFieldName = "SendFlags";
        public const string PressureUnitsFieldName = "PressureUnits";
        public const string TemperatureFieldName = "TemperatureUnits";

        /// <summary>
        /// Copy constructor; copies each of the twelve values one by one from the source instance.
        /// </summary>
        public EncoderExtConfig(EncoderExtConfig pEncoderConfig) {
            this.AMRSerialNumber = pEncoderConfig.AMRSerialNumber;
            Pulse2WWidth = pEncoderConfig.Pulse2WWidth;
            MessageType = pEncoderConfig.MessageType;
            this.Format = pEncoderConfig.Format;
            Units = pEncoderConfig.Units;
            this.ManufacturerID = pEncoderConfig.ManufacturerID;
            this.NumOfDigits = pEncoderConfig.NumOfDigits;
            this.TPOR = pEncoderConfig.TPOR;
            this.VolumeType = pEncoderConfig.VolumeType;
            this.SendFlags = pEncoderConfig.SendFlags;
            this.PressureUnits = pEncoderConfig.PressureUnits;
            this.TemperatureUnits = pEncoderConfig.TemperatureUnits;
        }

        /// <summary>
        /// Builds from a DTO by running Update, so the same conversions apply as when refreshing an
        /// existing instance.
        /// </summary>
        public EncoderExtConfig(EncoderExtConfigDTO pEncoderConfig) {
            this.Update(pEncoderConfig);
        }

        public static EncoderExtConfig From(EncoderExtConfigDTO pEncoderConfig) {
            return new EncoderExtConfig(pEncoderConfig);
        }

        /// <summary>
        /// Takes bit 0 of the packed byte as Format; for example 0x05 gives Format 1.
        /// </summary>
        public static Format FormatFromPowerFormat(byte pPowerFormat) {
            return (Format)(pPowerFormat & 0x01);
        }

        /// <summary>
        /// Takes the bits above bit 0 as the message type; for example 0x05 &gt;&gt; 1 gives 2.
        /// </summary>
        public static EncoderExtMessageType MessageTypeFromPowerFormat(byte pPowerFormat) {
            return (EncoderExtMessageType)(pPowerFormat >> 1);
        }

        /// <summary>
        /// Inverse of the two decoders above: Format goes in bit 0 and the message type is shifted
        /// into bit 1 and up, so Format 1 with type 2 gives 1 | 4 = 5.
        /// </summary>
        public static byte PowerFormatFrom(Format pFormat, EncoderExtMessageType pMessageType) {
            return (byte)(0x00 | (byte)pFormat | ((byte)pMessageType << 1));
        }

        #region Conversions

        /// <summary>
        /// The DTO byte counts tens, so 25 becomes 250 and the largest value a byte can give is
        /// 2550.
        /// </summary>
        public static short TPORFromDTO(byte pTPOR) {
            return (short)(pTPOR * 10);
        }

        /// <summary>
        /// The DTO byte counts steps of 5, so 4 becomes 20 and the largest value a byte can give is
        /// 1275.
        /// </summary>
        public static short PulseWidthFromDTO(byte pPulseWidth) {
            return (short)(pPulseWidth * 5);
        }

        /// <summary>
        /// Integer division drops the remainder: 257 becomes 25, which reads back through
        /// TPORFromDTO as 250.
        /// </summary>
        public static byte TPOR2DTO(short pTPOR) {
            return (byte)(pTPOR / 10);
        }

        /// <summary>
        /// Same truncation as TPOR2DTO: 23 becomes 4, which reads back as 20.
        /// </summary>
        public static byte PulseWidthToDTO(short pPulseWidth) {
            return (byte)(pPulseWidth / 5);
        }

        #endregion

        #region Properties

        public Format Format { get; set; }

        public EncoderExtMessageType MessageType { get; set; }

        public short Pulse2WWidth { get; set; }

        public EncoderExtNumDigits NumOfDigits { get; set; }

        public short TPOR { get; set; }

        public EncoderExtSendFlags SendFlags { get; set; }

        public string AMRSerialNumber { get; set; }

        public VolumeType VolumeType { get; set; }

        public DisplayUnit _units;
        /// <summary>
        /// One display unit standing for both the flow-rate and volume unit codes; ToSectionData
        /// and ToDTO split it, and FromSectionData and Update rebuild it, through UnitsConverter.
        /// </summary>
        public DisplayUnit Units {
            get { return _units; }
            set { _units = value; }
        }

        public Manufacturer ManufacturerID { get; set; }

        public PressureValueType PressureUnits { get; set; }

        public TemperatureMode TemperatureUnits { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Enums go through Convert.ChangeType with their own type code, which yields the boxed
        /// underlying integer. Keys therefore get numbers, not enum names, and FromSectionData can
        /// read them back with int.TryParse. The "is { }" test only checks that the result is not
        /// null.
        /// </summary>
        public SectionData ToSectionData() {
            SectionData retSD = new SectionData(ConfigName);

            // Format & Type
            byte powerFormat = PowerFormatFrom(Format, MessageType);
            // Invariant culture keeps the number as plain digits whatever the current culture is.
            retSD.Keys.AddKey(PowerFormatFieldName, powerFormat.ToString(CultureInfo.InvariantCulture));

            // TPOR
            retSD.Keys.AddKey(TPORFieldName, TPOR2DTO(TPOR).ToString(CultureInfo.InvariantCulture));

            // 2Wire
            retSD.Keys.AddKey(Pulse2WWidthFieldName, PulseWidthToDTO(Pulse2WWidth).ToString(CultureInfo.InvariantCulture));

            // NumOfDigits
            if (Convert.ChangeType(NumOfDigits, NumOfDigits.GetTypeCode()) is { } numOfDigits) {
                retSD.Keys.AddKey(NumOfDigitsFieldName, numOfDigits.ToString());
            }

            // ManufacturerID
            if (Convert.ChangeType(ManufacturerID, ManufacturerID.GetTypeCode()) is { } manufacturerID) {
                retSD.Keys.AddKey(ManufacturerIDFieldName, manufacturerID.ToString());
            }

            // FlowUnit
            FlowUnit flowUnits = UnitsConverter.FlowRateUnitsFromDisplayUnits(Units);
            // Units is written as two keys; FromSectionData restores Units only when both come
            // back present and defined.
            if (Convert.ChangeType(flowUnits, flowUnits.GetTypeCode()) is { } flowUnit) {
                retSD.Keys.AddKey(FlowUnitFieldName, flowUnit.ToString());
            }
            // VolumeUnit
            ModulVolumeUnit volumeUnits = UnitsConverter.VolumeUnitsFromDisplayUnits(Units);
            if (Convert.ChangeType(volumeUnits, volumeUnits.GetTypeCode()) is { } volumeUnit) {
                retSD.Keys.AddKey(VolumeUnitFieldName, volumeUnit.ToString());
            }

            // SendFlags
            if (Convert.ChangeType(SendFlags, SendFlags.GetTypeCode()) is { } sendFlags) {
                retSD.Keys.AddKey(SendFlagsFieldName, sendFlags.ToString());
            }

            // VolumeType
            if (Convert.ChangeType(VolumeType, VolumeType.GetTypeCode()) is { } volumeType) {
                retSD.Keys.AddKey(VolumeTypeFieldName, volumeType.ToString());
            }

            // AMR
            retSD.Keys.AddKey(AMRSerialNumbFieldName, AMRSerialNumber);

            // PressureUnits
            if (Convert.ChangeType(PressureUnits, PressureUnits.GetTypeCode()) is { } pressureUnits) {
                retSD.Keys.AddKey(PressureUnitsFieldName, pressureUnits.ToString());
            }

            // TemperatureUnits
            if (Convert.ChangeType(TemperatureUnits, TemperatureUnits.GetTypeCode()) is { } temperatureUnits) {
                retSD.Keys.AddKey(TemperatureFieldName, temperatureUnits.ToString());
            }

            return retSD;
        }

        /// <summary>
        /// Applies only keys that are present and parse. A missing or invalid key leaves that
        /// property unchanged, so loading a partial section over an existing instance keeps its
        /// other values.
        /// </summary>
        public void FromSectionData(SectionData pSectionData) {
            // Format & Type
            if ((pSectionData.Keys[PowerFormatFieldName] != null)
                && (byte.TryParse(pSectionData.Keys[PowerFormatFieldName], out byte powerFormat))) {

                // Both values come from the one packed byte; for example 5 gives MessageType 2 and
                // Format 1.
                MessageType = MessageTypeFromPowerFormat(powerFormat);
                Format = FormatFromPowerFormat(powerFormat);
            }
            // TPOR
            if ((pSectionData.Keys[TPORFieldName] != null)
                && (byte.TryParse(pSectionData.Keys[TPORFieldName], out byte tpor))) {

                // The INI value is the DTO byte, so 25 becomes TPOR 250; text above 255 fails
                // byte.TryParse and is ignored.
                TPOR = TPORFromDTO(tpor);
            }
            // 2Wire 
            if ((pSectionData.Keys[Pulse2WWidthFieldName] != null)
                && (byte.TryParse(pSectionData.Keys[Pulse2WWidthFieldName], out byte pulse))) {

                // The INI value 4 becomes a width of 20.
                Pulse2WWidth = PulseWidthFromDTO(pulse);
            }
            // NumOfDigits
            if ((pSectionData.Keys[NumOfDigitsFieldName] != null)
                && (int.TryParse(pSectionData.Keys[NumOfDigitsFieldName], out int num))
                && Enum.IsDefined(typeof(EncoderExtNumDigits), num)) {

                // Enum.IsDefined rejects numbers with no named member, so this path only assigns
                // named values.
                NumOfDigits = (EncoderExtNumDigits)num;
            }
            // ManufacturerID
            if ((pSectionData.Keys[ManufacturerIDFieldName] != null)
                && (int.TryParse(pSectionData.Keys[ManufacturerIDFieldName], out int id))
                && Enum.IsDefined(typeof(Manufacturer), id)) {

                ManufacturerID = (Manufacturer)id;
            }
            // FlowUnit & VolumeUnit
            if ((pSectionData.Keys[FlowUnitFieldName] != null)
                && (pSectionData.Keys[VolumeUnitFieldName] != null)
                && (int.TryParse(pSectionData.Keys[FlowUnitFieldName], out int flowU))
                && Enum.IsDefined(typeof(FlowUnit), flowU)
                && (int.TryParse(pSectionData.Keys[VolumeUnitFieldName], out int volumeU))
                && Enum.IsDefined(typeof(ModulVolumeUnit), volumeU)) {

                // Needs both keys valid; if either is absent or undefined, Units keeps its
                // previous value.
                Units = UnitsConverter.ToDisplayUnit((FlowUnit)flowU, (ModulVolumeUnit)volumeU);
            }
            // SendFlags
            if ((pSectionData.Keys[SendFlagsFieldName] != null)
                && (int.TryParse(pSectionData.Keys[SendFlagsFieldName], out int sendFlags))) {

                // Unlike the other enum keys, there is no Enum.IsDefined check here, so any
                // integer is taken as is.
                SendFlags = (EncoderExtSendFlags)sendFlags;
            }
            // VolumeType
            if ((pSectionData.Keys[VolumeTypeFieldName] != null)
                && (int.TryParse(pSectionData.Keys[VolumeTypeFieldName], out int volumeT))
                && Enum.IsDefined(typeof(VolumeType), volumeT)) {

                VolumeType = (VolumeType)volumeT;
            }
            // AMR
            if (pSectionData.Keys[AMRSerialNumbFieldName] != null) {
                // Taken as raw text with no parsing.
                AMRSerialNumber = pSectionData.Keys[AMRSerialNumbFieldName];
            }
            // PressureUnits
            if ((pSectionData.Keys[PressureUnitsFieldName] != null)
                && (int.TryParse(pSectionData.Keys[PressureUnitsFieldName], out int pressureU))
                && Enum.IsDefined(typeof(PressureValueType), pressureU)) {

                PressureUnits = (PressureValueType)pressureU;
            }
            // TemperatureUnits
            if ((pSectionData.Keys[TemperatureFieldName] != null)
                && (int.TryParse(pSectionData.Keys[TemperatureFieldName], out int temperatureU))
                && Enum.IsDefined(typeof(TemperatureMode), temperatureU)) {

                TemperatureUnits = (TemperatureMode)temperatureU;
            }
            // Runs after all keys, even when SendFlags was absent or invalid, so the Volume flag
            // is set after every load.
            SendFlags |= EncoderExtSendFlags.Volume;
        }

        /// <summary>
        /// Reverses the property conversions. Units is split by UnitsConverter, TPOR and pulse
        /// width are scaled down with truncation, the enums are cast to their byte codes, and
        /// SendFlags is cast to ushort.
        /// </summary>
        public EncoderExtConfigDTO ToDTO() {
            EncoderExtConfigDTO pEncoderConfig = new EncoderExtConfigDTO {
                MeterIDMain = AMRSerialNumber,
                b2WPulseWidth = PulseWidthToDTO(Pulse2WWidth),
                ExtPowerAndEncFormat = PowerFormatFrom(Format, MessageType),
                FlowUnit = (byte)UnitsConverter.FlowRateUnitsFromDisplayUnits(Units),
                VolumeUnit = (byte)UnitsConverter.VolumeUnitsFromDisplayUnits(Units),
                ManufacturerId = (byte)ManufacturerID,
                NumOfDigits = (byte)NumOfDigits,
                TPOR = TPOR2DTO(TPOR),
                VolumeType = (byte)VolumeType,
                SendFlags = (ushort)SendFlags,
                PressureUnits = (byte)PressureUnits,
                TemperatureUnits = (byte)TemperatureUnits
            };
            return pEncoderConfig;
        }

        /// <summary>
        /// Overwrites every property from the DTO. Unlike FromSectionData, the enum casts have no
        /// Enum.IsDefined check, so any byte the DTO carries is kept as is.
        /// </summary>
        public void Update(EncoderExtConfigDTO pEncoderConfig) {
            AMRSerialNumber = pEncoderConfig.MeterIDMain;
            Pulse2WWidth = PulseWidthFromDTO(pEncoderConfig.b2WPulseWidth);
            Format = FormatFromPowerFormat(pEncoderConfig.ExtPowerAndEncFormat);
            MessageType = MessageTypeFromPowerFormat(pEncoderConfig.ExtPowerAndEncFormat);
            Units = UnitsConverter.ToDisplayUnit((FlowUnit)pEncoderConfig.FlowUnit, (ModulVolumeUnit)pEncoderConfig.VolumeUnit);
            ManufacturerID = (Manufacturer)pEncoderConfig.ManufacturerId;
            NumOfDigits = (EncoderExtNumDigits)pEncoderConfig.NumOfDigits;
            TPOR = TPORFromDTO(pEncoderConfig.TPOR);
            VolumeType = (VolumeType)pEncoderConfig.VolumeType;
            SendFlags = (EncoderExtSendFlags)pEncoderConfig.SendFlags;
            PressureUnits = (PressureValueType)pEncoderConfig.PressureUnits;
            TemperatureUnits = (TemperatureMode)pEncoderConfig.TemperatureUnits;
        }

        #endregion

        #region Equality Methods

        /// <summary>
        /// Compares every property value, and strings compare by content. Members of both arguments
        /// are read directly, so both must be non-null.
        /// </summary>
        public static bool Equals(EncoderExtConfig obj1, EncoderExtConfig obj2) {
            return (obj1.AMRSerialNumber == obj2.AMRSerialNumber &&
                    obj1.Pulse2WWidth == obj2.Pulse2WWidth &&
                    obj1.MessageType == obj2.MessageType &&
                    obj1.Format == obj2.Format &&
                    obj1.Units == obj2.Units &&
                    obj1.ManufacturerID == obj2.ManufacturerID &&
                    obj1.NumOfDigits == obj2.NumOfDigits &&
                    obj1.TPOR == obj2.TPOR &&
                    obj1.VolumeType == obj2.VolumeType &&
                    obj1.SendFlags == obj2.SendFlags &&
                    obj1.PressureUnits == obj2.PressureUnits &&
                    obj1.TemperatureUnits == obj2.TemperatureUnits);
        }

        public static bool NotEquals(EncoderExtConfig obj1, EncoderExtConfig obj2) => !(Equals(obj1, obj2));

        #endregion
    }
}

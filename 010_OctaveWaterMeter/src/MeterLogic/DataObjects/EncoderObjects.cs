/*
 * Maps water-meter encoder settings between three forms: byte-oriented transfer objects, INI
 * sections of string keys, and in-memory objects with typed enum properties. EncoderInterface
 * holds an EncoderConfigParams (an EncoderConfig plus an EncoderParams), an EncoderMode and an
 * EncoderPulses, and passes each From, ToDTO, copy and Equals call down to those parts. Where the
 * transfer form packs or scales a value, EncoderConfig unpacks it on the way in and packs it again
 * on the way out, so its ToDTO and ToSectionData write the same raw numbers. Reading a section
 * overwrites only the properties whose keys are present, parse, and for enums name a declared
 * value or flag combination; all others keep their prior values.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    using System;
    using System.Globalization;
    using IniParser.Model;
    using Octave.Communication.OctaveComm.Adapter.DataTypes;
    using Octave.Infra.Extensions;

    using Octave.WaterMeter.MeterLogic.Converters;

    /// <summary>
    /// Encoder configuration with each value held in engineering form: pulse width and TPOR are
    /// scaled up from their raw bytes, and the packed power/format byte is split into two enums.
    /// Instances come from From(DTO), the copy constructor or GetBackwardValues, and
    /// FromSectionData then overlays values read from an INI section onto the existing ones.
    /// </summary>
    public class EncoderConfig : IConfigurationSupport
    {
        /// <summary>
        /// Section name used both when writing with ToSectionData and, by callers, when locating
        /// the section to pass to FromSectionData.
        /// </summary>
        public const string ConfigName = "Comm_Encoder_Cfg";

        /// <summary>
        /// Key names inside the section. ToSectionData and FromSectionData share these constants,
        /// so renaming one changes the stored format for both directions at once.
        /// </summary>
        public const string AMRSerialNumbFieldName = "AMRSerialNum";
        public const string FvSenseThresholdFieldName = "VsenseThreshold";
        public const string Clock2WFreqFieldName = "ClockFreq2W";
        public const string Pulse2WWidthFieldName = "PulseWidth2W";
        public const string PowerFormatFieldName = "ExtPowerEncFormat";
        public const string FlowTypeFieldName = "FlowType";
        public const string FlowUnitFieldName = "FlowUnit";
        public const string ManufacturerIDFieldName = "ManufacturerId";
        public const string NumOfDigitsFieldName = "NumOfDigits";
        public const string PointPositionFieldName = "PointPosition";
        /// <summary>
        /// The TPOR value is written and read under the key "TRR".
        /// </summary>
        public const string TPORFieldName = "TRR";
        public const string VolumeTypeFieldName = "VolumeType";
        public const string VolumeUnitFieldName = "VolumeUnit";
        public const string SendFlagsFieldName = "SendFlags";
        public const string BatteryAccessThresholdFieldName = "BatteryAccThreshold";

        /// <summary>
        /// Bit 0 of the packed power/format byte; see PowerFromPowerFormat.
        /// </summary>
        public ExternalPower ExternalPower { get; set; }

        /// <summary>
        /// Bits 1 and 2 of the packed power/format byte; see FormatFromPowerFormat.
        /// </summary>
        public Format Format { get; set; }

        /// <summary>
        /// Read from a section with the invariant culture and Float | AllowThousands, and written
        /// with the invariant culture, so a '.' decimal separator survives the round trip on any
        /// locale.
        /// </summary>
        public float FvSenseThreshold { get; set; }

        public byte Clock2WFreq { get; set; }

        /// <summary>
        /// Raw byte times 5, so values from a DTO or section fall in 0..1275 in steps of 5.
        /// </summary>
        public short Pulse2WWidth { get; set; }


        public byte NumOfDigits { get; set; }

        /// <summary>
        /// Raw byte times 10, so values from a DTO or section fall in 0..2550 in steps of 10.
        /// </summary>
        public short TPOR { get; set; }

        public byte PointPosition { get; set; }

        public ushort BatteryAccessThreshold { get; set; }

        /// <summary>
        /// Sent to the DTO as a ushort, so only the low 16 bits of the flag value are carried over.
        /// </summary>
        public SendFlags UISendFlags { get; set; }


        /// <summary>
        /// Backing field for Units, which stores the flow-rate unit and the volume unit together as
        /// one DisplayUnit.
        /// </summary>
        private DisplayUnit m_Units;

        public FlowType FlowType { get; set; }


        /// <summary>
        /// Copies the same 15 properties that Equals compares, so a copy is Equals to its source.
        /// All of them are value types except AMRSerialNumber, which is an immutable string.
        /// </summary>
        public EncoderConfig(EncoderConfig pEncoderConfig)
        {
            AMRSerialNumber = pEncoderConfig.AMRSerialNumber;

            FvSenseThreshold = pEncoderConfig.FvSenseThreshold;
            Clock2WFreq = pEncoderConfig.Clock2WFreq;
            Pulse2WWidth = pEncoderConfig.Pulse2WWidth;
            ExternalPower = pEncoderConfig.ExternalPower;
            Format = pEncoderConfig.Format;

            Units = pEncoderConfig.Units;
            FlowType = pEncoderConfig.FlowType;

            ManufacturerID = pEncoderConfig.ManufacturerID;
            NumOfDigits = pEncoderConfig.NumOfDigits;
            PointPosition = pEncoderConfig.PointPosition;
            TPOR = pEncoderConfig.TPOR;
            VolumeType = pEncoderConfig.VolumeType;

            UISendFlags = pEncoderConfig.UISendFlags;
            BatteryAccessThreshold = pEncoderConfig.BatteryAccessThreshold;
        }

        /// <summary>
        /// Private so instances are only made through From, GetBackwardValues or the copy
        /// constructor.
        /// </summary>
        private EncoderConfig()
        {
        }

        /// <summary>
        /// Builds a config from the transfer object. Pulse width and TPOR are scaled up, the packed
        /// power/format byte is split, and flow and volume unit bytes are combined into one
        /// DisplayUnit. Enum casts are not range-checked here, unlike in FromSectionData.
        /// </summary>
        public static EncoderConfig From(EncoderConfigurationDTO pEncoderConfig)
        {
            return new EncoderConfig
                       {
                           AMRSerialNumber = pEncoderConfig.AMRSerialNumb,

                           FvSenseThreshold = pEncoderConfig.FVSenseThreshold,
                           Clock2WFreq = pEncoderConfig.UCH2WClockFreq,
                           Pulse2WWidth = PulseWidthFromDTO(pEncoderConfig.UCH2WPulseWidth),
                           ExternalPower = PowerFromPowerFormat(pEncoderConfig.UCHExtPowerAndEncFormat),
                           Format = FormatFromPowerFormat(pEncoderConfig.UCHExtPowerAndEncFormat),

                           Units = UnitsConverter.ToDisplayUnit((FlowUnit)pEncoderConfig.UCHFlowUnit, (ModulVolumeUnit)pEncoderConfig.UCHVolumeUnit),
                           FlowType = (FlowType)pEncoderConfig.UCHFlowType,

                           ManufacturerID = (Manufacturer)pEncoderConfig.UCHManufacturerId,
                           NumOfDigits = pEncoderConfig.UCHNumOfDigits,
                           PointPosition = pEncoderConfig.UCHPointPosition,
                           TPOR = TPORFromDTO(pEncoderConfig.UCHTPor),
                           VolumeType = (VolumeType)pEncoderConfig.UCHVolumeType,

                           UISendFlags = (SendFlags)pEncoderConfig.UISendFlags,
                           BatteryAccessThreshold = pEncoderConfig.USHBatteryAccessThreshold
                       };
        }

        /// <summary>
        /// Takes bit 0 of the packed byte. Example: 5 (binary 101) gives 1.
        /// </summary>
        public static ExternalPower PowerFromPowerFormat(byte pPowerFormat)
        {
            return (ExternalPower)(pPowerFormat & 0x01);
        }

        /// <summary>
        /// Takes bits 1 and 2 of the packed byte. Example: 5 (binary 101) shifted right once is 2
        /// (binary 10), and masking with 3 keeps 2.
        /// </summary>
        public static Format FormatFromPowerFormat(byte pPowerFormat)
        {
            return (Format)((pPowerFormat >> 1) & 0x03);
        }

        /// <summary>
        /// Reverses the two split methods: power in bit 0, format shifted into bits 1 and 2.
        /// Example: power 1 and format 2 give 1 | 4 = 5. Nothing is masked, so the split methods
        /// get the inputs back only when power is 0 or 1 and format is 0 to 3.
        /// </summary>
        public static byte PowerFormatFrom(ExternalPower pPower, Format pFormat)
        {
            return (byte)((byte)pPower | (byte)(((byte)pFormat) << 1));
        }

        /// <summary>
        /// Raw units of 10: byte 50 becomes 500.
        /// </summary>
        public static short TPORFromDTO(byte pTPOR)
        {
            return (short)(pTPOR * 10);
        }

        /// <summary>
        /// Raw units of 5: byte 60 becomes 300.
        /// </summary>
        public static short PulseWidthFromDTO(byte pPulseWidth)
        {
            return (short)(pPulseWidth * 5);
        }

        /// <summary>
        /// Integer division drops any remainder, so 505 becomes 50 and reads back as 500. In an
        /// unchecked context, values of 2560 and above wrap when cast to byte.
        /// </summary>
        public static byte TPOR2DTO(short pTPOR)
        {
            return (byte)(pTPOR / 10);
        }

        /// <summary>
        /// Integer division drops any remainder, so 302 becomes 60 and reads back as 300. In an
        /// unchecked context, values of 1280 and above wrap when cast to byte.
        /// </summary>
        public static byte PulseWidthToDTO(short pPulseWidth)
        {
            return (byte)(pPulseWidth / 5);
        }

        /// <summary>
        /// Fixed defaults. TPOR 500 and pulse width 300 go to the DTO as 50 and 60. Units,
        /// ExternalPower, VolumeType and AMRSerialNumber are not set and keep their type defaults
        /// (zero-valued enums, null string).
        /// </summary>
        public static EncoderConfig GetBackwardValues()
        {
            return new EncoderConfig
                       {
                           Format = Format.Back,
                           TPOR = 500,
                           Pulse2WWidth = 300,
                           Clock2WFreq = 60,
                           FvSenseThreshold = 11f,
                           BatteryAccessThreshold = 32000,

                           PointPosition = 0,
                           NumOfDigits = 8,
                           ManufacturerID = Manufacturer.Sensus,
                           FlowType = FlowType.Current,

                           UISendFlags = SendFlags.Volume
                       };
        }

        public string AMRSerialNumber { get; set; }

        public VolumeType VolumeType { get; set; }


        /// <summary>
        /// Split back into separate flow and volume units by UnitsConverter in ToSectionData and
        /// ToDTO.
        /// </summary>
        public DisplayUnit Units
        {
            get { return m_Units; }
            set { m_Units = value; }
        }

        public Manufacturer ManufacturerID { get; set; }

        /// <summary>
        /// Writes every property as a string key. Scaled and packed values are written in raw form,
        /// so the numbers match ToDTO rather than the properties.
        /// </summary>
        public SectionData ToSectionData()
        {
            SectionData resultSectionData = new SectionData(ConfigName);

            // The packed byte is what gets stored, and FromSectionData splits it again into
            // ExternalPower and Format.
            var powerConf = PowerFormatFrom(ExternalPower, Format);

            resultSectionData.Keys.AddKey(PowerFormatFieldName, powerConf.ToString(CultureInfo.InvariantCulture));
            resultSectionData.Keys.AddKey(TPORFieldName, TPOR2DTO(TPOR).ToString(CultureInfo.InvariantCulture));
            resultSectionData.Keys.AddKey(Clock2WFreqFieldName, Clock2WFreq.ToString(CultureInfo.InvariantCulture));
            resultSectionData.Keys.AddKey(FvSenseThresholdFieldName, FvSenseThreshold.ToString(CultureInfo.InvariantCulture));
            resultSectionData.Keys.AddKey(Pulse2WWidthFieldName, PulseWidthToDTO(Pulse2WWidth).ToString(CultureInfo.InvariantCulture));
            resultSectionData.Keys.AddKey(BatteryAccessThresholdFieldName, BatteryAccessThreshold.ToString(CultureInfo.InvariantCulture));
            resultSectionData.Keys.AddKey(PointPositionFieldName, PointPosition.ToString(CultureInfo.InvariantCulture));
            
            resultSectionData.Keys.AddKey(NumOfDigitsFieldName, NumOfDigits.ToString(CultureInfo.InvariantCulture));

            // ChangeType to the enum's own type code yields the boxed underlying integer, so
            // ToString writes the number rather than the member name. That is the form
            // FromSectionData reads back with int.TryParse.
            var temp = Convert.ChangeType(ManufacturerID, ManufacturerID.GetTypeCode());
            if (temp != null)
            {
                resultSectionData.Keys.AddKey(ManufacturerIDFieldName, temp.ToString());
            }

            // Units is split into its flow-rate part here and its volume part below, since the
            // section keeps them under separate keys.
            var flowUnit = UnitsConverter.FlowRateUnitsFromDisplayUnits(Units);
            var flowType = Convert.ChangeType(flowUnit, flowUnit.GetTypeCode());
            if (flowType != null)
            {
                resultSectionData.Keys.AddKey(FlowUnitFieldName, flowType.ToString());
            }

            var volumeUnit = UnitsConverter.VolumeUnitsFromDisplayUnits(Units);
            var volumeType = Convert.ChangeType(volumeUnit, volumeUnit.GetTypeCode());
            if (volumeType != null)
            {
                resultSectionData.Keys.AddKey(VolumeUnitFieldName, volumeType.ToString());
            }

            var sendFlags = Convert.ChangeType(UISendFlags, UISendFlags.GetTypeCode());
            if (sendFlags != null)
            {
                resultSectionData.Keys.AddKey(SendFlagsFieldName, sendFlags.ToString());
            }

            var tFlowType = Convert.ChangeType(FlowType, FlowType.GetTypeCode());
            if (tFlowType != null)
            {
                resultSectionData.Keys.AddKey(FlowTypeFieldName, tFlowType.ToString());
            }

            var tVolumeType = Convert.ChangeType(VolumeType, VolumeType.GetTypeCode());
            if (tVolumeType != null)
            {
                resultSectionData.Keys.AddKey(VolumeTypeFieldName, tVolumeType.ToString());
            }

            // AMRSerialNumber is written as is, with no conversion.
            resultSectionData.Keys.AddKey(AMRSerialNumbFieldName, AMRSerialNumber);
            return resultSectionData;
        }

        /// <summary>
        /// Each key is applied only if present and parseable; a missing or bad key leaves the
        /// current value unchanged. The order of the checks does not matter, because each key sets
        /// only its own property.
        /// </summary>
        public void FromSectionData(SectionData pSectionData)
        {
            byte configFieldByte;
            // One packed value sets two properties, so ExternalPower and Format always change
            // together or not at all.
            if (pSectionData.Keys[PowerFormatFieldName] != null && byte.TryParse(pSectionData.Keys[PowerFormatFieldName], out configFieldByte))
            {
                ExternalPower = PowerFromPowerFormat(configFieldByte);
                Format = FormatFromPowerFormat(configFieldByte);
            }

            // The stored raw byte is scaled by 10, so a stored 50 sets TPOR to 500.
            if (pSectionData.Keys[TPORFieldName] != null && byte.TryParse(pSectionData.Keys[TPORFieldName], out configFieldByte))
            {
                TPOR = TPORFromDTO(configFieldByte);
            }

            if (pSectionData.Keys[Clock2WFreqFieldName] != null && byte.TryParse(pSectionData.Keys[Clock2WFreqFieldName], out configFieldByte))
            {
                Clock2WFreq = configFieldByte;
            }

            float configFieldFloat;
            if (pSectionData.Keys[FvSenseThresholdFieldName] != null &&
                float.TryParse(pSectionData.Keys[FvSenseThresholdFieldName], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out configFieldFloat))
            {
                FvSenseThreshold = configFieldFloat;
            }

            // The stored raw byte is scaled by 5, so a stored 60 sets Pulse2WWidth to 300.
            if (pSectionData.Keys[Pulse2WWidthFieldName] != null && byte.TryParse(pSectionData.Keys[Pulse2WWidthFieldName], out configFieldByte))
            {
                Pulse2WWidth = PulseWidthFromDTO(configFieldByte);
            }

            ushort configFieldUshort;
            if (pSectionData.Keys[BatteryAccessThresholdFieldName] != null && ushort.TryParse(pSectionData.Keys[BatteryAccessThresholdFieldName], out configFieldUshort))
            {
                BatteryAccessThreshold = configFieldUshort;
            }

            if (pSectionData.Keys[PointPositionFieldName] != null && byte.TryParse(pSectionData.Keys[PointPositionFieldName], out configFieldByte))
            {
                PointPosition = configFieldByte;
            }

            if (pSectionData.Keys[NumOfDigitsFieldName] != null && byte.TryParse(pSectionData.Keys[NumOfDigitsFieldName], out configFieldByte))
            {
                NumOfDigits = configFieldByte;
            }

            // Enum.IsDefined rejects numbers that parse but name no Manufacturer member, keeping
            // the old value.
            int configFieldInt;
            if (pSectionData.Keys[ManufacturerIDFieldName] != null && int.TryParse(pSectionData.Keys[ManufacturerIDFieldName], out configFieldInt) &&
                Enum.IsDefined(typeof(Manufacturer), configFieldInt))
            {
                ManufacturerID = (Manufacturer) configFieldInt;
            }

            
            // Units is rebuilt only when both the flow and the volume unit keys are present and
            // defined. If either is missing or invalid, neither part changes.
            int flowUnitInt, volumeUnitInt;
            if (pSectionData.Keys[FlowUnitFieldName] != null && pSectionData.Keys[VolumeUnitFieldName] != null &&
                int.TryParse(pSectionData.Keys[FlowUnitFieldName], out flowUnitInt) && Enum.IsDefined(typeof(FlowUnit), flowUnitInt) &&
                int.TryParse(pSectionData.Keys[VolumeUnitFieldName], out volumeUnitInt) && Enum.IsDefined(typeof(ModulVolumeUnit), volumeUnitInt))
            {
                Units = UnitsConverter.ToDisplayUnit((FlowUnit)flowUnitInt, (ModulVolumeUnit)volumeUnitInt);
            }

            int sendFlagsInt;
            // Any combination of declared SendFlags bits is accepted; a value holding bits that no
            // declared flag uses is rejected and the old value is kept.
            if (pSectionData.Keys[SendFlagsFieldName] != null && int.TryParse(pSectionData.Keys[SendFlagsFieldName], out sendFlagsInt) &&
                FlagsExtensions.IsDefinedFlags<SendFlags>(sendFlagsInt))
            {
                UISendFlags = (SendFlags)sendFlagsInt;
            }

            int flowTypeInt;
            if (pSectionData.Keys[FlowTypeFieldName] != null && int.TryParse(pSectionData.Keys[FlowTypeFieldName], out flowTypeInt) &&
                Enum.IsDefined(typeof(FlowType), flowTypeInt))
            {
                FlowType = (FlowType)flowTypeInt;
            }

            int volumeTypeInt;
            if (pSectionData.Keys[VolumeTypeFieldName] != null && int.TryParse(pSectionData.Keys[VolumeTypeFieldName], out volumeTypeInt) &&
                Enum.IsDefined(typeof(VolumeType), volumeTypeInt))
            {
                VolumeType = (VolumeType)volumeTypeInt;
            }

            // Any present value, including an empty string, replaces the serial number.
            if (pSectionData.Keys[AMRSerialNumbFieldName] != null)
            {
                AMRSerialNumber = pSectionData.Keys[AMRSerialNumbFieldName];
            }
        }

        /// <summary>
        /// Packs the properties back into device form, inverting the scaling and splitting done in
        /// From. TPOR and pulse width lose any remainder not divisible by 10 or 5.
        /// </summary>
        public EncoderConfigurationDTO ToDTO()
        {
            return new EncoderConfigurationDTO
                       {
                           AMRSerialNumb = AMRSerialNumber,
                           FVSenseThreshold = FvSenseThreshold,
                           UCH2WClockFreq = Clock2WFreq,
                           UCH2WPulseWidth = PulseWidthToDTO(Pulse2WWidth),
                           UCHExtPowerAndEncFormat = PowerFormatFrom(ExternalPower, Format),
                           UCHFlowType = (byte)FlowType,
                           UCHFlowUnit = (byte)UnitsConverter.FlowRateUnitsFromDisplayUnits(Units),
                           UCHVolumeUnit = (byte)UnitsConverter.VolumeUnitsFromDisplayUnits(Units),
                           UCHManufacturerId = (byte)ManufacturerID,
                           UCHNumOfDigits = NumOfDigits,
                           UCHPointPosition = PointPosition,
                           UCHTPor = TPOR2DTO(TPOR),
                           UCHVolumeType = (byte)VolumeType,
                           UISendFlags = (ushort)UISendFlags,
                           USHBatteryAccessThreshold = BatteryAccessThreshold
                       };
        }

        /// <summary>
        /// Compares all 15 properties in order; the float threshold is compared exactly and the
        /// string by value. Both arguments must be non-null, otherwise a NullReferenceException is
        /// thrown.
        /// </summary>
        public static bool Equals(EncoderConfig obj1, EncoderConfig obj2)
        {
            return obj1.AMRSerialNumber == obj2.AMRSerialNumber &&
                   obj1.FvSenseThreshold == obj2.FvSenseThreshold &&
                   obj1.Clock2WFreq == obj2.Clock2WFreq &&
                   obj1.Pulse2WWidth == obj2.Pulse2WWidth &&
                   obj1.ExternalPower == obj2.ExternalPower &&
                   obj1.Format == obj2.Format &&
                   obj1.Units == obj2.Units &&
                   obj1.FlowType == obj2.FlowType &&
                   obj1.ManufacturerID == obj2.ManufacturerID &&
                   obj1.NumOfDigits == obj2.NumOfDigits &&
                   obj1.PointPosition == obj2.PointPosition &&
                   obj1.TPOR == obj2.TPOR &&
                   obj1.VolumeType == obj2.VolumeType &&
                   obj1.UISendFlags == obj2.UISendFlags &&
                   obj1.BatteryAccessThreshold == obj2.BatteryAccessThreshold;
        }

        public static bool NotEquals(EncoderConfig obj1, EncoderConfig obj2)
        {
            return !Equals(obj1, obj2);
        }
    }

    /// <summary>
    /// Pairs the encoder configuration with its alarm and counter parameters, which travel together
    /// in one DTO.
    /// </summary>
    public class EncoderConfigParams
    {
        /// <summary>
        /// Deep copy: both parts are rebuilt through their own copy constructors, so changing the
        /// copy leaves the source alone.
        /// </summary>
        public EncoderConfigParams(EncoderConfigParams pEncoderConfigParams)
        {
            EncoderConfiguration = new EncoderConfig(pEncoderConfigParams.EncoderConfiguration);
            EncoderParameters = new EncoderParams(pEncoderConfigParams.EncoderParameters);
        }

        private EncoderConfigParams()
        {
        }

        /// <summary>
        /// Each half is converted independently by its own From method.
        /// </summary>
        public static EncoderConfigParams From(EncoderConfigParamsDTO pEncoderConfigParamsDTO)
        {
            return new EncoderConfigParams
                       {
                           EncoderConfiguration = EncoderConfig.From(pEncoderConfigParamsDTO.EncoderConfigurationDTO),
                           EncoderParameters = EncoderParams.From(pEncoderConfigParamsDTO.EncoderParametersDTO)
                       };
        }

        public EncoderParams EncoderParameters { get; set; }

        public EncoderConfig EncoderConfiguration { get; set; }

        /// <summary>
        /// Both parts must be set, since each one's ToDTO is called.
        /// </summary>
        public EncoderConfigParamsDTO ToDTO()
        {
            return new EncoderConfigParamsDTO
                       {
                           EncoderConfigurationDTO = EncoderConfiguration.ToDTO(),
                           EncoderParametersDTO = EncoderParameters.ToDTO()
                       };
        }

        /// <summary>
        /// True only when both halves are equal; null arguments or null parts throw.
        /// </summary>
        public static bool Equals(EncoderConfigParams obj1, EncoderConfigParams obj2)
        {
            return EncoderConfig.Equals(obj1.EncoderConfiguration, obj2.EncoderConfiguration) &&
                   EncoderParams.Equals(obj1.EncoderParameters, obj2.EncoderParameters);
        }

        public static bool NotEquals(EncoderConfigParams obj1, EncoderConfigParams obj2)
        {
            return !Equals(obj1, obj2);
        }
    }

    /// <summary>
    /// Top-level encoder state made of configuration plus parameters, mode and pulses. Every
    /// conversion, copy and comparison is delegated to those three parts.
    /// </summary>
    public class EncoderInterface
    {
        public static EncoderInterface From(EncoderInterfaceDTO pEncoderInterfaceDTO)
        {
            return new EncoderInterface(pEncoderInterfaceDTO);
        }

        /// <summary>
        /// Delegates to Update, so building from a DTO and refreshing from one follow the same
        /// path.
        /// </summary>
        public EncoderInterface(EncoderInterfaceDTO pEncoderInterfaceDTO)
        {
            Update(pEncoderInterfaceDTO);
        }

        /// <summary>
        /// Deep copy through each part's copy constructor, so the new instance shares no mutable
        /// part objects with the source.
        /// </summary>
        public EncoderInterface(EncoderInterface pEncoderInterface)
        {
            EncoderConfigParams = new EncoderConfigParams(pEncoderInterface.EncoderConfigParams);
            EncoderMode = new EncoderMode(pEncoderInterface.EncoderMode);
            EncoderPulses = new EncoderPulses(pEncoderInterface.EncoderPulses);
        }

        public EncoderPulses EncoderPulses
        {
            get; set;
        }

        public EncoderMode EncoderMode
        {
            get; set;
        }

        public EncoderConfigParams EncoderConfigParams
        {
            get; set;
        }

        /// <summary>
        /// All three parts must be non-null for this to succeed.
        /// </summary>
        public EncoderInterfaceDTO ToDTO()
        {
            return new EncoderInterfaceDTO
                       {
                           EncoderConfigParamsDTO = EncoderConfigParams.ToDTO(),
                           EncoderModeDTO = this.EncoderMode.ToDTO(),
                           EncoderPulsesDTO = this.EncoderPulses.ToDTO()
                       };
        }

        /// <summary>
        /// Replaces all three parts with new objects instead of changing the existing ones, so
        /// references to the old parts keep their earlier values.
        /// </summary>
        public void Update(EncoderInterfaceDTO pEncoderInterfaceDTO)
        {
            this.EncoderConfigParams = DataObjects.EncoderConfigParams.From(pEncoderInterfaceDTO.EncoderConfigParamsDTO);
            this.EncoderMode = DataObjects.EncoderMode.From(pEncoderInterfaceDTO.EncoderModeDTO);
            this.EncoderPulses = DataObjects.EncoderPulses.From(pEncoderInterfaceDTO.EncoderPulsesDTO);
        }

        /// <summary>
        /// Short-circuits on the first part that differs; configuration and parameters are checked
        /// before mode and pulses.
        /// </summary>
        public static bool Equals(EncoderInterface obj1, EncoderInterface obj2)
        {
            return DataObjects.EncoderConfigParams.Equals(obj1.EncoderConfigParams, obj2.EncoderConfigParams) &&
                   DataObjects.EncoderMode.Equals(obj1.EncoderMode, obj2.EncoderMode) &&
                   DataObjects.EncoderPulses.Equals(obj1.EncoderPulses, obj2.EncoderPulses);
        }

        public static bool NotEquals(EncoderInterface obj1, EncoderInterface obj2)
        {
            return !Equals(obj1, obj2);
        }
    }

    /// <summary>
    /// Holds a single mode value, stored in the DTO under UCHEncoderOutPulses and in the section
    /// under the key "Mode".
    /// </summary>
    public class EncoderMode : IConfigurationSupport
    {
        public const string ConfigName = "Comm_Encoder_Mode";

        public const string EncoderModeFieldName = "Mode";

        public EncoderMode(EncoderMode pEncoderMode)
        {
            EncoderModeType = pEncoderMode.EncoderModeType;
        }

        public EncoderMode(EncoderModeType type)
        {
            EncoderModeType = type;
        }

        /// <summary>
        /// Casts the raw byte without checking that it names a defined EncoderModeType, unlike
        /// FromSectionData.
        /// </summary>
        public static EncoderMode From(EncoderModeDTO pEncoderModeDTO)
        {
            return new EncoderMode((EncoderModeType)pEncoderModeDTO.UCHEncoderOutPulses);
        }

        public EncoderModeType EncoderModeType { get; set; }

        public SectionData ToSectionData()
        {
            SectionData resultSectionData = new SectionData(ConfigName);

            // Writes the underlying number, which FromSectionData parses back as an int.
            var tempEncoderMode = Convert.ChangeType(EncoderModeType, EncoderModeType.GetTypeCode());
            if (tempEncoderMode != null)
            {
                resultSectionData.Keys.AddKey(EncoderModeFieldName, tempEncoderMode.ToString());
            }

            return resultSectionData;
        }

        /// <summary>
        /// Leaves the mode unchanged when the key is missing, does not parse, or names no defined
        /// EncoderModeType.
        /// </summary>
        public void FromSectionData(SectionData pSectionData)
        {
            int configFieldInt;
            if (pSectionData.Keys[EncoderModeFieldName] != null && int.TryParse(pSectionData.Keys[EncoderModeFieldName], out configFieldInt) &&
                Enum.IsDefined(typeof(EncoderModeType), configFieldInt))
            {
                EncoderModeType = (EncoderModeType)configFieldInt;
            }
        }

        public EncoderModeDTO ToDTO()
        {
            return new EncoderModeDTO
                       {
                           UCHEncoderOutPulses = (byte)EncoderModeType
                       };
        }

        /// <summary>
        /// Compares only the mode value; both arguments must be non-null.
        /// </summary>
        public static bool Equals(EncoderMode obj1, EncoderMode obj2)
        {
            return obj1.EncoderModeType == obj2.EncoderModeType;
        }

        public static bool NotEquals(EncoderMode obj1, EncoderMode obj2)
        {
            return !Equals(obj1, obj2);
        }
    }

    /// <summary>
    /// Alarm schedule and counter settings. Each alarm time is stored in the section as separate
    /// hour and minute keys, while the DTO carries whole time objects.
    /// </summary>
    public class EncoderParams : IConfigurationSupport
    {
        public const string ConfigName = "Comm_Encoder_Param";

        public const string EachAlarmMinutesFieldName = "EachAlarmMinutes";
        public const string FirstAlarmHourFieldName = "FirstAlarmHour";
        public const string FirstAlarmMinuteFieldName = "FirstAlarmMinute";
        public const string SecondAlarmsHourFieldName = "SecondAlarmHour";
        public const string SecondAlarmMinuteFieldName = "SecondAlarmMinute";
        public const string AlarmsDisEnFieldName = "AlarmsDisEn";
        public const string CounterTypeFieldName = "CounterType";
        public const string ResolutionFieldName = "Resolution";
        public const string TimeUpdateModeFieldName = "TimeUpdateMode";

        /// <summary>
        /// Rebuilds both alarm times through the RTCTime copy constructor so the copy does not
        /// share them with the source.
        /// </summary>
        public EncoderParams(EncoderParams pEncoderParams)
        {
            EachAlarmMinutes = pEncoderParams.EachAlarmMinutes;
            FirstAlarm = new RTCTime(pEncoderParams.FirstAlarm);
            SecondAlarm = new RTCTime(pEncoderParams.SecondAlarm);
            AlarmsDisEn = pEncoderParams.AlarmsDisEn;
            CounterType = pEncoderParams.CounterType;
            Resolution = pEncoderParams.Resolution;
            TimeUpdateMode = pEncoderParams.TimeUpdateMode;
        }

        private EncoderParams()
        {
        }

        /// <summary>
        /// Enum values are cast from the raw bytes without range checks; the alarm times are
        /// converted by RTCTime.From.
        /// </summary>
        public static EncoderParams From(EncoderParametersDTO pEncoderParams)
        {
            return new EncoderParams
                       {
                           EachAlarmMinutes = pEncoderParams.EachAlarmMinutes,
                           FirstAlarm = RTCTime.From(pEncoderParams.FirstAlarm),
                           SecondAlarm = RTCTime.From(pEncoderParams.SecondAlarm),

                           AlarmsDisEn = (AlarmDef)pEncoderParams.UCHAlarmsDisEn,
                           CounterType = (CounterType)pEncoderParams.UCHCounterType,
                           Resolution = (Resolution)pEncoderParams.UCHResolution,
                           TimeUpdateMode = (UpdateMode)pEncoderParams.USHTimeUpdateMode
                       };
        }

        public UpdateMode TimeUpdateMode { get; set; }

        public Resolution Resolution { get; set; }

        public CounterType CounterType { get; set; }

        public AlarmDef AlarmsDisEn { get; set; }

        public RTCTime SecondAlarm { get; set; }

        public RTCTime FirstAlarm { get; set; }

        public byte EachAlarmMinutes { get; set; }

        /// <summary>
        /// Enums are written as their underlying numbers, like EncoderConfig.ToSectionData. Each
        /// alarm is split into hour and minute keys, and any other RTCTime state is not written.
        /// </summary>
        public SectionData ToSectionData()
        {
            SectionData resultSectionData = new SectionData(ConfigName);

            var tUpdMode = Convert.ChangeType(TimeUpdateMode, TimeUpdateMode.GetTypeCode());
            if (tUpdMode != null)
            {
                resultSectionData.Keys.AddKey(TimeUpdateModeFieldName, tUpdMode.ToString());
            }
            resultSectionData.Keys.AddKey(EachAlarmMinutesFieldName, EachAlarmMinutes.ToString(CultureInfo.InvariantCulture));
            resultSectionData.Keys.AddKey(FirstAlarmHourFieldName, FirstAlarm.Hours.ToString(CultureInfo.InvariantCulture));
            resultSectionData.Keys.AddKey(FirstAlarmMinuteFieldName, FirstAlarm.Mintues.ToString(CultureInfo.InvariantCulture));
            resultSectionData.Keys.AddKey(SecondAlarmsHourFieldName, SecondAlarm.Hours.ToString(CultureInfo.InvariantCulture));
            resultSectionData.Keys.AddKey(SecondAlarmMinuteFieldName, SecondAlarm.Mintues.ToString(CultureInfo.InvariantCulture));

            var tCounterType = Convert.ChangeType(CounterType, CounterType.GetTypeCode());
            if (tCounterType != null)
            {
                resultSectionData.Keys.AddKey(CounterTypeFieldName, tCounterType.ToString());
            }

            var tAlarmsDisEn = Convert.ChangeType(AlarmsDisEn, AlarmsDisEn.GetTypeCode());
            if (tAlarmsDisEn != null)
            {
                resultSectionData.Keys.AddKey(AlarmsDisEnFieldName, tAlarmsDisEn.ToString());
            }

            var tResolution = Convert.ChangeType(Resolution, Resolution.GetTypeCode());
            if (tResolution != null)
            {
                resultSectionData.Keys.AddKey(ResolutionFieldName, tResolution.ToString());
            }

            return resultSectionData;
        }

        /// <summary>
        /// Applies only keys that are present and valid, and keeps prior values otherwise.
        /// </summary>
        public void FromSectionData(SectionData pSectionData)
        {
            byte configFieldByte, configFieldByte2;

            int configFieldInt;
            if (pSectionData.Keys[TimeUpdateModeFieldName] != null && int.TryParse(pSectionData.Keys[TimeUpdateModeFieldName], out configFieldInt) &&
                Enum.IsDefined(typeof(UpdateMode), configFieldInt))
            {
                TimeUpdateMode = (UpdateMode)configFieldInt;
            }

            byte configFieldByte1;
            if (pSectionData.Keys[EachAlarmMinutesFieldName] != null && byte.TryParse(pSectionData.Keys[EachAlarmMinutesFieldName], out configFieldByte1))
                EachAlarmMinutes = configFieldByte1;

            // An alarm time is replaced only when both its hour and minute keys parse, so a
            // half-written pair leaves the old time in place. The new time is always built with
            // DayLightMode.Disable, whatever mode the previous time had.
            if (pSectionData.Keys[FirstAlarmHourFieldName] != null && pSectionData.Keys[FirstAlarmMinuteFieldName] != null &&
                byte.TryParse(pSectionData.Keys[FirstAlarmHourFieldName], out configFieldByte) && byte.TryParse(pSectionData.Keys[FirstAlarmMinuteFieldName], out configFieldByte2))
            {
                FirstAlarm = new RTCTime(configFieldByte, configFieldByte2, DayLightMode.Disable);
            }

            if (pSectionData.Keys[SecondAlarmsHourFieldName] != null && pSectionData.Keys[SecondAlarmMinuteFieldName] != null &&
                byte.TryParse(pSectionData.Keys[SecondAlarmsHourFieldName], out configFieldByte) && byte.TryParse(pSectionData.Keys[SecondAlarmMinuteFieldName], out configFieldByte2))
            {
                SecondAlarm = new RTCTime(configFieldByte, configFieldByte2, DayLightMode.Disable);
            }

            int tempConfigFieldInt;
            if (pSectionData.Keys[CounterTypeFieldName] != null && int.TryParse(pSectionData.Keys[CounterTypeFieldName], out tempConfigFieldInt) &&
                Enum.IsDefined(typeof(CounterType), tempConfigFieldInt))
            {
                CounterType = (CounterType)tempConfigFieldInt;
            }

            // As with SendFlags, any combination of declared AlarmDef bits is accepted.
            if (pSectionData.Keys[AlarmsDisEnFieldName] != null && int.TryParse(pSectionData.Keys[AlarmsDisEnFieldName], out tempConfigFieldInt) &&
                FlagsExtensions.IsDefinedFlags<AlarmDef>(tempConfigFieldInt))
            {
                AlarmsDisEn = (AlarmDef)tempConfigFieldInt;
            }

            if (pSectionData.Keys[ResolutionFieldName] != null && int.TryParse(pSectionData.Keys[ResolutionFieldName], out tempConfigFieldInt) &&
                Enum.IsDefined(typeof(Resolution), tempConfigFieldInt))
            {
                Resolution = (Resolution) tempConfigFieldInt;
            }
        }

        /// <summary>
        /// Casts each enum back to a byte, and hands the alarm times to RTCTime.ToDTO.
        /// </summary>
        public EncoderParametersDTO ToDTO()
        {
            return new EncoderParametersDTO
                       {
                           EachAlarmMinutes = this.EachAlarmMinutes,
                           FirstAlarm = this.FirstAlarm.ToDTO(),
                           SecondAlarm = this.SecondAlarm.ToDTO(),

                           UCHAlarmsDisEn = (byte)AlarmsDisEn,
                           UCHCounterType = (byte)CounterType,
                           UCHResolution = (byte)Resolution,
                           USHTimeUpdateMode = (byte)TimeUpdateMode
                       };
        }

        /// <summary>
        /// Alarm times are compared through RTCTime.Equals and the rest by value; both arguments
        /// must be non-null.
        /// </summary>
        public static bool Equals(EncoderParams obj1, EncoderParams obj2)
        {
            return obj1.EachAlarmMinutes == obj2.EachAlarmMinutes &&
                   RTCTime.Equals(obj1.FirstAlarm, obj2.FirstAlarm) &&
                   RTCTime.Equals(obj1.SecondAlarm, obj2.SecondAlarm) &&
                   obj1.AlarmsDisEn == obj2.AlarmsDisEn &&
                   obj1.CounterType == obj2.CounterType &&
                   obj1.Resolution == obj2.Resolution &&
                   obj1.TimeUpdateMode == obj2.TimeUpdateMode;
        }

        public static bool NotEquals(EncoderParams obj1, EncoderParams obj2)
        {
            return !Equals(obj1, obj2);
        }
    }
}

/*
 * Holds the M-Bus communication settings and converts them between three forms: the device DTO
 * (From and ToDTO), an INI section named Comm_Mbus_Cfg (ToSectionData and FromSectionData), and
 * copies. The DTO's single mode byte is split into PollingPeriod (low seven bits) and WorkingMode
 * (bit 7) on the way in and recombined on the way out. The separate flow and volume unit codes are
 * folded into one Units value through UnitsConverter. Parity and the alarm status word travel only
 * through the DTO and copies, so FromSectionData keeps whatever values the instance already had.
 */
using Octave.WaterMeter.MeterLogic.Converters;
using System;
using System.Globalization;
using IniParser.Model;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public class MbusConfig : IConfigurationSupport
    {
        public const string ConfigName = "Comm_Mbus_Cfg";
        public const string SlaveAddressFieldName = "SlaveAddress";
        public const string BaudRateFieldName = "BaudRate";
        public const string ProtocolModeFieldName = "ProtocolMode";
        public const string FlowUnitFieldName = "FlowUnit";
        public const string VolumeUnitFieldName = "VolumeUnit";
        public const string FlowResolutionFieldName = "FlowResolution";
        public const string VolumeResolutionFieldName = "VolumeResolution";
        public const string MeterIDFieldName = "MeterID";

        /// <summary>
        /// These two values are carried through untouched so that ToDTO can send back what From
        /// received; they have no public property and never appear in the INI section.
        /// </summary>
        private byte m_parity;
        private ushort m_octaveAlarmStatus;

        /// <summary>
        /// Copies every stored value, including the private parity and alarm status, so Equals on
        /// the copy and its source is true; pMbusConfig must not be null.
        /// </summary>
        public MbusConfig(MbusConfig pMbusConfig) 
        {
            m_parity = pMbusConfig.m_parity;
            m_octaveAlarmStatus = pMbusConfig.m_octaveAlarmStatus;
            SlaveAddress = pMbusConfig.SlaveAddress;
            BaudRate = pMbusConfig.BaudRate;
            AMRSerialNumb = pMbusConfig.AMRSerialNumb;
            VolumeResolution = pMbusConfig.VolumeResolution;
            FlowResolution = pMbusConfig.FlowResolution;
            Units = pMbusConfig.Units;
            PollingPeriod = pMbusConfig.PollingPeriod;
            WorkingMode = pMbusConfig.WorkingMode;
        }

        /// <summary>
        /// Private, so instances come from From or the copy constructor; FromSectionData only
        /// overwrites fields and therefore needs an instance built one of those ways.
        /// </summary>
        private MbusConfig()
        {
        }

        /// <summary>
        /// The enum casts do not check that the raw numbers are defined members. The mode byte is
        /// split here: for UCHMode 0x85 (133), PollingPeriod is 133 &amp; 0x7f = 5 and WorkingMode
        /// is (133 &gt;&gt; 7) &amp; 1 = 1.
        /// </summary>
        public static MbusConfig From(ModbusMbusConfigurationDTO pMbusConfig)
        {
            return new MbusConfig
            {
                m_parity = pMbusConfig.UCHParity,
                m_octaveAlarmStatus = pMbusConfig.UShOctaveAlarmStatus,
                SlaveAddress = pMbusConfig.UCHSlaveAddress,
                BaudRate = (MbusBaudRate)pMbusConfig.UNTBaudRate,
                AMRSerialNumb = pMbusConfig.AMRSerialNumb,
                VolumeResolution = (MbusFlowResolution)pMbusConfig.UCHVolumeResolution,
                FlowResolution = (MbusFlowResolution)pMbusConfig.UCHFlowResolution,
                Units = (MbusDisplayUnit)UnitsConverter.ToDisplayUnit((FlowUnit)pMbusConfig.UCHFlowUnit, (ModulVolumeUnit)pMbusConfig.UCHVolumeUnit),
                PollingPeriod = (byte)(pMbusConfig.UCHMode & 0x7f),
                WorkingMode = (ModbusMbusWorkMode)((pMbusConfig.UCHMode >> 7) & 0x01)
            };
        }

        public byte SlaveAddress { get; set; }
        public MbusBaudRate BaudRate { get; set; }
        public MbusDisplayUnit Units { get; set; }
        public MbusFlowResolution FlowResolution { get; set; }
        public MbusFlowResolution VolumeResolution { get; set; }
        public string AMRSerialNumb { get; set; }
        public ModbusMbusWorkMode WorkingMode { get; set; }
        public byte PollingPeriod { get; set; }

        /// <summary>
        /// Convert.ChangeType with an enum's own type code yields its underlying integer, so the
        /// keys hold numbers rather than member names, and FromSectionData parses those numbers
        /// back with Int32.TryParse.
        /// </summary>
        public SectionData ToSectionData()
        {
            SectionData ans = new SectionData(ConfigName);
            ans.Keys.AddKey(SlaveAddressFieldName, SlaveAddress.ToString(CultureInfo.InvariantCulture));
            object convBaud = Convert.ChangeType(BaudRate, BaudRate.GetTypeCode());
            if (convBaud != null)
                ans.Keys.AddKey(BaudRateFieldName, convBaud.ToString());

            // Packs the byte the way From unpacks it: PollingPeriod 5 with WorkingMode 1 gives 5 |
            // 128 = 133. Only periods 0–127 round-trip, since bit 7 belongs to WorkingMode.
            byte mode = PollingPeriod;
            mode |= (byte)((byte)WorkingMode << 7);
            ans.Keys.AddKey(ProtocolModeFieldName, mode.ToString(CultureInfo.InvariantCulture));

            // Units is split back into the two codes the section stores, and FromSectionData needs
            // both keys to rebuild Units.
            FlowUnit conFU = UnitsConverter.FlowRateUnitsFromDisplayUnits((DisplayUnit)Units);
            object convFU = Convert.ChangeType(conFU, conFU.GetTypeCode());
            if (convFU != null)
                ans.Keys.AddKey(FlowUnitFieldName, convFU.ToString());

            ModulVolumeUnit conVU = UnitsConverter.VolumeUnitsFromDisplayUnits((DisplayUnit)Units);
            object convVU = Convert.ChangeType(conVU, conVU.GetTypeCode());
            if (convVU != null)
                ans.Keys.AddKey(VolumeUnitFieldName, convVU.ToString());

            object convFres = Convert.ChangeType(FlowResolution, FlowResolution.GetTypeCode());
            if (convFres != null)
                ans.Keys.AddKey(FlowResolutionFieldName, convFres.ToString());

            object convVres = Convert.ChangeType(VolumeResolution, VolumeResolution.GetTypeCode());
            if (convVres != null)
                ans.Keys.AddKey(VolumeResolutionFieldName, convVres.ToString());

            ans.Keys.AddKey(MeterIDFieldName, AMRSerialNumb);
            

            return ans;
        }

        /// <summary>
        /// Overlays the section key by key. A key that is missing, fails to parse, or names an
        /// undefined enum value leaves its property unchanged, so a partial section keeps the
        /// current settings. Byte keys reject values outside 0–255, such as "300".
        /// </summary>
        public void FromSectionData(SectionData pSectionData)
        {
            byte sSlave = 0;
            // First element - SlaveAddress
            if (pSectionData.Keys[SlaveAddressFieldName] != null && Byte.TryParse(pSectionData.Keys[SlaveAddressFieldName], out sSlave))
            {
                SlaveAddress = sSlave;
            }

            int sBaud;
            // Second element - BaudRate
            if (pSectionData.Keys[BaudRateFieldName] != null && Int32.TryParse(pSectionData.Keys[BaudRateFieldName], out sBaud)
                        && Enum.IsDefined(typeof(MbusBaudRate), sBaud))
            {
                BaudRate = (MbusBaudRate)sBaud;
            }
            
            
            // One ProtocolMode byte supplies both PollingPeriod and WorkingMode, mirroring the
            // packing in ToSectionData.
            byte mode;
            // Third element - ProtocolMode
            if (pSectionData.Keys[ProtocolModeFieldName] != null && Byte.TryParse(pSectionData.Keys[ProtocolModeFieldName], out mode))
            {
                PollingPeriod = (byte)(mode & 0x7f);
                WorkingMode = (ModbusMbusWorkMode)((mode >> 7) & 0x01);
            }

            // Forth element - FlowUnit
            // Fifth element - VolumeUnit
            int sFlowRateUnit, sVolumeUnits;
            // Units changes only when both the flow unit and the volume unit parse and are
            // defined, because UnitsConverter combines the pair into one display unit.
            if (pSectionData.Keys[FlowUnitFieldName] != null && pSectionData.Keys[VolumeUnitFieldName] != null
                && Int32.TryParse(pSectionData.Keys[FlowUnitFieldName], out sFlowRateUnit) && Enum.IsDefined(typeof(FlowUnit), sFlowRateUnit)
                && Int32.TryParse(pSectionData.Keys[VolumeUnitFieldName], out sVolumeUnits) && Enum.IsDefined(typeof(ModulVolumeUnit), sVolumeUnits))
            {
                Units = (MbusDisplayUnit)UnitsConverter.ToDisplayUnit((FlowUnit)sFlowRateUnit, (ModulVolumeUnit)sVolumeUnits);
            }

            // Sixth element - FlowResolution
            int sFlowResolution;
            if (pSectionData.Keys[FlowResolutionFieldName] != null && Int32.TryParse(pSectionData.Keys[FlowResolutionFieldName], out sFlowResolution)
                && Enum.IsDefined(typeof(MbusFlowResolution), sFlowResolution))
            {
                FlowResolution = (MbusFlowResolution)sFlowResolution;
            }

            // Seventh element - VolumeResolution
            int sVolumeResolution;
            // VolumeResolution is checked against MbusFlowResolution, the same enum used for
            // FlowResolution.
            if (pSectionData.Keys[VolumeResolutionFieldName] != null && Int32.TryParse(pSectionData.Keys[VolumeResolutionFieldName], out sVolumeResolution)
                && Enum.IsDefined(typeof(MbusFlowResolution), sVolumeResolution))
            {
                VolumeResolution = (MbusFlowResolution)sVolumeResolution;
            }

            // Eighth element - MeterID
            if (pSectionData.Keys[MeterIDFieldName] != null)
            {
                AMRSerialNumb = pSectionData.Keys[MeterIDFieldName];
            }
        }

        /// <summary>
        /// Includes the preserved parity and alarm status. UCHMode starts as PollingPeriod, and the
        /// following step ORs WorkingMode into bit 7, giving the same byte that From splits.
        /// </summary>
        public ModbusMbusConfigurationDTO ToDTO()
        {
            ModbusMbusConfigurationDTO retVal = new ModbusMbusConfigurationDTO
            {
                UShOctaveAlarmStatus = m_octaveAlarmStatus,
                UCHParity = m_parity,
                UCHSlaveAddress = SlaveAddress,
                UNTBaudRate = (uint)BaudRate,
                UCHFlowUnit = (byte)UnitsConverter.FlowRateUnitsFromDisplayUnits((DisplayUnit)Units),
                UCHVolumeUnit = (byte)UnitsConverter.VolumeUnitsFromDisplayUnits((DisplayUnit)Units),
                UCHFlowResolution = (byte)FlowResolution,
                UCHVolumeResolution = (byte)VolumeResolution,
                AMRSerialNumb = AMRSerialNumb,
                UCHMode = PollingPeriod
            };

            retVal.UCHMode = (byte)(retVal.UCHMode | (byte)((byte)WorkingMode << 7));
            return retVal;
        }
    
        /// <summary>
        /// Compares all ten stored values, including the private parity and alarm status;
        /// AMRSerialNumb uses string value equality. Both arguments must be non-null, because their
        /// members are read directly.
        /// </summary>
        public static bool Equals(MbusConfig obj1, MbusConfig obj2)
        {
            return (obj1.m_parity == obj2.m_parity) && (obj1.m_octaveAlarmStatus == obj2.m_octaveAlarmStatus) &&
                 (obj1.SlaveAddress == obj2.SlaveAddress) && (obj1.BaudRate == obj2.BaudRate) &&
                 (obj1.AMRSerialNumb == obj2.AMRSerialNumb) && (obj1.VolumeResolution == obj2.VolumeResolution) &&
                 (obj1.FlowResolution == obj2.FlowResolution) && (obj1.Units == obj2.Units) &&
                 (obj1.PollingPeriod == obj2.PollingPeriod) && (obj1.WorkingMode == obj2.WorkingMode);
        }

        public static bool NotEquals(MbusConfig obj1, MbusConfig obj2)
        {
            return !Equals(obj1, obj2);
        }
    }
}

/*
 * Holds Modbus communication settings and converts them between ModbusMbusConfigurationDTO, the
 * INI section "Comm_Modbus_Cfg" and this object. Two DTO fields pack several values.
 * UShOctaveAlarmStatus carries the stop bit in bit 15, and UCHMode carries the polling period in
 * bits 0–6 and the working mode in bit 7. From unpacks these fields and ToDTO packs them again.
 * The INI section keeps the mode byte packed under "ProtocolMode" but stores the stop bit under
 * its own key. Units is a single DisplayUnit here, but in both the DTO and the INI section
 * UnitsConverter splits it into a flow unit and a volume unit.
 */
using System;
using System.Globalization;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.WaterMeter.MeterLogic.Converters;
using IniParser.Model;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public class ModbusConfig : IConfigurationSupport
    {
        /// <summary>
        /// Copies all eleven properties. A new property must also be added here, in From, ToDTO,
        /// both section methods and Equals.
        /// </summary>
        public ModbusConfig(ModbusConfig pModbusConfig)
        {
            SlaveAddress = pModbusConfig.SlaveAddress;
            BaudRate = pModbusConfig.BaudRate;
            Parity = pModbusConfig.Parity;
            Units = pModbusConfig.Units;
            AMRSerialNumb = pModbusConfig.AMRSerialNumb;
            FlowResolution = pModbusConfig.FlowResolution;
            VolumeResolution = pModbusConfig.VolumeResolution;
            OctaveAlarmStatus = pModbusConfig.OctaveAlarmStatus;
            StopBit = pModbusConfig.StopBit;
            PollingPeriod = pModbusConfig.PollingPeriod;
            WorkingMode = pModbusConfig.WorkingMode;

        }

        /// <summary>
        /// Only reachable through From, which fills the properties with an object initializer.
        /// </summary>
        private ModbusConfig() { }

        /// <summary>
        /// Every DTO number is cast into its enum without a check. The same UShOctaveAlarmStatus
        /// feeds both OctaveAlarmStatus and StopBit. For example, UCHMode 138 (0x8A) gives
        /// PollingPeriod 138 &amp; 127 = 10 and WorkingMode (138 &gt;&gt; 7) &amp; 1 = 1. A status
        /// of 0x8000 gives StopBit 1.
        /// </summary>
        public static ModbusConfig From(ModbusMbusConfigurationDTO pModbusConfig)
        {
            return new ModbusConfig
            {
                SlaveAddress = pModbusConfig.UCHSlaveAddress,
                BaudRate = (ModbusBaudRate) pModbusConfig.UNTBaudRate,
                Parity = (ModbusParity) pModbusConfig.UCHParity,
                Units = UnitsConverter.ToDisplayUnit((FlowUnit) pModbusConfig.UCHFlowUnit,
                    (ModulVolumeUnit) pModbusConfig.UCHVolumeUnit),
                AMRSerialNumb = pModbusConfig.AMRSerialNumb,
                FlowResolution = (Resolution) pModbusConfig.UCHFlowResolution,
                VolumeResolution = (Resolution) pModbusConfig.UCHVolumeResolution,
                OctaveAlarmStatus = ModbusMbusAlarmStatus.AlarmStatusFromData(pModbusConfig.UShOctaveAlarmStatus),
                StopBit = (ModbusStopBit) (pModbusConfig.UShOctaveAlarmStatus >> 15),
                PollingPeriod = (byte) (pModbusConfig.UCHMode & 127),
                WorkingMode = (ModbusMbusWorkMode) ((pModbusConfig.UCHMode >> 7) & 1)
            };
        }

        #region fields

        public const string ConfigName = "Comm_Modbus_Cfg";
        public const string SlaveAddressFieldName = "SlaveAddress";
        public const string BaudRateFieldName = "BaudRate";
        public const string ParityFieldName = "Parity";
        public const string FlowUnitFieldName = "FlowUnit";
        public const string VolumeUnitFieldName = "VolumeUnit";
        public const string FlowResolutionFieldName = "FlowResolution";
        public const string VolumeResolutionFieldName = "VolumeResolution";
        public const string MeterIDFieldName = "MeterID";
        /// <summary>
        /// This INI key holds only the stop bit's numeric value, not the alarm status.
        /// </summary>
        public const string StopBitName = "usOctaveAlarmStatus";
        public const string ProtocolModeFieldName = "ProtocolMode";
        #endregion

        #region Properties

        public byte SlaveAddress { get; set; }
        public ModbusBaudRate BaudRate { get; set; }
        public ModbusParity Parity { get; set; }
        public DisplayUnit Units { get; set; }
        public Resolution FlowResolution { get; set; }
        public Resolution VolumeResolution { get; set; }
        public string AMRSerialNumb { get; set; }
        /// <summary>
        /// Exchanged only with the DTO. Neither ToSectionData nor FromSectionData touches it, so a
        /// section round trip leaves it as it was.
        /// </summary>
        public string OctaveAlarmStatus { get; set; }
        public ModbusStopBit StopBit { get; set; }
        public ModbusMbusWorkMode WorkingMode { get; set; }
        public byte PollingPeriod { get; set; }

        #endregion

        #region Public Methods

        public SectionData ToSectionData()
        {
            var sectionData = new SectionData(ConfigName);
            sectionData.Keys.AddKey(SlaveAddressFieldName, SlaveAddress.ToString(CultureInfo.InvariantCulture));
            // Converts the enum to its underlying integer so that the INI value is numeric. The
            // same pattern follows for each enum below.
            var bautRateValue = Convert.ChangeType(BaudRate, BaudRate.GetTypeCode());
            if (bautRateValue != null)
            {
                sectionData.Keys.AddKey(BaudRateFieldName, bautRateValue.ToString());
            }
            var parityValue = Convert.ChangeType(Parity, Parity.GetTypeCode());
            if (parityValue != null)
            {
                sectionData.Keys.AddKey(ParityFieldName, parityValue.ToString());
            }
            // Packs the period into bits 0–6 and the mode into bit 7. For example, period 10 and
            // mode 1 give 10 | 128 = 138. PollingPeriod must stay within 0–127, or its bit 7
            // merges with the mode bit.
            byte protocolMode = PollingPeriod;
            protocolMode |= (byte)((byte)WorkingMode << 7);
            sectionData.Keys.AddKey(ProtocolModeFieldName, protocolMode.ToString(CultureInfo.InvariantCulture));

            // The single DisplayUnit is split into its flow part here and its volume part below.
            // The converter is called twice, once for the value and once for its type code.
            var flowUnitsValue = Convert.ChangeType(UnitsConverter.FlowRateUnitsFromDisplayUnits(Units), UnitsConverter.FlowRateUnitsFromDisplayUnits(Units).GetTypeCode());
            if (flowUnitsValue != null)
            {
                sectionData.Keys.AddKey(FlowUnitFieldName, flowUnitsValue.ToString());
            }
            var volumeUnitsValue = Convert.ChangeType(UnitsConverter.VolumeUnitsFromDisplayUnits(Units), UnitsConverter.VolumeUnitsFromDisplayUnits(Units).GetTypeCode());
            if (volumeUnitsValue != null)
            {
                sectionData.Keys.AddKey(VolumeUnitFieldName, volumeUnitsValue.ToString());
            }
            var flowResolutionValue = Convert.ChangeType(FlowResolution, FlowResolution.GetTypeCode());
            if (flowResolutionValue != null)
            {
                sectionData.Keys.AddKey(FlowResolutionFieldName, flowResolutionValue.ToString());
            }
            var volumeResolutionValue = Convert.ChangeType(VolumeResolution, VolumeResolution.GetTypeCode());
            if (volumeResolutionValue != null)
            {
                sectionData.Keys.AddKey(VolumeResolutionFieldName, volumeResolutionValue.ToString());
            }
            // The serial number is written as raw text, with no formatting.
            sectionData.Keys.AddKey(MeterIDFieldName, AMRSerialNumb);
            var stopbitValue = Convert.ChangeType(StopBit, StopBit.GetTypeCode());
            if (stopbitValue != null)
            {
                sectionData.Keys.AddKey(StopBitName, stopbitValue.ToString());
            }

            return sectionData;
        }

        /// <summary>
        /// Each key is applied on its own. A missing key, an unparsable value or an undefined enum
        /// value keeps the current property, so a partial section only updates what it contains.
        /// </summary>
        public void FromSectionData(SectionData pSectionData)
        {
            byte slaveAddressValue;
            // byte.TryParse rejects anything outside 0–255, so such an address is ignored.
            if (pSectionData.Keys[SlaveAddressFieldName] != null && byte.TryParse(pSectionData.Keys[SlaveAddressFieldName], out slaveAddressValue))
            {
                SlaveAddress = slaveAddressValue;
            }
            int baudRateValue;
            if (pSectionData.Keys[BaudRateFieldName] != null && int.TryParse(pSectionData.Keys[BaudRateFieldName], out baudRateValue) && Enum.IsDefined(typeof(ModbusBaudRate), baudRateValue))
            {
                BaudRate = (ModbusBaudRate)baudRateValue;
            }
            int parityValue;
            if (pSectionData.Keys[ParityFieldName] != null && int.TryParse(pSectionData.Keys[ParityFieldName], out parityValue) && Enum.IsDefined(typeof(ModbusParity), parityValue))
            {
                Parity = (ModbusParity)parityValue;
            }
            int flowUnitValue;
            int volumeUnitValue;
            // The two units are applied only together: both keys must be present and both values
            // defined, because ToDisplayUnit needs the pair. If either one fails, Units is kept.
            if (pSectionData.Keys[FlowUnitFieldName] != null && pSectionData.Keys[VolumeUnitFieldName] != null && int.TryParse(pSectionData.Keys[FlowUnitFieldName], out flowUnitValue) && Enum.IsDefined(typeof(FlowUnit), flowUnitValue) && int.TryParse(pSectionData.Keys[VolumeUnitFieldName], out volumeUnitValue) && Enum.IsDefined(typeof(ModulVolumeUnit), volumeUnitValue))
            {
                Units = UnitsConverter.ToDisplayUnit((FlowUnit) flowUnitValue, (ModulVolumeUnit) volumeUnitValue);
            }
            byte protocolModeValue;
            if (pSectionData.Keys[ProtocolModeFieldName] != null &&
                byte.TryParse(pSectionData.Keys[ProtocolModeFieldName], out protocolModeValue))
            {
                // Reverses the packing in ToSectionData. For example, 138 gives PollingPeriod 10
                // and WorkingMode 1.
                PollingPeriod = (byte)(protocolModeValue & 127);
                WorkingMode = (ModbusMbusWorkMode)((protocolModeValue >> 7) & 1);
            }
            int flowResolutionValue;
            if (pSectionData.Keys[FlowResolutionFieldName] != null && int.TryParse(pSectionData.Keys[FlowResolutionFieldName], out flowResolutionValue) && Enum.IsDefined(typeof(Resolution), flowResolutionValue))
            {
                FlowResolution = (Resolution)flowResolutionValue;
            }
            int volumeResolutionValue;
            if (pSectionData.Keys[VolumeResolutionFieldName] != null && int.TryParse(pSectionData.Keys[VolumeResolutionFieldName], out volumeResolutionValue) && Enum.IsDefined(typeof(Resolution), volumeResolutionValue))
            {
                VolumeResolution = (Resolution)volumeResolutionValue;
            }
            // The serial number is taken verbatim, without validation.
            if (pSectionData.Keys[MeterIDFieldName] != null)
            {
                AMRSerialNumb = pSectionData.Keys[MeterIDFieldName];
            }
            int stopBitValue;
            if (pSectionData.Keys[StopBitName] != null && int.TryParse(pSectionData.Keys[StopBitName], out stopBitValue) && Enum.IsDefined(typeof(ModbusStopBit), stopBitValue))
            {
                StopBit = (ModbusStopBit)stopBitValue;
            }
        }

        /// <summary>
        /// The initializer fills the low bits first. The lines after it OR the stop bit and the
        /// working mode into the packed fields, so they must run after the initializer.
        /// </summary>
        public ModbusMbusConfigurationDTO ToDTO()
        {
            var temp = new ModbusMbusConfigurationDTO
            {
                UCHSlaveAddress = SlaveAddress,
                UNTBaudRate = (uint) BaudRate,
                UCHParity = (byte) Parity,
                UCHFlowUnit = (byte) UnitsConverter.FlowRateUnitsFromDisplayUnits(Units),
                UCHVolumeUnit = (byte) UnitsConverter.VolumeUnitsFromDisplayUnits(Units),
                UCHFlowResolution = (byte) FlowResolution,
                UCHVolumeResolution = (byte) VolumeResolution,
                AMRSerialNumb = AMRSerialNumb,
                UShOctaveAlarmStatus = ModbusMbusAlarmStatus.AlarmStatusToData(OctaveAlarmStatus),
                UCHMode = PollingPeriod
            };
            // Sets bit 15 from StopBit. For example, StopBit 1 gives 0x8000. Because this is an
            // OR, a bit 15 already set by AlarmStatusToData stays set. An enum value above 1 loses
            // its higher bits when truncated to ushort.
            temp.UShOctaveAlarmStatus |= (ushort) ((ushort) StopBit << 15);
            // Puts WorkingMode into bit 7 above PollingPeriod. For example, period 10 and mode 1
            // give 138.
            temp.UCHMode |= (byte)((byte) WorkingMode << 7);
            return temp;
        }


        #endregion

        #region compare methods

        /// <summary>
        /// Compares all eleven properties, and the two strings by value. Both arguments must be
        /// non-null.
        /// </summary>
        public static bool Equals(ModbusConfig obj1, ModbusConfig obj2)
        {
            return obj1.SlaveAddress == obj2.SlaveAddress && obj1.BaudRate == obj2.BaudRate &&
                   obj1.Parity == obj2.Parity && obj1.Units == obj2.Units &&
                   obj1.AMRSerialNumb == obj2.AMRSerialNumb && obj1.FlowResolution == obj2.FlowResolution &&
                   obj1.VolumeResolution == obj2.VolumeResolution &&
                   obj1.OctaveAlarmStatus == obj2.OctaveAlarmStatus && obj1.StopBit == obj2.StopBit && obj1.PollingPeriod == obj2.PollingPeriod &&
                   obj1.WorkingMode == obj2.WorkingMode;
        }

        public static bool NotEquals(ModbusConfig obj1, ModbusConfig obj2) { return !Equals(obj1, obj2); }

        #endregion
    }
}

/*
 * Gathers the meter's configuration into one mutable object, with a public property for each
 * settings block from the adapter data types, including the Sonata and Lora types reached through
 * the OctaveComm_DataTypes alias. Nothing here initializes a property, so each holds its type's
 * default until a caller sets it. Several properties match what the Get operations in this
 * document expose, such as ModbusInterfaceDTO and MbusInterfaceDTO from
 * GetOutputSettingsOperation, so those results can be copied across field by field.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using System.Collections.Generic;
using OctaveComm_DataTypes = Octave.Communication.OctaveComm.Adapter.DataTypes;
namespace Octave.Communication.Service.DataObjects
{
    public class ConfigurationDTO
    {
        public PulseParametersDTO PulseParametersDTO { get; set; }

        public CalibrationParametersMCUDTO CalibrationParametersMCUDTO { get; set; }

        public Q420ParametersDTO Q420ParametersDTO { get; set; }

        public EncoderInterfaceDTO EncoderInterfaceDTO { get; set; }

        public AsicConfigurationSetDTO AsicConfigurationSetDTO { get; set; }

        public CommunicationModeDTO CommunicationModeDTO { get; set; }
        public Octave.Communication.OctaveComm.Adapter.DataTypes.RTCDateTimeDTO RTCDateTimeDTO { get; set; }

        public Table3ParametersDTO Table3ParametersDTO { get; set; }

        public Table3ExParametersDTO Table3ExParametersDTO { get; set; }

        public DisplayPropertiesDTO DisplayPropertiesDTO { get; set; }

        public CommunicationTimeoutDTO CommTimeoutDTO { get; set; }
        public DeviceIDDTO DeviceIdDTO { get; set; }
        public FWSoftwareVersionDTO FWSoftwareVersionDTO { get; set; }
        /// <summary>
        /// Holds a DeviceVersionDTO under the AsicVersionDTO name; AuthenticateParameters carries
        /// the same type as DeviceVersion.
        /// </summary>
        public DeviceVersionDTO AsicVersionDTO { get; set; }
        public FlowAlarmDTO FlowAlarmDTO { get; set; }
        public FlowLimitDTO FlowLimitDTO { get; set; }
        public GeometryDTO GeometryDTO { get; set; }
        public SystemTicksDTO SystemTicksDTO { get; set; }
        /// <summary>
        /// Both point lists start out unset rather than empty, so a reader has to handle a missing
        /// list as well as an empty one.
        /// </summary>
        public List<Table3PointDTO> Table3PointDTOLst { get; set; }
        public List<Table3ExPointDTO> Table3ExtdendPointDTOLst { get; set; }
        /// <summary>
        /// ModbusInterfaceDTO and MbusInterfaceDTO share the ModbusMbusInterfaceDTO type. In
        /// GetOutputSettingsOperation they come from the separate GetModbusInterface and
        /// GetMbusInterface reads, so they are kept apart here.
        /// </summary>
        public ModbusMbusInterfaceDTO ModbusInterfaceDTO { get; set; }
        public AlarmOverPulseDTO AlarmOverPulseDTO { get; set; }
        public DisplayFactorDTO DisplayFactorDTO  { get; set; }
        public CzBaseConfigDTO CzBaseConfigDTO{ get; set; }
        public CzConfigDTO CzConfigDTO{ get; set; }
        public AlarmCfgDTO AlarmConfigDTO{ get; set; }
        public FlowAlarmDurationDTO FlowAlarmDurationDTO{ get; set; }
        public LogParamConfigDTO LogParamConfigDTO { get; set; }
        public LogParamConfig2DTO LogParamConfig2DTO { get; set; }
        public ModbusMbusInterfaceDTO MbusInterfaceDTO { get; set; }
        /// <summary>
        /// MbusPulseAlarmDTO has the AlarmPulseCnfgDTO type and is separate from AlarmOverPulseDTO;
        /// GetOutputSettingsOperation fills its own copy from GetMbusAlarmOverPulse.
        /// </summary>
        public AlarmPulseCnfgDTO MbusPulseAlarmDTO { get; set; }
        public A3GConfigurationDTO A3GConfigurationDTO { get; set; }
        public A3GAdvCfgDTO A3GAdvCfgDTO { get; set; }
        public A3GAdv2CfgDTO A3GAdv2CfgDTO { get; set; }
        public A3GDsParametersDTO A3GDsParametersDTO { get; set; }
        public AsicHighLowSetupDTO AsicHighLowSetupDTO { get; set; }
        public SigfoxParametersDTO SigfoxParametersDTO { get; set; }
        public MbusAdvancedCnfgDTO MbusAdvancedCnfgDTO { get; set; }
        public FlowDisplayFilterDTO FlowDisplayFilterDTO { get; set; }
        public PressureSensorCfgDTO PressureSensorCfgDTO { get; set; }
        public WmbusCfgDTO WmbusCfgDTO { get; set; }
        public WmbusInfoDTO WmbusInfoDTO { get; set; }
        public PulseParAdvDTO PulseParAdvDTO { get; set; }
        public AsicTypeDTO AsicTypeDTO { get; set; }

        public AcamRegistersDTO AcamRegistersDTO { get; set; }
        public AcamAdvCnfgDTO AcamAdvCnfgDTO { get; set; }
        public PulseAnd4_20TypeDTO PulseAnd4_20TypeDTO { get; set; }
        /// <summary>
        /// Holds the whole EncoderExtInterfaceDTO, whereas GetOutputSettingsOperation exposes only
        /// its inner EncoderExtConfigDTO, so that result does not fit this property directly.
        /// </summary>
        public EncoderExtInterfaceDTO EncoderExtInterfaceDTO { get; set; }
        public PipeStandardTypeDTO PipeStandardTypeDTO { get; set; }
        public AllegroConfigDTO AllegroConfigDTO { get; set; }
        public OctaveComm_DataTypes.Sonata.MainHostConfigDTO MainHostConfigDTO { get; set; }
        public OctaveComm_DataTypes.Lora.LoraInfoDTO LoraInfoDTO { get; set; }
        public OctaveComm_DataTypes.Lora.LoraTimeStampDTO LoraTimeStampDTO { get; set; }
        public OctaveComm_DataTypes.Lora.LoraOMSParamsDTO LoraOMSParamsDTO { get; set; }
        public OctaveComm_DataTypes.FlowDisplayTimingDTO FlowDisplayTimingDTO { get; set; }
        public OctaveComm_DataTypes.FlowStageTimeDTO FlowStageTimeDTO { get; set; }
    }
}

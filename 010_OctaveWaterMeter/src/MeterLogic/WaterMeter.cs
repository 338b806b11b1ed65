/*
 * Holds one water meter's settings as domain objects. UpdateMeterConfiguration fills them from a
 * ConfigurationDTO and a FunctionsDTO, and GetMeterConfiguration turns them back into new DTOs.
 * The firmware major version decides the meter family (Sonata, Allegro or Octave), and the family
 * decides which groups of settings are read and written. Most groups exist for every family, while
 * the ASIC, Modbus/M-Bus, A3G, LoRa and Allegro groups belong to one family. GetMeterConfiguration
 * calls ToDTO directly on most properties, so an update that set them must come first.
 */
using System;
using System.Linq.Expressions;
using GalaSoft.MvvmLight;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.DataTypes.Lora;
using Octave.Communication.Service.DataObjects;
using Octave.WaterMeter.MeterLogic.DataObjects;
using Octave.WaterMeter.MeterLogic.DataObjects.Lora;
using Octave.WaterMeter.Security;
using Octave.WaterMeter.Users;
using AsicType = Octave.Communication.OctaveComm.Adapter.DataTypes.AsicType;
using CalibrationParametersMCUDTO = Octave.Communication.OctaveComm.Adapter.DataTypes.CalibrationParametersMCUDTO;
using SecurityLevel = Octave.WaterMeter.MeterLogic.DataObjects.SecurityLevel;

namespace Octave.WaterMeter.MeterLogic
{
    public class WaterMeter: ObservableObject, IWaterMeter
    {
        /// <summary>
        /// The firmware's major version is compared with these two values to pick the meter family.
        /// For example, a major version of 5 gives Sonata, 6 gives Allegro, and any other value,
        /// such as 4 or 7, gives Octave.
        /// </summary>
        private const uint SonataVersion = 5;
        private const uint AllegroVersion = 6;
        /// <summary>
        /// Backing field for SecurityManager. Assign it through the property so that
        /// PropertyChanged is raised.
        /// </summary>
        private SecurityManager m_securityManager;
        /// <summary>
        /// Plain backing fields: unlike SecurityManager, setting MeterType or SecurityLevel raises
        /// no change notification.
        /// </summary>
        private MeterType _meterType;
        private SecurityLevel _securityLevel;

        public WaterMeter()
        {
        }

        /// <summary>
        /// Set through SetUser or directly. This class stores the user and never reads it.
        /// </summary>
        public User User { get; set; }

        public MeterType MeterType
        {
            get => _meterType;
            set => _meterType = value;
        }


        /// <summary>
        /// UpdateMeterConfiguration replaces this with a new instance built around this meter on
        /// every call, and any binding listening for the change is notified.
        /// </summary>
        public SecurityManager SecurityManager
        {
            get => m_securityManager;
            set
            {
                m_securityManager = value;
                // MvvmLight's expression overload takes the property name from the lambda, so
                // renaming the property keeps the notification correct.
                RaisePropertyChanged(() => SecurityManager);
            }
        }

        /// <summary>
        /// Assigned on every update without a null check, and its Device.Major then selects
        /// MeterType, so it must be present before the family-specific groups are loaded.
        /// </summary>
        public FWSoftwareVersion FWSoftwareVersion { get; set; }

        public DeviceID DeviceID { get; set; }
        public AsicVersion AsicVersion { get; set; }

        public Geometry Geometry { get; set; }

        public DisplayProperties DisplayProperties { get; set; }

        public FlowLimit FlowLimit { get; set; }

        public FlowAlarm FlowAlarm { get; set; }

        public RTCDateTime RTCDateTime { get; set; }

        public Holiday Holiday { get; set; }

        public SystemTicks SystemTicks { get; set; }

        public AsicConfigurationSet AsicConfigurationSet { get; set; }

        public Table3 Table3 { get; set; }

        public Table3Ex Table3Ex { get; set; }
        public CalibrationParametersMCU CalibrationParametersMCU { get; set; }

        public SimulationParameters SimulationParameters { get; set; }

        public EncoderInterface EncoderInterface { get; set; }

        public PulseParameters PulseParameters { get; set; }

        public Q420Parameters Q420Parameters { get; set; }

        public CommunicationMode CommunicationMode { get; set; }

        public SecurityLevel SecurityLevel
        {
            get => _securityLevel;
            set => _securityLevel = value;
        }

        public SecurityConfiguration SecurityConfiguration { get; set; }

        public SecurityPasswords SecurityPasswords { get; set; }

        public MeterEventType MeterEventType { get; set; }

        public CommunicationTimeout CommunicationTimeout { get; set; }

        public ModbusInterface ModbusInterface { get; set; }

        public MbusInterface MbusInterface { get; set; }

        public MbusAdvConfig MbusAdvConfig { get; set; }

        public AlarmOverPulse AlarmOverPulse { get; set; }

        /// <summary>
        /// Filled from MbusPulseAlarmDTO and written back to it, on Octave meters only.
        /// </summary>
        public AlarmPulseCnfg MbusAlarmOverPulse { get; set; }

        public DisplayFactor DisplayFactor { get; set; }

        public TemperatureConfig TemperatureConfig { get; set; }

        public CzBaseConfig CzBaseConfig { get; set; }

        public CzConfig CzConfig { get; set; }

        public AlarmConfig AlarmConfig { get; set; }

        public FlowAlarmDuration FlowAlarmDuration { get; set; }

        public LogParamConfig LogParamConfig { get; set; }

        public LogParamConfig2 LogParamConfig2 { get; set; }

        public SleepModeConfig SleepModeConfig { get; set; }

        public A3GConfiguration A3GConfiguration { get; set; }

        public A3GDsParameters A3GDsParameters { get; set; }

        public A3GAdvCfg A3GAdvCfg { get; set; }

        public A3GAdv2Cfg A3GAdv2Cfg { get; set; }

        public ScreenType ScreenType { get; set; }

        public FlowDisplayFilter FlowDisplayFilter { get; set; }
        public PressureSensorConfig PressureSensorConfig { get; set; }

        public WmbusConfig WmbusConfig { get; set; }

        public WmbusInfo WmbusInfo { get; set; }

        public TestMode TestMode { get; set; }

        public PulseAdvParameters PulseAdvParameters { get; set; }

        /// <summary>
        /// Only UpdateMeterConfiguration can set this, from AsicTypeDTO.Type, and only for Sonata
        /// and Allegro meters. On an Octave meter it keeps whatever value it already had.
        /// </summary>
        public AsicType AsicType { get; private set; }

        public AcamRegisters AcamRegisters { get; set; }

        public AcamAdvCnfg AcamAdvCnfg { get; set; }

       

        public PulseAndQ420 PulseAndQ420 { get; set; }

        public EncoderExtConfig EncoderExtConfig { get; set; }

        public EncoderExtMode EncoderExtMode { get; set; }

        public PipeStandard PipeStandard { get; set; }

        public AllegroConfiguration AllegroConfiguration { get; set; }


        /// <summary>
        /// Sonata only. It is loaded when MainHostConfigDTO is present and written with a
        /// null-conditional call, so it may stay null.
        /// </summary>
        public DataObjects.Sonata.MainHostCfg MainHostConfiguration { get; set; }

        public EncoderExtInterface EncoderExtInterface { get; set; }

        /// <summary>
        /// The three LoRa properties are set only for Sonata meters. After a Sonata update they
        /// always hold an object, a placeholder when the incoming DTO is missing or invalid.
        /// </summary>
        public LoraInfo LoraInfo { get; set; }

        public LoraRTCDateTime LoraRTCDateTime { get; set; }

        public LoraOMSParams LoraOMSParams { get; set; }

        public FlowDisplayTiming FlowDisplayTiming { get; set; }

        public FlowStageTime FlowStageTime { get; set; }

        /// <summary>
        /// Copies the incoming DTOs into domain objects in three stages: groups common to all
        /// families, then the SecurityManager and the meter family, then the groups of that family
        /// alone. Groups behind a null check keep their previous value when absent, so repeated
        /// calls merge rather than replace. Unguarded groups are handed to their From method
        /// whatever they hold. Both arguments are dereferenced, so neither may be null.
        /// </summary>
        public void UpdateMeterConfiguration(ConfigurationDTO pConfigurationDTO, FunctionsDTO pFunctionsDTO)
        {
            // Each null check leaves the current value in place when the meter did not report that
            // group. A second call with a partial DTO therefore updates only the groups it
            // carries.
            if (pConfigurationDTO.AsicVersionDTO != null)
            {
                AsicVersion = AsicVersion.From(pConfigurationDTO.AsicVersionDTO);
            }

            if (pConfigurationDTO.DeviceIdDTO != null)
            {
                DeviceID = DeviceID.From(pConfigurationDTO.DeviceIdDTO);
            }

            // No null check here, because this value is read below to choose the meter family.
            FWSoftwareVersion = FWSoftwareVersion.From(pConfigurationDTO.FWSoftwareVersionDTO);

            if (pConfigurationDTO.GeometryDTO != null)
            {
                Geometry = Geometry.From(pConfigurationDTO.GeometryDTO);
            }

            DisplayProperties = DisplayProperties.From(pConfigurationDTO.DisplayPropertiesDTO);

            if (pConfigurationDTO.FlowLimitDTO != null)
            {
                FlowLimit = FlowLimit.From(pConfigurationDTO.FlowLimitDTO);
            }

            if (pConfigurationDTO.FlowAlarmDTO != null)
            {
                FlowAlarm = FlowAlarm.From(pConfigurationDTO.FlowAlarmDTO);
            }

            RTCDateTime = RTCDateTime.From(pConfigurationDTO.RTCDateTimeDTO);
            // Holiday comes from the functions DTO, not the configuration DTO. Security, events,
            // temperature, simulation, sleep mode, screen type and test mode are read from there
            // too.
            if (pFunctionsDTO.HolidayDTO != null)
            {
                Holiday = Holiday.From(pFunctionsDTO.HolidayDTO);
            }

            if (pConfigurationDTO.SystemTicksDTO != null)
            {
                SystemTicks = SystemTicks.From(pConfigurationDTO.SystemTicksDTO);
            }

            if (pConfigurationDTO.Table3PointDTOLst != null)
            {
                // Only the point list is checked. The parameters DTO is passed along with it
                // whether or not it is null.
                Table3 = Table3.From(pConfigurationDTO.Table3ParametersDTO, pConfigurationDTO.Table3PointDTOLst);
            }

            if (pConfigurationDTO.Table3ExtdendPointDTOLst != null)
            {
                Table3Ex = Table3Ex.From(pConfigurationDTO.Table3ExParametersDTO,
                    pConfigurationDTO.Table3ExtdendPointDTOLst);
            }

            if (pConfigurationDTO.CalibrationParametersMCUDTO != null)
            {
                // The type comes from the domain object's From method. GetMeterConfiguration does
                // not call a ToDTO here; it copies the DSOS and DZC fields back by hand.
                CalibrationParametersMCU = CalibrationParametersMCU.From(pConfigurationDTO.CalibrationParametersMCUDTO);
            }

            SimulationParameters = SimulationParameters.From(pFunctionsDTO.SimulationParametersDTO);

            if (pConfigurationDTO.EncoderInterfaceDTO != null)
            {
                EncoderInterface = EncoderInterface.From(pConfigurationDTO.EncoderInterfaceDTO);
            }

            if (pConfigurationDTO.CommunicationModeDTO != null)
            {
                CommunicationMode = CommunicationMode.From(pConfigurationDTO.CommunicationModeDTO);
            }

            if (pFunctionsDTO.SecurityLevelDTO != null)
            {
                SecurityLevel = SecurityLevel.From(pFunctionsDTO.SecurityLevelDTO);
            }

            if (pFunctionsDTO.SecurityConfigurationDTO != null)
            {
                SecurityConfiguration = SecurityConfiguration.From(pFunctionsDTO.SecurityConfigurationDTO);
            }

            if (pFunctionsDTO.SecurityPasswordsDTO != null)
            {
                SecurityPasswords = SecurityPasswords.From(pFunctionsDTO.SecurityPasswordsDTO);
            }

            if (pFunctionsDTO.MeterEventTypeDTO != null)
            {
                MeterEventType = MeterEventType.From(pFunctionsDTO.MeterEventTypeDTO);
            }

            if (pConfigurationDTO.CommTimeoutDTO != null)
            {
                CommunicationTimeout = CommunicationTimeout.From(pConfigurationDTO.CommTimeoutDTO);
            }

            if (pFunctionsDTO.TemperatureConfigDTO != null)
            {
                TemperatureConfig = TemperatureConfig.From(pFunctionsDTO.TemperatureConfigDTO);
            }

            if (pConfigurationDTO.AlarmConfigDTO != null)
            {
                AlarmConfig = AlarmConfig.From(pConfigurationDTO.AlarmConfigDTO);
            }

            if (pConfigurationDTO.FlowAlarmDurationDTO != null)
            {
                FlowAlarmDuration = FlowAlarmDuration.From(pConfigurationDTO.FlowAlarmDurationDTO);
            }

            if (pConfigurationDTO.LogParamConfigDTO != null)
            {
                LogParamConfig = LogParamConfig.From(pConfigurationDTO.LogParamConfigDTO);
            }

            

            // Built after the security level, configuration and passwords above have been loaded.
            // It receives this meter, and its assignment raises PropertyChanged.
            SecurityManager = new SecurityManager(this);
            // Family selection from the firmware major version. For example, a version with Major
            // 6 fails the Sonata test (5), matches AllegroVersion and sets Allegro, so only the
            // Allegro block below runs.
            if (FWSoftwareVersion.Device.Major == SonataVersion)
            {
                MeterType = MeterType.Sonata;
            }
            else if (FWSoftwareVersion.Device.Major == AllegroVersion)
            {
                MeterType = MeterType.Allegro;
            }
            else
            {
                MeterType = MeterType.Octave;
            }

            // The pulse groups are read for every family. GetMeterConfiguration, however, writes
            // them back only for meters that are not Allegro.
            if (pConfigurationDTO.PulseParametersDTO != null)
            {
                PulseParameters = PulseParameters.From(pConfigurationDTO.PulseParametersDTO);
            }

            if (pConfigurationDTO.AlarmOverPulseDTO != null)
            {
                AlarmOverPulse = AlarmOverPulse.From(pConfigurationDTO.AlarmOverPulseDTO);
            }

            if (pConfigurationDTO.PulseParAdvDTO != null)
            {
                PulseAdvParameters = PulseAdvParameters.From(pConfigurationDTO.PulseParAdvDTO);
            }

            // Octave-only groups. Most are converted without a null check, so an Octave
            // ConfigurationDTO is expected to carry them. LogParamConfig2 and FlowDisplayTiming
            // are optional.
            if (MeterType == MeterType.Octave)
            {
                // A single object is built from two DTOs. GetMeterConfiguration splits it again
                // with ToConfigDTO and ToHighLowDTO, and also takes the flow-stage DTO from it.
                AsicConfigurationSet = AsicConfigurationSet.From(pConfigurationDTO.AsicConfigurationSetDTO,
                    pConfigurationDTO.AsicHighLowSetupDTO);

                if (pConfigurationDTO.FlowStageTimeDTO != null)
                {
                    // Built directly from the single dflowStageTime field rather than through a
                    // From method.
                    FlowStageTime = new FlowStageTime
                        { DflowStageTime = pConfigurationDTO.FlowStageTimeDTO.dflowStageTime };
                }

                Q420Parameters = Q420Parameters.From(pConfigurationDTO.Q420ParametersDTO);
                ModbusInterface = ModbusInterface.From(pConfigurationDTO.ModbusInterfaceDTO);
                MbusInterface = MbusInterface.From(pConfigurationDTO.MbusInterfaceDTO);
                MbusAdvConfig = MbusAdvConfig.From(pConfigurationDTO.MbusAdvancedCnfgDTO);
                MbusAlarmOverPulse = AlarmPulseCnfg.From(pConfigurationDTO.MbusPulseAlarmDTO);
                DisplayFactor = DisplayFactor.From(pConfigurationDTO.DisplayFactorDTO);
                CzBaseConfig = CzBaseConfig.From(pConfigurationDTO.CzBaseConfigDTO);
                CzConfig = CzConfig.From(pConfigurationDTO.CzConfigDTO);
                SleepModeConfig = SleepModeConfig.From(pFunctionsDTO.SleepModeCfgDTO);
                FlowDisplayFilter = FlowDisplayFilter.From(pConfigurationDTO.FlowDisplayFilterDTO);
                PressureSensorConfig = PressureSensorConfig.From(pConfigurationDTO.PressureSensorCfgDTO);

                if (pConfigurationDTO.LogParamConfig2DTO != null)
                {
                    LogParamConfig2 = LogParamConfig2.From(pConfigurationDTO.LogParamConfig2DTO);
                }


                PulseAndQ420 = PulseAndQ420.From(pConfigurationDTO.PulseAnd4_20TypeDTO);
                // On Octave meters the extended encoder interface is converted unconditionally.
                // The Sonata block below guards the same DTO with a null check.
                EncoderExtInterface = EncoderExtInterface.From(pConfigurationDTO.EncoderExtInterfaceDTO);
                PipeStandard = PipeStandard.From(pConfigurationDTO.PipeStandardTypeDTO);

                if (pConfigurationDTO.FlowDisplayTimingDTO != null)
                {
                    FlowDisplayTiming = FlowDisplayTiming.From(pConfigurationDTO.FlowDisplayTimingDTO);
                }
            }

            if (MeterType == MeterType.Sonata)
            {
                A3GConfiguration = A3GConfiguration.From(pConfigurationDTO.A3GConfigurationDTO);
                A3GDsParameters = A3GDsParameters.From(pConfigurationDTO.A3GDsParametersDTO);
                A3GAdvCfg = A3GAdvCfg.From(pConfigurationDTO.A3GAdvCfgDTO);
                A3GAdv2Cfg = A3GAdv2Cfg.From(pConfigurationDTO.A3GAdv2CfgDTO);
                ScreenType = ScreenType.From(pFunctionsDTO.LCDTypeDTO);
                TestMode = TestMode.From(pFunctionsDTO.TestModeDTO);
                // The ASIC type must be read before the check below, because the Acam register
                // groups are loaded only when the type is Acam. For any other type they keep their
                // previous values.
                AsicType = pConfigurationDTO.AsicTypeDTO.Type;
                if (AsicType == AsicType.Acam)
                {
                    AcamRegisters = AcamRegisters.From(pConfigurationDTO.AcamRegistersDTO);
                    AcamAdvCnfg = AcamAdvCnfg.From(pConfigurationDTO.AcamAdvCnfgDTO);
                }

                if (pConfigurationDTO.MainHostConfigDTO != null)
                {
                    MainHostConfiguration = DataObjects.Sonata.MainHostCfg.From(pConfigurationDTO.MainHostConfigDTO);
                }

                if (pConfigurationDTO.EncoderExtInterfaceDTO != null)
                {
                    EncoderExtInterface = EncoderExtInterface.From(pConfigurationDTO.EncoderExtInterfaceDTO);
                }

                // A LoRa DTO is used only when present and IsValid. Otherwise a new DTO is built
                // with the true argument and wrapped, so the property is never left null or
                // holding a previous meter's data after a Sonata update.
                if (pConfigurationDTO.LoraInfoDTO != null && pConfigurationDTO.LoraInfoDTO.IsValid)
                {
                    LoraInfo = LoraInfo.From(pConfigurationDTO.LoraInfoDTO);
                }
                else
                {
                    LoraInfo = new LoraInfo(new LoraInfoDTO(true));
                }

                if (pConfigurationDTO.LoraTimeStampDTO != null && pConfigurationDTO.LoraTimeStampDTO.IsValid)
                {
                    LoraRTCDateTime = LoraRTCDateTime.From(pConfigurationDTO.LoraTimeStampDTO);
                }
                else
                {
                    LoraRTCDateTime = new LoraRTCDateTime(new LoraTimeStampDTO(true));
                }

                if (pConfigurationDTO.LoraOMSParamsDTO != null && pConfigurationDTO.LoraOMSParamsDTO.IsValid)
                {
                    LoraOMSParams = LoraOMSParams.From(pConfigurationDTO.LoraOMSParamsDTO);
                }
                else
                {
                    LoraOMSParams = new LoraOMSParams(new LoraOMSParamsDTO(true));
                }
            }

            // The Allegro block loads the Allegro configuration, screen type, test mode and ASIC
            // type, with the same Acam rule as Sonata. It loads no LoRa, A3G or Octave groups.
            if (MeterType == MeterType.Allegro)
            {
                AllegroConfiguration = AllegroConfiguration.From(pConfigurationDTO.AllegroConfigDTO);
                ScreenType = ScreenType.From(pFunctionsDTO.LCDTypeDTO);
                TestMode = TestMode.From(pFunctionsDTO.TestModeDTO);
                AsicType = pConfigurationDTO.AsicTypeDTO.Type;
                if (AsicType == AsicType.Acam)
                {
                    AcamRegisters = AcamRegisters.From(pConfigurationDTO.AcamRegistersDTO);
                    AcamAdvCnfg = AcamAdvCnfg.From(pConfigurationDTO.AcamAdvCnfgDTO);
                }
            }

            
        }

        /// <summary>
        /// Builds fresh DTO instances on every call, so the caller receives objects it may change
        /// without affecting this meter. Common groups are written first, then the groups for the
        /// current MeterType, mirroring UpdateMeterConfiguration. Most properties are read without
        /// null checks, so they must have been loaded. Only FlowStageTimeDTO, LogParamConfig2,
        /// FlowDisplayTiming, EncoderExtInterface (on Sonata) and MainHostConfiguration tolerate a
        /// missing value.
        /// </summary>
        public void GetMeterConfiguration(out ConfigurationDTO pConfigurationDTO, out FunctionsDTO pFunctionsDTO)
        {
            pConfigurationDTO = new ConfigurationDTO();
            pFunctionsDTO = new FunctionsDTO();
            // FWSoftwareVersion and AsicVersion are not written back. Only the settings below go
            // into the outgoing DTOs.
            pConfigurationDTO.DeviceIdDTO = DeviceID.ToDTO();
            pConfigurationDTO.GeometryDTO = Geometry.ToDTO();
            pConfigurationDTO.DisplayPropertiesDTO = DisplayProperties.ToDTO();
            pConfigurationDTO.FlowLimitDTO = FlowLimit.ToDTO();
            pConfigurationDTO.FlowAlarmDTO = FlowAlarm.ToDTO();
            pConfigurationDTO.RTCDateTimeDTO = RTCDateTime.ToDTO();
            pConfigurationDTO.SystemTicksDTO = SystemTicks.ToDTO();
            // Only the DSOS and DZC fields are copied into a new DTO. Any other field the DTO type
            // has keeps its default value.
            pConfigurationDTO.CalibrationParametersMCUDTO = new CalibrationParametersMCUDTO();
            pConfigurationDTO.CalibrationParametersMCUDTO.DSOS = CalibrationParametersMCU.DSOS;
            pConfigurationDTO.CalibrationParametersMCUDTO.DZC = CalibrationParametersMCU.DZC;
            pFunctionsDTO.SimulationParametersDTO = SimulationParameters.ToDTO();
            // Allegro meters leave EncoderInterfaceDTO and the pulse DTOs unset, so those DTO
            // fields stay at their defaults.
            if (MeterType != MeterType.Allegro)
            {
                pConfigurationDTO.EncoderInterfaceDTO = EncoderInterface.ToDTO();
            }

            pConfigurationDTO.CommunicationModeDTO = CommunicationMode.ToDTO();
            pConfigurationDTO.CommTimeoutDTO = CommunicationTimeout.ToDTO();
            pConfigurationDTO.AlarmConfigDTO = AlarmConfig.ToDTO();
            pConfigurationDTO.FlowAlarmDurationDTO = FlowAlarmDuration.ToDTO();
            pConfigurationDTO.LogParamConfigDTO = LogParamConfig.ToDTO();
            if (MeterType != MeterType.Allegro)
            {
                pConfigurationDTO.PulseParametersDTO = PulseParameters.ToDTO();
                pConfigurationDTO.AlarmOverPulseDTO = AlarmOverPulse.ToDTO();
                pConfigurationDTO.PulseParAdvDTO = PulseAdvParameters.ToDTO();
            }

            pFunctionsDTO.HolidayDTO = Holiday.ToDTO();
            pFunctionsDTO.SecurityConfigurationDTO = SecurityConfiguration.ToDTO();
            pFunctionsDTO.MeterEventTypeDTO = MeterEventType.ToDTO();
            pFunctionsDTO.TemperatureConfigDTO = TemperatureConfig.ToDTO();
            // Taken from AsicConfigurationSet, not from the FlowStageTime property. The
            // null-conditional call yields null when no ASIC set has been loaded, as on a meter
            // that was never updated as Octave.
            pConfigurationDTO.FlowStageTimeDTO = AsicConfigurationSet?.FlowStageTimeDTO();
            if (MeterType == MeterType.Octave)
            {
                // The combined ASIC set is split back into its configuration and high/low parts,
                // the reverse of the two-argument From call in UpdateMeterConfiguration.
                pConfigurationDTO.AsicConfigurationSetDTO = AsicConfigurationSet.ToConfigDTO();
                pConfigurationDTO.AsicHighLowSetupDTO = AsicConfigurationSet.ToHighLowDTO();
                pConfigurationDTO.Q420ParametersDTO = Q420Parameters.ToDTO();
                pConfigurationDTO.ModbusInterfaceDTO = ModbusInterface.ToDTO();
                pConfigurationDTO.MbusInterfaceDTO = MbusInterface.ToDTO();
                pConfigurationDTO.MbusAdvancedCnfgDTO = MbusAdvConfig.ToDTO();
                pConfigurationDTO.MbusPulseAlarmDTO = MbusAlarmOverPulse.ToDTO();
                pConfigurationDTO.DisplayFactorDTO = DisplayFactor.ToDTO();
                pConfigurationDTO.CzBaseConfigDTO = CzBaseConfig.ToDTO();
                pConfigurationDTO.CzConfigDTO = CzConfig.ToDTO();
                pConfigurationDTO.FlowDisplayFilterDTO = FlowDisplayFilter.ToDTO();
                pConfigurationDTO.PressureSensorCfgDTO = PressureSensorConfig.ToDTO();
                // Null-conditional because the update loads LogParamConfig2 only when its DTO was
                // present.
                pConfigurationDTO.LogParamConfig2DTO = LogParamConfig2?.ToDTO();
                pConfigurationDTO.PulseAnd4_20TypeDTO = PulseAndQ420.ToDTO();
                pConfigurationDTO.EncoderExtInterfaceDTO = EncoderExtInterface.ToDTO();
                pConfigurationDTO.PipeStandardTypeDTO = PipeStandard.ToDTO();

                // Written only when an earlier update supplied it. Otherwise FlowDisplayTimingDTO
                // keeps the default from the new ConfigurationDTO.
                if (FlowDisplayTiming != null)
                {
                    pConfigurationDTO.FlowDisplayTimingDTO = FlowDisplayTiming.ToDTO(); 
                }
                pFunctionsDTO.SleepModeCfgDTO = SleepModeConfig.ToDTO();
            }

            if (MeterType == MeterType.Sonata)
            {

                // Guarded because the Sonata update loads this group only when its DTO is present.
                if (EncoderExtInterface != null)
                {
                    pConfigurationDTO.EncoderExtInterfaceDTO = EncoderExtInterface.ToDTO();
                }

                pConfigurationDTO.A3GConfigurationDTO = A3GConfiguration.ToDTO();
                pConfigurationDTO.A3GDsParametersDTO = A3GDsParameters.ToDTO();
                pConfigurationDTO.A3GAdvCfgDTO = A3GAdvCfg.ToDTO();
                pConfigurationDTO.A3GAdv2CfgDTO = A3GAdv2Cfg.ToDTO();
                pFunctionsDTO.LCDTypeDTO = ScreenType.ToDTO();
                pFunctionsDTO.TestModeDTO = TestMode.ToDTO();
                // A new AsicTypeDTO carries the ASIC type back. The Acam DTOs are filled only when
                // that type is Acam, matching the rule used when loading.
                pConfigurationDTO.AsicTypeDTO = new AsicTypeDTO();
                pConfigurationDTO.AsicTypeDTO.Type = AsicType;
                if (AsicType == AsicType.Acam)
                {
                    pConfigurationDTO.AcamRegistersDTO = AcamRegisters.ToDTO();
                    pConfigurationDTO.AcamAdvCnfgDTO = AcamAdvCnfg.ToDTO();
                }
                // MainHostConfiguration is optional for Sonata, so a missing value becomes a null
                // DTO rather than an exception.
                pConfigurationDTO.MainHostConfigDTO = MainHostConfiguration?.ToDTO();
            }

            if (MeterType == MeterType.Allegro)
            {
                pConfigurationDTO.AllegroConfigDTO = AllegroConfiguration.ToDTO();
            }

            // Writes the Allegro screen type, test mode and ASIC type. It adds the Acam register
            // DTOs only for an Acam ASIC, as the Allegro update loads them.
            if (MeterType == MeterType.Allegro)
            {
                pConfigurationDTO.AllegroConfigDTO = AllegroConfiguration.ToDTO();
                pFunctionsDTO.LCDTypeDTO = ScreenType.ToDTO();
                pFunctionsDTO.TestModeDTO = TestMode.ToDTO();
                pConfigurationDTO.AsicTypeDTO = new AsicTypeDTO();
                pConfigurationDTO.AsicTypeDTO.Type = AsicType;
                if (AsicType == AsicType.Acam)
                {
                    pConfigurationDTO.AcamRegistersDTO = AcamRegisters.ToDTO();
                    pConfigurationDTO.AcamAdvCnfgDTO = AcamAdvCnfg.ToDTO();
                }
            }
        }

        public void ReceivedEvent(EventBase pEvent)
        {
        }

        /// <summary>
        /// setting the current login user into the meter project
        /// </summary>
        public void SetUser(User pUser)
        {
            User = pUser;
        }
    }
}

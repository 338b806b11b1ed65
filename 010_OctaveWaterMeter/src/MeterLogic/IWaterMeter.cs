/*
 * Contract for a water meter object: moving configuration in and out, taking in events, holding
 * the current user, and giving read access to its many setting and status objects. Configuration
 * travels both ways as a ConfigurationDTO plus a FunctionsDTO, written with
 * UpdateMeterConfiguration and read back with GetMeterConfiguration. The user changes only through
 * SetUser, and every property is read-only except FlowStageTime.
 */
using Octave.Communication.Service.DataObjects;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.WaterMeter.MeterLogic.DataObjects;
using Octave.WaterMeter.MeterLogic.DataObjects.Sonata;
using Octave.WaterMeter.Security;
using Octave.WaterMeter.Users;
using Octave.WaterMeter.MeterLogic.DataObjects.Lora;

namespace Octave.WaterMeter.MeterLogic
{
    public interface IWaterMeter
    {
        /// <summary>
        /// Takes the same DTO pair that GetMeterConfiguration hands out, so a read, edit and write
        /// round trip uses one shape.
        /// </summary>
        void UpdateMeterConfiguration(ConfigurationDTO pConfigurationDTO, FunctionsDTO pFunctionsDTO);
        /// <summary>
        /// Accepts any EventBase through this single entry point.
        /// </summary>
        void ReceivedEvent(EventBase pEvent);
        /// <summary>
        /// The only way to change User, which has no setter here.
        /// </summary>
        void SetUser(User pUser);
        void GetMeterConfiguration(out ConfigurationDTO pConfigurationDTO, out FunctionsDTO pFunctionsDTO);
        /// <summary>
        /// MeterType includes All alongside Octave, Sonata, Allegro and Neptune.
        /// </summary>
        MeterType MeterType { get; }
        User User { get; }
        SecurityManager SecurityManager { get; }
        FWSoftwareVersion FWSoftwareVersion { get; }
        DeviceID DeviceID { get; }
        AsicVersion AsicVersion { get; }
        Geometry Geometry { get; }
        DisplayProperties DisplayProperties { get; }
        FlowLimit FlowLimit { get; }
        FlowAlarm FlowAlarm { get; }
        RTCDateTime RTCDateTime { get; }
        Holiday Holiday { get; }
        SystemTicks SystemTicks { get; }
        AsicConfigurationSet AsicConfigurationSet { get; }
        Table3 Table3 { get; }
        Table3Ex Table3Ex { get; }
        CalibrationParametersMCU CalibrationParametersMCU { get; }
        SimulationParameters SimulationParameters { get; }
        EncoderInterface EncoderInterface { get; }
        PulseParameters PulseParameters { get; }
        Q420Parameters Q420Parameters { get; }
        CommunicationMode CommunicationMode { get; }
        SecurityLevel SecurityLevel { get; }
        SecurityConfiguration SecurityConfiguration { get; }
        MeterEventType MeterEventType { get; }
        CommunicationTimeout CommunicationTimeout { get; }
        ModbusInterface ModbusInterface { get; }
        MbusInterface MbusInterface { get; }
        MbusAdvConfig MbusAdvConfig { get; }
        AlarmOverPulse AlarmOverPulse { get; }
        /// <summary>
        /// Named MbusAlarmOverPulse but typed AlarmPulseCnfg, unlike AlarmOverPulse above, which
        /// has its own type.
        /// </summary>
        AlarmPulseCnfg MbusAlarmOverPulse { get; }
        DisplayFactor DisplayFactor { get; }
        TemperatureConfig TemperatureConfig { get; }
        CzBaseConfig CzBaseConfig { get; }
        CzConfig CzConfig { get; }
        AlarmConfig AlarmConfig { get; }
        FlowAlarmDuration FlowAlarmDuration { get; }
        LogParamConfig LogParamConfig { get; }
        LogParamConfig2 LogParamConfig2 { get; }
        SleepModeConfig SleepModeConfig { get; }
        A3GConfiguration A3GConfiguration { get; }
        A3GDsParameters A3GDsParameters { get; }
        A3GAdvCfg A3GAdvCfg { get; }
        A3GAdv2Cfg A3GAdv2Cfg { get; }
        ScreenType ScreenType { get; }
        FlowDisplayFilter FlowDisplayFilter { get; }
        PressureSensorConfig PressureSensorConfig { get; }
        WmbusConfig WmbusConfig { get; }
        WmbusInfo WmbusInfo { get; }
        TestMode TestMode { get; }
        PulseAdvParameters PulseAdvParameters { get; }
        AsicType AsicType { get; }
        AcamRegisters AcamRegisters { get; }
        AcamAdvCnfg AcamAdvCnfg { get; }
        PulseAndQ420 PulseAndQ420 { get; }
        EncoderExtInterface EncoderExtInterface { get; }
        PipeStandard PipeStandard { get; }
        AllegroConfiguration AllegroConfiguration { get; }
        /// <summary>
        /// The property name MainHostConfiguration differs from its type name, MainHostCfg.
        /// </summary>
        MainHostCfg MainHostConfiguration { get; }
        LoraInfo LoraInfo { get; }
        LoraRTCDateTime LoraRTCDateTime { get; }
        LoraOMSParams LoraOMSParams { get; }
        FlowDisplayTiming FlowDisplayTiming { get; }
        /// <summary>
        /// The only property with a setter in this interface.
        /// </summary>
        FlowStageTime FlowStageTime { get; set; }
    }
}

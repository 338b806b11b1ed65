/*
 * Identifies individual meter settings and readings, plus entries named for actions such as
 * FactorySave, ResetAlarms and the LCD tests, across the calibration, display, clock,
 * output-module, alarm, logging and test areas. None is 0 and each later member takes the next
 * integer in declaration order. Blank lines are only layout, so inserting or removing a member
 * anywhere shifts every value after it.
 */
namespace Octave.UI.OctaveService.MeterDataFields
{
    public enum MeterFieldType
    {
        /// <summary>
        /// As the zero value, None is what an unassigned MeterFieldType field holds.
        /// </summary>
        None,

        /// <summary>
        /// CalibrationDate through DisplayMode take the values 1 to 9.
        /// </summary>
        CalibrationDate,
        PipeLength,
        HardwareID,
        MeterID,
        VolumeResolution,
        PipeDiameter,
        AlternateTimer,
        DisplayUnits,
        DisplayMode,

        /// <summary>
        /// The software identity fields take the values 10 to 13.
        /// </summary>
        SoftwareVersion,
        SoftwareAsicVersion,
        SoftwareChecksum,
        SoftwareCompDate,

        /// <summary>
        /// FlowRateHigh is 14. FlowRateAlarmLow and FlowRateAlarmHigh are 17 and 18, and they are
        /// distinct from FlowRateHigh and FlowRateLow.
        /// </summary>
        FlowRateHigh,
        FlowRateLow,
        FlowRateReverse,
        FlowRateAlarmLow,
        FlowRateAlarmHigh,

        /// <summary>
        /// RTCDate and RTCTime are 19 and 20. The combined RTCDateTime further down is a separate
        /// member with its own value.
        /// </summary>
        RTCDate,
        RTCTime,
        RTCDayLight,

        TicksSystem,
        TicksMeasurement,

        /// <summary>
        /// The DFlow fields run from 24 to 31 across two visual groups. DFlowHighSetup and
        /// DFlowLowSetup near the end are distinct members, not aliases of DFlowHigh (30) or
        /// DFlowLow (29).
        /// </summary>
        DFlowSmark,
        DFlowSSpace,
        DFlowAnasample,
        DFlowPWidth,

        DFlowPtriglev,
        DFlowLow,
        DFlowHigh,
        DFlowLoopC,


        /// <summary>
        /// RegisterOffset is 32 even after two blank lines, because spacing never affects
        /// numbering. Register and Memory further down are separate members from these offset, base
        /// and value entries.
        /// </summary>
        RegisterOffset,
        RegisterValue,
        MemoryBase,
        MemoryOffset,
        MemoryValue,

        HydraulicCalibrationTotalPoints,
        HydraulicCalibrationFilePathBrowse,

        /// <summary>
        /// StartZeroFlowCalibration, the entry named for starting this calibration, sits much later
        /// beside the LCD test entries.
        /// </summary>
        ZeroFlowCalibrationLength,
        ZeroFlowCalibrationDsos,
        ZeroFlowCalibrationDzc,
        ZeroFlowCalibrationCycleNumber,
        ZeroFlowCalibrationTemperature,
        ZeroFlowCalibrationCalculatedSOS,

        FlowSimulation,
        FlowSimulationMode,
        FlowSimulationFlow,
        FlowSimulationPosVolume,
        FlowSimulationNegVolume,

        /// <summary>
        /// Encoder pulse settings use the suffixes Mode, HighWidth, Unit and Resolution. These
        /// suffixes recur under the Modbus and Mbus prefixes as separate members.
        /// </summary>
        EncoderPulsesMode,     
        EncoderPulsesHighWidth,
        EncoderPulsesUnit,
        EncoderPulsesResolution,

        EncoderConfigurationAmrSerialNumber,
        EncoderConfigurationExternalPower,
        EncoderConfigurationFormat,
        EncoderConfigurationPointPosition,
        EncoderConfigurationNumOfDigits,
        EncoderConfigurationVolumeUnit,
        EncoderConfigurationFlowUnit,
        EncoderConfigurationTPOR,
        EncoderConfigurationW2PulseWidth,
        EncoderConfigurationW2ClockFreq,
        EncoderConfigurationVSenseThreshold,
        EncoderConfigurationBatteryAccThreshold,
        EncoderConfigurationManufacturer,
        EncoderConfigurationFlowType,
        EncoderConfigurationSendFlags,

        EncoderParametersCounterType,
        EncoderParametersUpdateMode,
        EncoderParametersUpdateModeResolution,
        EncoderParametersInMinutes,

        /// <summary>
        /// The two pulse channels share one PulseUnit, but each has its own mode, resolution and
        /// width.
        /// </summary>
        PulseUnit,
        PulseOneMode,
        PulseOneResolution,
        PulseOneWidth,
        PulseTwoMode,
        PulseTwoResolution,
        PulseTwoWidth,

        MA420Minimum,
        MA420Maximum,
        MA420MinimumLow,
        MA420MinimumHigh,
        
        /// <summary>
        /// Passwords is a separate member after the three per-role entries, not a combination of
        /// them. The enum has no Flags attribute, so its values are not bit flags.
        /// </summary>
        PasswordsUser,
        PasswordsDistributor,
        PasswordsAdministrator,
        Passwords,

        /// <summary>
        /// SecurityLevels comes before its eleven sub-fields and, like Passwords, has a value of
        /// its own.
        /// </summary>
        SecurityLevels,
        SecurityLevelsMeterSize,
        SecurityLevelsCalibration,
        SecurityLevelsSecuritySettings,
        SecurityLevelsQMinMax,
        SecurityLevelsAccumulation,
        SecurityLevelsLockingLocks,
        SecurityLevelsUnits,
        SecurityLevelsDateTime,
        SecurityLevelsDisplay,
        SecurityLevelsOutputModules,
        SecurityLevelsAlarms,

        VolumeTotalizer,
        VolumeTotalizerBackup,
        AccumulationReset,
       
        FactorySave,
        FactoryRestore,

        DistributorSave,
        DistributorRestore,

        CommunicationTimeout,

        Holiday,

        RTCDateTime,

        EncoderParametersFirstSecondAlarms,
        CommType,
        EncoderMode,
        EncoderConfigurationAlarms,
        MeterType,
        EncoderParametersFirst,
        EncoderParametersSecond,
        Register,
        Memory,

        EventType,


        /// <summary>
        /// Five LCD test entries come first, then SaveTableValues and StartZeroFlowCalibration in
        /// the same block.
        /// </summary>
        LCDTestEven,
        LCDTestOdd,
        LCDTestAllOn,
        LCDTestAllOff,
        LCDTestNormal,
        SaveTableValues,
        StartZeroFlowCalibration,

        /// <summary>
        /// The Modbus configuration set has Protocol and Parity, which the Mbus set lacks. The Mbus
        /// set instead adds DeviceID and Telegram.
        /// </summary>
        ModbusConfigurationAmrSerialNumber,
        ModbusConfigurationSlaveAddress,
        ModbusConfigurationBaudRate,
        ModbusConfigurationProtocol,
        ModbusConfigurationParity,
        ModbusConfigurationUnits,
        ModbusConfiguratioFlowResolution,
        ModbusConfiguratioVolumeResolution,
        ModbusConfiguratioWorkMode,
        ModbusConfiguratioPollingPeriod,

        ModbusParametersUpdateMode,
        ModbusParametersInMinutes,
        ModbusParametersFirst,
        ModbusParametersSecond,
        ModbusParametersAlarms,

        ModbusPulsesMode,
        ModbusPulsesHighWidth,
        ModbusPulsesUnit,
        ModbusPulsesResolution,

        ModbusMode,

        /// <summary>
        /// The alarm-over-pulse settings repeat as Mode, Period, RepeatTime and AlarmsEnable four
        /// times: under the Pulse, Encoder and Modbus prefixes here, and under the Mbus prefix
        /// later.
        /// </summary>
        PulseAlarmMode,
        PulseAlarmPeriod,
        PulseAlarmRepeatTime,
        PulseAlarmsEnable,

        EncoderPulseAlarmMode,
        EncoderPulseAlarmPeriod,
        EncoderPulseAlarmRepeatTime,
        EncoderPulseAlarmsEnable,

        ModbusPulseAlarmMode,
        ModbusPulseAlarmPeriod,
        ModbusPulseAlarmRepeatTime,
        ModbusPulseAlarmsEnable,

        HolidayInterval,

        DisplayFactor, 
        
        TemperatureMode,

        /// <summary>
        /// Names here mix Cz and CZ capitalisation. C# identifiers are case-sensitive, so each must
        /// be written exactly as declared.
        /// </summary>
        CzManufactorSn,
        CzSerialNumber,
        CzUnits,
        CzResolution,
        CzStartDelay,
        CzCommTimeout,
        CzLeakTime,
        CzLeakThreshold,
        CZMaxFlowAvg,
        CZMinFlowAvg,
        CZWaterVolumeSavePeriod,
        CZDayLightSaving,
        CZFrameConfig,

        /// <summary>
        /// There are two storage periods, each split into hour, day and month entries.
        /// </summary>
        CzStoreFirstPeriodHour,
        CzStoreFirstPeriodDay,
        CzStoreFirstPeriodMonth,
       
        CzStoreSecondPeriodHour,
        CzStoreSecondPeriodDay,
        CzStoreSecondPeriodMonth,
       
        CzMaxAlarmPeriod,
        CzMinAlarmPeriod,
        CzMaxAlarmType,
        CzMaxAlarmThreshold,
        CzMinAlarmThreshold,
        CzMaxAlarmScale,
        CzMinAlarmScale,
        CzNightAlarmStartHour,
        CzNightAlarmEndHour,
        CzClearMaxAlarmVolume,
        CzClearMinAlarmVolume,
        CzClearNightAlarmVolume,
        CzHistogramThreshold,
        CzHistogramAccumulation,




        /// <summary>
        /// Most flow alarms have threshold, start, stop and filter entries. Dry has no filter here;
        /// AlarmHDryPipeFilter near the end is a separate member. Tamper uses volume level and
        /// detect time instead of start and stop.
        /// </summary>
        AlarmsActiveQuantity,
        AlarmFlowStart,
        AlarmFlowStop,
        AlarmLeakageThreshold,
        AlarmLeakageStart,
        AlarmLeakageStop,
        AlarmLeakageFilter,
        AlarmPipeBurstThreshold,
        AlarmPipeBurstStart,
        AlarmPipeBurstStop,
        AlarmPipeFilter,
        AlarmReverseThreshold,
        AlarmReverseStart,
        AlarmReverseStop,
        AlarmReverseFilter,
        AlarmDryThreshold,
        AlarmDryStart,
        AlarmDryStop,
        AlarmTamperThreshold,
        AlarmTamperVolumeLevel,
        AlarmTamperDetectTime,
        

        FirstLogEnable,
        FirstLogDuration,
        SecondLogEnable,
        SecondLogDuration,

        LogFlowAlarms,
        LogSystemAlarms,

        ResetAlarms,
        ResetSpecificAlarms,
        
        MbusMode,
        MbusConfigurationAmrSerialNumber,
        MbusConfigurationSlaveAddress,
        MbusConfigurationBaudRate,
        MbusConfigurationUnits,
        MbusConfiguratioFlowResolution,
        MbusConfiguratioVolumeResolution,
        MbusConfiguratioWorkMode,
        MbusConfiguratioPollingPeriod,
        MbusConfigurationDeviceID,
        MbusConfigurationTelegram,

        
        MbusParametersUpdateMode,
        MbusParametersInMinutes,
        MbusParametersFirst,
        MbusParametersSecond,
        MbusParametersAlarms,

        
        MbusPulsesMode,
        MbusPulsesHighWidth,
        MbusPulsesUnit,
        MbusPulsesResolution,

        MbusPulseAlarmMode,
        MbusPulseAlarmPeriod,
        MbusPulseAlarmRepeatTime,
        MbusPulseAlarmsEnable,

        /// <summary>
        /// MA420DefaultValues is a separate member from the MA420 minimum and maximum entries
        /// further up.
        /// </summary>
        MA420DefaultValues,

        SleepModeEnable,
        SleepModeDetectPeriod,
        SleepModeMeaureCycle,

        AccelerometerCalibration,

        SonataLCDType,     
                 
        A3GResolution,
        A3GTxInterval,
        A3GTxMode,
        A3GTxCounter,
        A3GAutoAlarmResetMode,
        A3GAutoAlarmReset,
        A3GAutoActiveMode,
        A3GAutoActiveVolume,
        A3GAlarms,

        A3GDsFrequency,
        A3GLogTBR,
        A3GBeaconType,

        A3GTimeMode,
        A3GTime,

        A3GCcwUpdateMode,
        A3GCcwUpdatePeriod,

        DFlowHighSetup,
        DFlowLowSetup,

        FlowDisplayFilterMode,
        FlowDisplayFilterPeriod,

        WmbusDeviceId,
        WmbusUnits,
        WmbusResolution,
        WmbusMode,
        WmbusHeaderData,
        WmbusSupplierInfo,
        WmbusTxPower,
        WmbusEncryptionKey,
        WmbusDataTelegram,
        WmbusTxEnable,
        WmbusTxInterval,
        WmbusSelfActiveMode,
        WmbusSelfActivationVolume,
        WmbusAlarms,

        PulseMaxFlow,

        TestModeState,

        AcamRegisters, 

        AcamAdvCfg,

        Stage2Calibration,

        PressureCfg,
        PulseAndQ420Type,

        /// <summary>
        /// The external encoder fields use both the ExtEncoder and ExtEnc prefixes.
        /// </summary>
        ExtEncoderSerialNumber,
        ExtEncoderUnits,
        ExtEncW2PulseWidth, 
        ExtEncTPOR,  
        ExtEncNumberOfDigits, 
        ExtEncManufacturer, 
        ExtEncTemperatureUnits,
        ExtEncPressureUnits,
        ExtEncFormat,
        ExtEncMessageType,
        ExtEncSendFlags,

        PipeStandardType,

        /// <summary>
        /// Low and high pressure alarms each have threshold, start, stop and filter entries,
        /// matching the leakage alarm layout.
        /// </summary>
        AlarmLowPressureThreshold,
        AlarmLowPressureStart,
        AlarmLowPressureStop,
        AlarmLowPressureFilter,

        AlarmHighPressureThreshold,
        AlarmHighPressureStart,
        AlarmHighPressureStop,
        AlarmHighPressureFilter,

        AlarmFreezeThreshold,

        AlarmHDryPipeFilter,

        /// <summary>
        /// These Calibration-suffixed members are distinct from DisplayMode (9) and
        /// EncoderParametersCounterType. Appending after the last member leaves all existing values
        /// unchanged.
        /// </summary>
        DisplayModeCalibration,
        EncoderParametersCounterTypeCalibration
    }
}

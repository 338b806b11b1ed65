/*
 * Holds the state behind the output settings screen: one private field per setting for the
 * encoder, pulse, Modbus, M-Bus, external encoder and Cz-prefixed groups. Most choices are stored
 * as a selected value beside an ObservableCollection of the same type, and many numeric values sit
 * next to a Limit<T> of the same type. Two read-only properties pick a label, and whether it is
 * shown, by comparing DeviceVersion with OctaveVersion_4_02_29. The ContentViewModelBase overrides
 * fix the view type, header text and icon. RevertChanges runs the base revert first and then asks
 * the MeterServiceManager from the IOC container for the output settings again.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using GalaSoft.MvvmLight.CommandWpf;
using Octave.UI.IOC;
using WaterMeter.Validation.Limits;
using Octave.UI.OctaveService;
using Octave.UI.ViewModel.ContentViewModels.Builder;
using Octave.WaterMeter.MeterLogic.DataObjects;

namespace Octave.UI.ViewModel.ContentViewModels
{
    public sealed partial class OutputSettingsViewModel : ContentViewModelBase
    {
        #region Members

        /// <summary>
        /// The selected output type sits beside m_outputTypes, a list of the same OutputType
        /// values. Most choices in this class follow this shape: a current selection plus an
        /// observable list that WPF bindings can follow when items are added or removed.
        /// </summary>
        private OutputType m_selectedOutputType;
        private ObservableCollection<OutputType> m_outputTypes;
        private EncoderModeType m_selectedEncoderModeType;
        private ObservableCollection<EncoderModeType> m_encoderModeTypes;
        /// <summary>
        /// There is no encoder-only list of pulse modes. The only ModulePulseMode collection is
        /// m_modulePulseModes further down, and it has the same element type as this selection and
        /// as the Modbus and M-Bus pulse mode selections.
        /// </summary>
        private ModulePulseMode m_selectedEncoderPulseMode;
        private ushort m_highWidth;
        /// <summary>
        /// Each Limit&lt;T&gt; here directly follows the value of the same type it is named for;
        /// m_highWidth is a ushort, so its limit is Limit&lt;ushort&gt;. If a value's type changes,
        /// the matching Limit type must change with it.
        /// </summary>
        private Limit<ushort> m_highWidthLimit;
        private ModulVolumeUnit m_selectedEncoderPulseUnit;
        private Resolution m_selectedResolution;
        private ObservableCollection<Resolution> m_encoderPulsesResolutionValues;
        private string m_amrSerialNumber;
        private ObservableCollection<ExternalPower> m_externalPowerValues;
        private ExternalPower m_selectedExternalPower;
        private ObservableCollection<Format> m_formatValues;
        private Format m_selectedFormat;
        private ObservableCollection<Manufacturer> m_manufacturerValues;
        private Manufacturer m_selectedManufacturer;
        private ObservableCollection<FlowType> m_flowTypeValues;
        private FlowType m_selectedFlowType;
        /// <summary>
        /// The output content flags are independent booleans, so any combination can be held at
        /// once, from none to all.
        /// </summary>
        private bool m_alarmSelected;
        private bool m_unitSelected;
        private DisplayUnit m_selectedEncoderUnits;
        private bool m_flowSelected;
        private bool m_volumeSelected;
        private byte m_pointPosition;
        private byte m_numberOfDigits;
        private Limit<byte> m_numberOfDigitsLimit;
        private byte m_w2ClockFreq;
        private short m_w2PulseWidth;
        private Limit<short> m_w2PulseWidthLimit;
        private float m_vSenseThreshold;
        private ushort m_batteryAccThreshold;
        private short m_tpor;
        private Limit<short> m_tporLimit;
        private ObservableCollection<CounterType> m_counterTypeValues;
        private CounterType m_selectedCounterType;
        private UpdateMode m_selectedUpdateMode;
        /// <summary>
        /// Two DateTime values are kept apart from m_firstAlarmVisible and m_secondAlarmVisible,
        /// the flags declared further down whose names match them.
        /// </summary>
        private DateTime m_firstTime;
        private DateTime m_secondTime;
        private bool m_measurementFailSelected;
        private bool m_lowBatterySelected;
        private bool m_tamperDetectionSelected;
        private bool m_leakageSelected;
        private bool m_waterBurstSelected;
        private bool m_dryPipeSelected;
        private bool m_reverseFlowSelected;
        private bool m_criticalChangeSelected;
        /// <summary>
        /// As a byte this holds only 0 to 255. m_inMinutesLimit can narrow that range but never
        /// widen it; a limit of 1 to 300, for example, could only be reached up to 255.
        /// </summary>
        private byte m_inMinutes;
        private Limit<byte> m_inMinutesLimit;
        private Resolution m_selectedParametersResolution;
        private bool m_firstAlarmVisible;
        private bool m_secondAlarmVisible;
        private bool m_periodAlarmVisible;
        /// <summary>
        /// The per-control enabled flags are separate fields from the values they are named after,
        /// so setting one does not touch the value it gates.
        /// </summary>
        private bool m_externalPowerEnabled;
        private bool m_alarmsEnabled;
        private bool m_flowTypeEnabled;
        private bool m_sendFlagsEnabled;
        private bool m_manufacturerEnabled;
        private bool m_pointPositionEnabled;
        private bool m_batteryAccThresholdEnabled;
        private bool m_vsenseThresholdEnabled;
        private bool m_w2PulseWidthEnabled;
        private bool m_w2ClockFreqEnabled;
        private bool m_unsupportedEnabled;
        private ObservableCollection<PulseUnit> m_pulseUnitValues;
        private PulseUnit m_selectedPulseUnit;
        private PulseOneMode m_selectedPulseOneMode;
        private Resolution m_selectedPulseOneResolution;
        private ushort m_pulseOneWidth;
        private Limit<ushort> m_pulseOneWidthLimit;
        private PulseTwoMode m_selectedPulseTwoMode;
        private Resolution m_selectedPulseTwoResolution;
        private ushort m_pulseTwoWidth;
        private Limit<ushort> m_pulseTwoWidthLimit;
        private String m_resolutionUnits;
        /// <summary>
        /// Each pulse output has its own list of modes and its own typed mode selection:
        /// PulseOneMode for the first output and PulseTwoMode for the second.
        /// </summary>
        private ObservableCollection<PulseOneMode> m_pulseOneModeValues;
        private ObservableCollection<PulseTwoMode> m_pulseTwoModeValues;
        /// <summary>
        /// m_pulse4Two0ModeValues is a second collection of PulseTwoMode next to
        /// m_pulseTwoModeValues. Because they are separate collections, their items can differ.
        /// </summary>
        private ObservableCollection<PulseTwoMode> m_pulse4Two0ModeValues;
        private bool m_pulseFieldsVisible;
        private ObservableCollection<Resolution> m_pulsesResolutionValues;
        /// <summary>
        /// The maximum flow is a double checked against a Limit&lt;double&gt;. Units are held as
        /// free text in m_pulseFlowUnits, not as an enum.
        /// </summary>
        private double m_pulseMaxFlow;
        private Limit<double> m_pulseMaxFlowLimit;
        private String m_pulseFlowUnits;
        /// <summary>
        /// m_maximum and m_minimum each have their own Limit&lt;double&gt;. m_minimumLow and
        /// m_minimumHigh are plain doubles with nothing beside them.
        /// </summary>
        private double m_maximum;
        private Limit<double> m_maximumLimit;
        private double m_minimumLow;
        private double m_minimumHigh;
        private double m_minimum;
        private Limit<double> m_minimumLimit;
        private String m_m420ImagePath;
        private String m_ma420Units;
        /// <summary>
        /// The Modbus group repeats the shape of the general fields under a modbus prefix: serial
        /// number, slave address with a byte limit, units, resolutions, update mode, alarm times
        /// and pulse settings.
        /// </summary>
        private string m_modbusAmrSerialNumber;
        private byte m_modbusSlaveAddress;
        private Limit<byte> m_modbusSlaveAddressLimit;
        private ObservableCollection<ModbusProtocol> m_modbusProtocolValues;
        private ObservableCollection<ModbusParity> m_modbusParityValues;
        private ModbusParity m_selectedModbusParity;
        private DisplayUnit m_selectedModbusUnits;
        private Resolution m_selectedModbusFlowResolution;
        private ObservableCollection<Resolution> m_modbusFlowResolutionValues;
        private Resolution m_selectedModbusVolumeResolution;
        private string m_modbusAlarmStatus;
        /// <summary>
        /// The baud rate is named without "selected" but plays the same role: it is the current
        /// choice from m_modbusBaudRateValues.
        /// </summary>
        private ModbusBaudRate m_modbusBaudRate;
        private ObservableCollection<ModbusBaudRate> m_modbusBaudRateValues;
        private UpdateMode m_selectedModbusUpdateMode;
        private bool m_modbusFirstAlarmVisible;
        private bool m_modbusSecondAlarmVisible;
        private bool m_modbusPeriodAlarmVisible;
        private byte m_modbusInMinutes;
        private Limit<byte> m_modbusInMinutesLimit;
        private DateTime m_modbusFirstTime;
        private DateTime m_modbusSecondTime;
        private ModulePulseMode m_selectedModbusPulseMode;
        private ushort m_modbusHighWidth;
        private Limit<ushort> m_modbusHighWidthLimit;
        private ModulVolumeUnit m_selectedModbusPulseUnit;
        private Resolution m_selectedModbusPulseResolution;
        private ObservableCollection<Resolution> m_modbusPulsesResolutionValues;
        private ModbusModeType m_selectedModbusModeType;
        private ObservableCollection<ModbusModeType> m_modbusModeValues;
        private ModbusStopBit m_selectedmodbusStopBit;
        private ObservableCollection<ModbusStopBit> m_modbusStopBitValues;
        /// <summary>
        /// There are twelve Modbus alarm flags, one boolean each. The M-Bus, pulse and
        /// encoder-pulse groups declare the same twelve names under their own prefixes.
        /// </summary>
        private bool m_modbusAlarmServiceSelected;
        private bool m_modbusAlarmLowBatterySelected;
        private bool m_modbusAlarmWatchdogSelected;
        private bool m_modbusAlarmTamperSelected;
        private bool m_modbusAlarmLeakegeSelected;
        private bool m_modbusAlarmWaterBurstSelected;
        private bool m_modbusAlarmDryPipeSelected;
        private bool m_modbusAlarmReverseSelected;
        private bool m_modbusUnitsChangeSelected;
        private bool m_modbusCriticalSelected;
        private bool m_modbusMeasFailSelected;
        private bool m_modbusAlarmFlowRateSelected;
        /// <summary>
        /// ModbusMbusWorkMode is shared, so the Modbus and M-Bus working modes, and their value
        /// lists, hold values of one enum.
        /// </summary>
        private ModbusMbusWorkMode m_modbusWorkingMode;
        private ObservableCollection<ModbusMbusWorkMode> m_modbusWorkingModeValues;
        private byte m_modbusPollingPeriod;
        private Limit<byte> m_modbusPollingPeriodLimit;

        /// <summary>
        /// The M-Bus group uses its own Mbus types for display units, flow resolution, baud rate
        /// and mode, in place of the DisplayUnit, Resolution and ModbusBaudRate types used by
        /// Modbus.
        /// </summary>
        private string m_mbusAmrSerialNumber;
        private byte m_mbusSlaveAddress;
        private Limit<byte> m_mbusSlaveAddressLimit;
        private MbusDisplayUnit m_selectedMbusUnits;
        private ObservableCollection<MbusDisplayUnit> m_mbusDisplayUnitsValues;
        private MbusFlowResolution m_selectedMbusFlowResolution;
        private ObservableCollection<MbusFlowResolution> m_mbusFlowResolutionValues;
        /// <summary>
        /// The volume resolution is typed MbusFlowResolution, the same type as the flow resolution,
        /// so its choices can come from m_mbusFlowResolutionValues.
        /// </summary>
        private MbusFlowResolution m_selectedMbusVolumeResolution;
        private MbusBaudRate m_mbusBaudRate;
        private ObservableCollection<MbusBaudRate> m_mbusBaudRateValues;
        private UpdateMode m_selectedMbusUpdateMode;
        private bool m_mbusFirstAlarmVisible;
        private bool m_mbusSecondAlarmVisible;
        private bool m_mbusPeriodAlarmVisible;
        private byte m_mbusInMinutes;
        private Limit<byte> m_mbusInMinuteshLimit;
        private DateTime m_mbusFirstTime;
        private DateTime m_mbusSecondTime;
        private ModulePulseMode m_selectedMbusPulseMode;
        private ushort m_mbusHighWidth;
        private Limit<ushort> m_mbusHighWidthLimit;
        private ModulVolumeUnit m_selectedMbusPulseUnit;
        private Resolution m_selectedMbusPulseResolution;
        private ObservableCollection<Resolution> m_mbusPulsesResolutionValues;
        private MbusModeType m_selectedMbusModeType;
        private ObservableCollection<MbusModeType> m_mbusModeValues;
        private bool m_mbusAlarmServiceSelected;
        private bool m_mbusAlarmLowBatterySelected;
        private bool m_mbusAlarmWatchdogSelected;
        private bool m_mbusAlarmTamperSelected;
        private bool m_mbusAlarmLeakegeSelected;
        private bool m_mbusAlarmWaterBurstSelected;
        private bool m_mbusAlarmDryPipeSelected;
        private bool m_mbusAlarmReverseSelected;
        private bool m_mbusUnitsChangeSelected;
        private bool m_mbusCriticalSelected;
        private bool m_mbusMeasFailSelected;
        private bool m_mbusAlarmFlowRateSelected;
        private ModbusMbusWorkMode m_mbusWorkingMode;
        private ObservableCollection<ModbusMbusWorkMode> m_mbusWorkingModeValues;
        private byte m_mbusPollingPeriod;
        private Limit<byte> m_mbusPollingPeriodLimit;
        /// <summary>
        /// The device id is held as a string while its limit is a Limit&lt;UInt32&gt;, so comparing
        /// the two requires the text to become a number first.
        /// </summary>
        private string m_mbusDeviceId;
        private Limit<UInt32> m_mbusDeviceIdLimit;
        /// <summary>
        /// There are nine telegram flags, each an independent boolean for one item the M-Bus
        /// telegram can include.
        /// </summary>
        private bool m_mbusTelegramAlarms;
        private bool m_mbusTelegramTemperature;
        private bool m_mbusTelegramSupplierInfo;
        private bool m_mbusTelegramFwVolume;
        private bool m_mbusTelegramBwVolume;
        private bool m_mbusTelegramRtcMeter;
        private bool m_mbusTelegramNetUnsignedVol;
        private bool m_mbusTelegramNetSignedVol;
        private bool m_mbusTelegramFlow;
        /// <summary>
        /// The alarm-over-pulse settings for the plain pulse output start here. The same shape
        /// appears four times, for pulse, encoder pulse, Modbus pulse and M-Bus pulse: a mode plus
        /// a period and a repeat time, each a byte with its own limit, followed by per-alarm flags.
        /// </summary>
        private AlarmOverPulseMode m_selectedPulseAlarmMode;
        private byte m_pulseAlarmPeriod;
        private Limit<byte> m_pulseAlarmPeriodLimit;
        private byte m_pulseAlarmRepeatTime;
        private Limit<byte> m_pulseAlarmRepeatTimeLimit;
        private bool m_pulseAlarmServiceSelected;
        private bool m_pulseAlarmLowBatterySelected;
        private bool m_pulseAlarmWatchdogSelected;
        private bool m_pulseAlarmTamperSelected;
        private bool m_pulseAlarmLeakegeSelected;
        private bool m_pulseAlarmWaterBurstSelected;
        private bool m_pulseAlarmDryPipeSelected;
        private bool m_pulseAlarmReverseSelected;
        private bool m_pulseUnitsChangeSelected;
        private bool m_pulseCriticalSelected;
        private bool m_pulseMeasFailSelected;
        private bool m_pulseAlarmFlowRateSelected;

        private AlarmOverPulseMode m_selectedEncoderPulseAlarmMode;
        private byte m_encoderPulseAlarmPeriod;
        private Limit<byte> m_encoderPulseAlarmPeriodLimit;
        private byte m_encoderPulseAlarmRepeatTime;
        private Limit<byte> m_encoderPulseAlarmRepeatTimeLimit;
        private bool m_encoderPulseAlarmServiceSelected;
        private bool m_encoderPulseAlarmLowBatterySelected;
        private bool m_encoderPulseAlarmWatchdogSelected;
        private bool m_encoderPulseAlarmTamperSelected;
        private bool m_encoderPulseAlarmLeakegeSelected;
        private bool m_encoderPulseAlarmWaterBurstSelected;
        private bool m_encoderPulseAlarmDryPipeSelected;
        private bool m_encoderPulseAlarmReverseSelected;
        private bool m_encoderPulseUnitsChangeSelected;
        private bool m_encoderPulseCriticalSelected;
        private bool m_encoderPulseMeasFailSelected;
        private bool m_encoderPulseAlarmFlowRateSelected;

        private AlarmOverPulseMode m_selectedModbusPulseAlarmMode;
        private byte m_modbusPulseAlarmPeriod;
        private Limit<byte> m_modbusPulseAlarmPeriodLimit;
        private byte m_modbusPulseAlarmRepeatTime;
        private Limit<byte> m_modbusPulseAlarmRepeatTimeLimit;
        private bool m_modbusPulseAlarmServiceSelected;
        private bool m_modbusPulseAlarmLowBatterySelected;
        private bool m_modbusPulseAlarmWatchdogSelected;
        private bool m_modbusPulseAlarmTamperSelected;
        private bool m_modbusPulseAlarmLeakegeSelected;
        private bool m_modbusPulseAlarmWaterBurstSelected;
        private bool m_modbusPulseAlarmDryPipeSelected;
        private bool m_modbusPulseAlarmReverseSelected;
        private bool m_modbusPulseUnitsChangeSelected;
        private bool m_modbusPulseCriticalSelected;
        /// <summary>
        /// The Modbus pulse group has an all-alarms flag and a flow-alarm flag in the places where
        /// the pulse and encoder-pulse groups have MeasFail and FlowRate. The M-Bus pulse group
        /// below also swaps MeasFail for an all-alarms flag.
        /// </summary>
        private bool m_modbusPulseAllAlarmsSelected;
        private bool m_modbusPulseAlarmFlowAlarmSelected;

        private AlarmOverPulseMode m_selectedMbusPulseAlarmMode;
        private byte m_mbusPulseAlarmPeriod;
        private Limit<byte> m_mbusPulseAlarmPeriodLimit;
        private byte m_mbusPulseAlarmRepeatTime;
        private Limit<byte> m_mbusPulseAlarmRepeatTimeLimit;
        private bool m_mbusPulseAlarmServiceSelected;
        private bool m_mbusPulseAlarmLowBatterySelected;
        private bool m_mbusPulseAlarmWatchdogSelected;
        private bool m_mbusPulseAlarmTamperSelected;
        private bool m_mbusPulseAlarmLeakegeSelected;
        private bool m_mbusPulseAlarmWaterBurstSelected;
        private bool m_mbusPulseAlarmDryPipeSelected;
        private bool m_mbusPulseAlarmReverseSelected;
        private bool m_mbusPulseUnitsChangeSelected;
        private bool m_mbusPulseCriticalSelected;
        private bool m_mbusPulseAllAlarmsSelected;
        private bool m_mbusPulseAlarmFlowRateSelected;

        /// <summary>
        /// The Cz-prefixed group starts here. Its numeric settings mostly pair a value with a Limit
        /// of the same type, such as a byte with a Limit&lt;byte&gt;.
        /// </summary>
        private string m_czManufatorSN;
        private string m_czSerialNumber;
        private ObservableCollection<CzUnits> m_czUnitsValues;
        private CzUnits m_czSelectedUnits;
        /// <summary>
        /// The enabled flag for the units choice is stored apart from m_czSelectedUnits, so the two
        /// are set independently.
        /// </summary>
        private bool m_czSelectedUnitsEnabled;
        private Resolution m_czSelectedResolution;
        private byte m_czStartDelay;
        private Limit<byte> m_czStartDelayLimit;
        private byte m_czCommTimeOut;
        private Limit<byte> m_czCommTimeOutLimit;
        /// <summary>
        /// Leak time is a uint and leak threshold a float, each with its own Limit of the matching
        /// type.
        /// </summary>
        private uint m_czLeakTime;
        private Limit<uint> m_czLeakTimeLimit;
        private float m_czLeakThreshold;
        private Limit<float> m_czLeakThresholdLimit;
        private byte m_czMaxFlowAvg;
        private Limit<byte> m_czMaxFlowAvgLimit;
        private byte m_czMinFlowAvg;
        private Limit<byte> m_czMinFlowAvgLimit;
        private ObservableCollection<CzSavePeriod> m_czSavePeriodValues;
        private CzSavePeriod m_czSelectedSavePeriod;
        private ObservableCollection<DayLightMode> m_czDayLightModeValues;
        private DayLightMode m_czSelectedDayLightMode;
        /// <summary>
        /// The two ushort configuration values have no Limit beside them, so only the 0 to 65535
        /// range of the type bounds them here.
        /// </summary>
        private ushort m_czFrameConfig;
        private ushort m_czStatusConfig;
        /// <summary>
        /// The first and second store periods are split into hour, day and month bytes. None has a
        /// limit of its own; the byte limits m_hoursLimit, m_daysFirstLimit, m_daysSecondLimit and
        /// m_monthsLimit are declared near the end of the members.
        /// </summary>
        private byte m_czStoreFirstPeriodHour;
        private byte m_czStoreFirstPeriodDay;
        private byte m_czStoreFirstPeriodMonth;
        private byte m_czStoreSecondPeriodHour;
        private byte m_czStoreSecondPeriodDay;
        private byte m_czStoreSecondPeriodMonth;
        /// <summary>
        /// The alarm volumes, including the night volume, are plain doubles. Only the max and min
        /// thresholds and scales have Limit fields.
        /// </summary>
        private double m_czMaxAlarmVolume;
        private CzAlarmPeriod m_czSelectedMaxAlarmPeriod;
        private CzAlarmPeriod m_czSelectedMinAlarmPeriod;
        private double m_czMinAlarmVolume;
        private double m_czNightAlarmVolume;
        private ObservableCollection<CzAlarmPeriod> m_czAlarmPeriodValues;
        private ObservableCollection<CzAlarmType> m_czAlarmTypeValues;
        private CzAlarmType m_czSelectedMaxAlarmType;
        private double m_czMaxAlarmThreshold;
        private Limit<double> m_czMaxAlarmThresholdLimit;
        private double m_czMinAlarmThreshold;
        private Limit<double> m_czMinAlarmThresholdLimit;
        private byte m_czMaxAlarmScale;
        private Limit<byte> m_czMaxAlarmScaleLimit;
        private byte m_czMinAlarmScale;
        private Limit<byte> m_czMinAlarmScaleLimit;
        private byte m_czNightAlarmStartHour;
        private byte m_czNightAlarmEndHour;
        /// <summary>
        /// The histogram thresholds are an array, but only one Limit&lt;float&gt; is declared for
        /// them, not one per element.
        /// </summary>
        private float[] m_czHistogramThreshold;
        private Limit<float> m_czHistogramThresholdLimit;
        private CzHistogramItem[] m_czHistTimeDistrib;

        /// <summary>
        /// The PulseAndQ420Type selection sits beside its list of choices,
        /// m_PulseAndQ420TypeValues.
        /// </summary>
        private PulseAndQ420Type m_selectedPulseAndQ420Type;
        private ObservableCollection<PulseAndQ420Type> m_PulseAndQ420TypeValues;

        /// <summary>
        /// The external encoder group reuses the encoder types Format, Manufacturer and DisplayUnit
        /// under an extEnc prefix. Only m_extEncNumberOfDigits has a limit; m_extEncW2PulseWidth
        /// and m_extEncTpor have none, unlike m_w2PulseWidth and m_tpor.
        /// </summary>
        private string m_extEncAmrSerialNumber;
        private Format m_extEncSelectedFormat;
        private EncoderExtMessageType m_extEncMessageType;
        private ObservableCollection<EncoderExtMessageType> m_extEncMessageTypeValues;
        private Manufacturer m_extEncSelectedManufacturer;
        private bool m_extEncUnitsSelected;
        private bool m_extEncVolumeSelected;
        private bool m_extEncCurrentFlowSelected;
        private bool m_extEncAlarmSelected;
        private bool m_extEncPressureSelected;
        private bool m_extEncTemperatureSelected;
        private bool m_extEncMaxFowSelected;
        private DisplayUnit m_extEncSelectedEncoderUnits;
        private byte m_extEncNumberOfDigits;
        private Limit<byte> m_extEncNumberOfDigitsLimit;
        private short m_extEncW2PulseWidth;
        private short m_extEncTpor;

        private PressureValueType m_extEncPressureUnits;
        private ObservableCollection<PressureValueType> m_extEncPressureUnitsValues;
        private TemperatureMode m_extEncTemperatureUnits;
        /// <summary>
        /// This list has the same element type as m_temperatureModeValues in the MODBUS_DATA
        /// region, but it is a separate collection.
        /// </summary>
        private ObservableCollection<TemperatureMode> m_temperatureUnitsValues;
        private bool m_extEncExtMessageVisible;
        /// <summary>
        /// m_moduleUnitsValues holds DisplayUnit, the type of m_selectedEncoderUnits,
        /// m_selectedModbusUnits and m_extEncSelectedEncoderUnits.
        /// </summary>
        private ObservableCollection<DisplayUnit> m_moduleUnitsValues;

        /// <summary>
        /// m_modulePulseUnits is the only ModulVolumeUnit list, matching the encoder, Modbus and
        /// M-Bus pulse unit selections.
        /// </summary>
        private ObservableCollection<ModulVolumeUnit> m_modulePulseUnits; 
        /// <summary>
        /// m_resolutionValues is a general Resolution list. Several Resolution selections above
        /// have no dedicated list of their own, for example m_selectedParametersResolution and
        /// m_czSelectedResolution.
        /// </summary>
        private ObservableCollection<Resolution> m_resolutionValues;

        /// <summary>
        /// There is one list each for AlarmOverPulseMode and UpdateMode, which have four and three
        /// selections respectively above.
        /// </summary>
        private ObservableCollection<AlarmOverPulseMode> m_alarmPulseModeValues;
        private ObservableCollection<UpdateMode> m_updateModeValues;

        private ObservableCollection<ModulePulseMode> m_modulePulseModes;

        /// <summary>
        /// These byte limits for hours, days and months are not named after any single value. Days
        /// have two limits, one named for the first period and one for the second.
        /// </summary>
        private Limit<byte> m_hoursLimit;
        private Limit<byte> m_daysFirstLimit;
        private Limit<byte> m_daysSecondLimit;
        private Limit<byte> m_monthsLimit;

        private bool m_loadModel;
        private int x;

        /// <summary>
        /// Three Modbus flags are declared here, apart from the other Modbus alarm booleans.
        /// </summary>
        private bool m_ModbusPSCommunicationErrorSelected;
        private bool m_ModbusPSLowPressureSelected;
        private bool m_ModbusPSHighPressureSelected;

        #endregion Members

        /// <summary>
        /// The label depends on the device version. Comparing enum values compares their underlying
        /// numbers, so this relies on later versions having larger values. A device at exactly
        /// OctaveVersion_4_02_29 passes the &gt;= check and gets AMRAndUnits; any earlier one gets
        /// MeasurementFail.
        /// </summary>
        public string AmrOrMeasurementFail
        {
            get
            {
                if (DeviceVersion >= DeviceVersion.OctaveVersion_4_02_29)
                {
                    return Octave.UI.Properties.Resources.AMRAndUnits;
                }
                return Octave.UI.Properties.Resources.MeasurementFail;
            }
        }
        /// <summary>
        /// Uses the same test as AmrOrMeasurementFail, so the two change together. Editing one
        /// threshold without the other would show or hide the wrong label.
        /// </summary>
        public bool AmrOrMeasurementFailVisible
        {
            get { return DeviceVersion >= DeviceVersion.OctaveVersion_4_02_29 ; }
        }

        #region ContentViewModelBase Members

        /// <summary>
        /// Identifies this content as the output settings view.
        /// </summary>
        public override ContentViewType ViewType
        {
            get { return ContentViewType.OutputSettings; }
        }

        /// <summary>
        /// The header text is read from the resource file each time it is requested, so it follows
        /// the resource culture in effect at that moment.
        /// </summary>
        public override string HeaderTitle
        {
            get { return Octave.UI.Properties.Resources.OutputSettings; }
        }

        /// <summary>
        /// The icon is returned as a relative path string, not an absolute URI, so what it points
        /// to depends on where it is resolved.
        /// </summary>
        public override string HeaderImage
        {
            get { return "../Images/BtnIcons58X50/output_icon.png"; }
        }

        /// <summary>
        /// The base revert runs first. The settings are then requested again from the meter service
        /// manager.
        /// </summary>
        public override void RevertChanges()
        {
            base.RevertChanges();
            // The manager is fetched from the IOC container on every call, not held in a field.
            IOCContainer.Get<MeterServiceManager>().GetOutputSettings(null, true);
        }

        #endregion
        #region MODBUS_DATA

        /// <summary>
        /// The MODBUS_DATA region holds a TemperatureMode list and selection, plus a flag for
        /// whether the number of digits is validated.
        /// </summary>
        private ObservableCollection<TemperatureMode> m_temperatureModeValues;
        private TemperatureMode m_selectedTemperatureMode;
        private bool _validateNumOfDigits;

        #endregion MODBUS_DATA
    }
}

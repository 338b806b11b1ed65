/*
 * Holds the editable state for a Sonata meter's output settings screen. The fields are grouped by
 * output type: general switches, 3G, pulse, Wmbus, external encoder, time and date, and Lora. Most
 * choice fields pair a selected value with an ObservableCollection of the options a bound list can
 * offer. Many numeric fields sit beside a Limit of the same numeric type. The members shown here
 * identify the view, revert edits by fetching settings from the meter service again, accept every
 * validity check, and pick a version-dependent alarm label.
 */
using GalaSoft.MvvmLight.Command;
using log4net;
using Octave.Communication;
using WaterMeter.Validation.Limits;
using Octave.UI.IOC;
using Octave.UI.OctaveService;
using Octave.UI.Properties;
using Octave.UI.Services;
using Octave.UI.ViewModel.ContentViewModels.Builder;
using Octave.WaterMeter.MeterLogic.DataObjects;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace Octave.UI.ViewModel.ContentViewModels
{
    public sealed partial class SonataOutputSettingsViewModel : ContentViewModelBase
    {
        #region Members

        #region Output Settings members
        #region Output settings

        //V8
        //V25
        private bool m_extEncMFPercentageSelected;
        //V29
        //V33
        /// <summary>
        /// Visibility switches for the alarm time fields, separate from the enabled switches below.
        /// </summary>
        private bool m_firstAlarmVisible;
        private bool m_secondAlarmVisible;
        private bool m_periodAlarmVisible;

        /// <summary>
        /// Enable switches for groups of controls, kept apart from the visibility switches above,
        /// so a field can be shown but locked.
        /// </summary>
        private bool m_alarmsEnabled;
        private bool m_flowTypeEnabled;
        private bool m_sendFlagsEnabled;
        private bool m_manufacturerEnabled;
        private bool m_pointPositionEnabled;
        private bool m_batteryAccThresholdEnabled;
        private bool m_vsenseThresholdEnabled;
        private bool m_unsupportedEnabled;

        //Modify Date V41
        private ObservableCollection<DisplayUnit> m_moduleUnitsValues;
        /// <summary>
        /// Option lists for the general display units, resolution, update mode and alarm-over-pulse
        /// mode. m_alarmPulseModeValues holds the choices for m_selectedPulseAlarmMode further
        /// down.
        /// </summary>
        private ObservableCollection<Resolution> m_resolutionValues;
        private ObservableCollection<UpdateMode> m_updateModeValues;
        private ObservableCollection<AlarmOverPulseMode> m_alarmPulseModeValues;
        private bool m_privilegeUserVisible;

        //Modify Date V46
        Octave.WaterMeter.MeterLogic.DataObjects.A3GTxMode m_3GTxMode;
        private ObservableCollection<Octave.WaterMeter.MeterLogic.DataObjects.A3GTxMode> m_3GTxModeValues;
        private ushort m_3GTxInterval;
        private Limit<ushort> m_3GTxIntervalLimit;
        private ushort m_3GAutoAlertReset;
        private Limit<ushort> m_3GAutoAlertResetLimit;
        private A3GAutoResetAlarmMode m_3GAutoAlertResetMode;
        private ObservableCollection<A3GAutoResetAlarmMode> m_3GAutoAlertResetModeValues;
        private byte m_3GOperationMode;
        private Octave.WaterMeter.MeterLogic.DataObjects.A3GResolutionDisplay m_3GResolution;
        private ObservableCollection<Octave.WaterMeter.MeterLogic.DataObjects.A3GResolutionDisplay> m_3GResolutionValues;
        private string m_3GSerialNumber;
        private ushort m_3GUserId;
        private Limit<ushort> m_3GUserIdLimit;
        private string m_3GFwVersion;
        private byte m_3GModuleId;
        private byte m_3GTxCounter;
        private Limit<byte> m_3GTxCounterLimit;
        private DisplayUnit m_3GUnits;
        private bool m_3GMeasurementFailSelected;
        private bool m_3GLowBatterySelected;
        private bool m_3GLeakageSelected;
        private bool m_3GReverseFlowSelected;
        private bool m_3GTamperSelected;
        private bool m_3GPipeBurstSelected;
        private Octave.WaterMeter.MeterLogic.DataObjects.A3GDsFrequency m_3GDsFrequencySelected;
        private ObservableCollection<Octave.WaterMeter.MeterLogic.DataObjects.A3GDsFrequency> m_3GDsFrequencyValues;
        private Octave.WaterMeter.MeterLogic.DataObjects.A3GSelfActiveMode m_3GAutoActivationSelected;
        private ObservableCollection<Octave.WaterMeter.MeterLogic.DataObjects.A3GSelfActiveMode> m_3GAutoActivationValues;
        private float m_3GSelfActiveVolume;
        private Limit<float> m_3GSelfActiveVolumeLimit;
        private ushort m_3GLogTBR;
        private Limit<ushort> m_3GLogTBRLimit;
        private A3GBeaconType m_3GBeaconType;
        private ObservableCollection<A3GBeaconType> m_3GBeaconTypeValues;
        /// <summary>
        /// The first read time has no mode field, while the second, third and fourth each pair a
        /// DateTime with an A3GReadTimeMode chosen from the single shared list
        /// m_3GReadTimeModeValues.
        /// </summary>
        private DateTime m_3GFirstTime;
        private Octave.WaterMeter.MeterLogic.DataObjects.A3GReadTimeMode m_3GSecondTimeMode;
        private DateTime m_3GSecondTime;
        private Octave.WaterMeter.MeterLogic.DataObjects.A3GReadTimeMode m_3GThirdTimeMode;
        private DateTime m_3GThirdTime;
        private Octave.WaterMeter.MeterLogic.DataObjects.A3GReadTimeMode m_3GFourthTimeMode;
        private DateTime m_3GFourthTime;
        private ObservableCollection<Octave.WaterMeter.MeterLogic.DataObjects.A3GReadTimeMode> m_3GReadTimeModeValues;
        private Octave.WaterMeter.MeterLogic.DataObjects.A3GCcwUpdateMode m_3GCcwUpdateMode;
        private ObservableCollection<Octave.WaterMeter.MeterLogic.DataObjects.A3GCcwUpdateMode> m_3GCcwUpdateModeValues;
        private ushort m_3GCcwUpdatePeriod;
        private Limit<ushort> m_3GCcwUpdatePeriodLimit;

        // Modify Date V48
        private ObservableCollection<PulseUnit> m_pulseUnitValues;
        private PulseUnit m_selectedPulseUnit;

        /// <summary>
        /// Pulse outputs one and two have separate mode types and lists (m_pulseModeValues,
        /// m_pulseTwoModeValues). Both take their resolution from the shared
        /// m_pulsesResolutionValues, which is a different list from m_resolutionValues.
        /// </summary>
        private PulseOneMode m_selectedPulseOneMode;
        private Resolution m_selectedPulseOneResolution;
        private ushort m_pulseOneWidth;
        /// <summary>
        /// From inside the Octave namespace, a bare WaterMeter can bind to Octave.WaterMeter first,
        /// so global:: makes this resolve to the top-level WaterMeter.Validation.Limits namespace.
        /// </summary>
        private global::WaterMeter.Validation.Limits.Limit<ushort> m_pulseOneWidthLimit;

        private PulseTwoMode m_selectedPulseTwoMode;
        private Resolution m_selectedPulseTwoResolution;
        private ushort m_pulseTwoWidth;
        private global::WaterMeter.Validation.Limits.Limit<ushort> m_pulseTwoWidthLimit;

        private string m_resolutionUnits;
        private ObservableCollection<PulseOneMode> m_pulseModeValues;
        private ObservableCollection<PulseTwoMode> m_pulseTwoModeValues;
        private ObservableCollection<Resolution> m_pulsesResolutionValues;

        private string m_pulseFlowUnits;
        private double m_pulseMaxFlow;
        /// <summary>
        /// Limits for the pulse max flow, alarm period and alarm repeat time, each typed to match
        /// its value field: double, byte and byte.
        /// </summary>
        private global::WaterMeter.Validation.Limits.Limit<double> m_pulseMaxFlowLimit;
        private AlarmOverPulseMode m_selectedPulseAlarmMode;
        private byte m_pulseAlarmPeriod;
        private global::WaterMeter.Validation.Limits.Limit<byte> m_pulseAlarmPeriodLimit;
        private byte m_pulseAlarmRepeatTime;
        private global::WaterMeter.Validation.Limits.Limit<byte> m_pulseAlarmRepeatTimeLimit;
        /// <summary>
        /// One flag per alarm kind that can be selected for the pulse output.
        /// </summary>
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

        //V55
        /* Wmbus */
        private string m_wmbusFeatureSet;
        private string m_wmbusHwVersion;
        private string m_wmbusFwVersion;
        private string m_wmbusSwVersion;
        /// <summary>
        /// The device id is held as a string even though its Limit is typed as uint.
        /// </summary>
        private string m_wmbusDeviceId;
        private Limit<uint> m_wmbusDeviceIdLimit;
        private DisplayUnit m_wmbusUnits;
        /// <summary>
        /// Volume and flow resolution are two separate selections drawn from the one shared list
        /// m_wmbusResolutionValues.
        /// </summary>
        private WmbusResolution m_wmbusVolumeResolution;
        private WmbusResolution m_wmbusFlowResolution;
        private ObservableCollection<WmbusResolution> m_wmbusResolutionValues;
        private WmbusMode m_wmbusMode;
        private ObservableCollection<WmbusMode> m_wmbusModeValues;
        private WmbusHeaderData m_wmbusHeaderData;
        private ObservableCollection<WmbusHeaderData> m_wmbusHeaderDataValues;
        private string m_wmbusSupplierInfo;
        private byte m_wmbusTxPower;
        private Limit<byte> m_wmbusTxPowerLimit;
        private string m_wmbusEncryptionKey;
        /// <summary>
        /// Data-type switches choosing which items the Wmbus telegram carries: alarms, supplier
        /// info, meter clock, forward volume, net unsigned volume and flow.
        /// </summary>
        private bool m_wmbusDTAlarms;
        private bool m_wmbusDTSupplierInfo;
        private bool m_wmbusDTRtcMeter;
        private bool m_wmbusDTForwardVolume;
        private bool m_wmbusDTNetUnsignedVolume;
        private bool m_wmbusDTFlow;
        private WmbusTxEnableMode m_wmbusTxEnable;
        private ObservableCollection<WmbusTxEnableMode> m_wmbusTxEnableValues;
        private uint m_wmbusTxInterval;
        private Limit<uint> m_wmbusTxIntervalLimit;
        private WmbusSelfActiveMode m_wmbusSelfActiveMode;
        private ObservableCollection<WmbusSelfActiveMode> m_wmbusSelfActiveModeValues;
        private float m_wmbusSelfActivationVolume;
        private Limit<float> m_wmbusSelfActivationVolumeLimit;
        /// <summary>
        /// Per-alarm selection flags for the Wmbus output, matching the 3G and Lora alarm flag
        /// sets.
        /// </summary>
        private bool m_wmbusMeasurementFailSelected;
        private bool m_wmbusLowBatterySelected;
        private bool m_wmbusLeakageSelected;
        private bool m_wmbusReverseFlowSelected;
        private bool m_wmbusTamperSelected;
        private bool m_wmbusPipeBurstSelected;
        private bool m_wmbusFlowRateSelected;
        private bool m_wmbusCriticalChangeSelected;
        //End V55

        // Ext Enc
        private string m_extEncAmrSerialNumber;

        /// <summary>
        /// A bare WaterMeter here resolves through the enclosing Octave namespace, so this names
        /// Octave.WaterMeter.MeterLogic.DataObjects.Format.
        /// </summary>
        private WaterMeter.MeterLogic.DataObjects.Format m_extEncSelectedFormat;

        private EncoderExtMessageType m_extEncMessageType;
        private ObservableCollection<EncoderExtMessageType> m_extEncMessageTypeValues;

        private Manufacturer m_extEncSelectedManufacturer;

        /// <summary>
        /// Switches for the content fields of the external encoder message.
        /// </summary>
        private bool m_extEncUnitsSelected;
        private bool m_extEncVolumeSelected;
        private bool m_extEncCurrentFlowSelected;
        private bool m_extEncAlarmSelected;
        private bool m_extEncPressureSelected;
        private bool m_extEncTemperatureSelected;
        private bool m_extEncMaxFowSelected;

        private DisplayUnit m_extEncSelectedEncoderUnits;

        /// <summary>
        /// The digit count is the only external encoder number paired with a Limit. The short
        /// fields below have none.
        /// </summary>
        private byte m_extEncNumberOfDigits;
        private Limit<byte> m_extEncNumberOfDigitsLimit;

        private short m_extEncW2PulseWidth;
        private short m_extEncTpor;

        /// <summary>
        /// Pressure and temperature units each pair a selection with their own option list.
        /// </summary>
        private PressureValueType m_extEncPressureUnits;
        private ObservableCollection<PressureValueType> m_extEncPressureUnitsValues;

        private TemperatureMode m_extEncTemperatureUnits;
        private ObservableCollection<TemperatureMode> m_temperatureUnitsValues;
        private bool m_extEncExtMessageVisible;
        #endregion

        #region Time and Date group
        /// <summary>
        /// Time and date are kept as two separate DateTime values.
        /// </summary>
        private DateTime m_time;
        private DateTime m_date;
        #endregion

        #region Lora Members
        /// <summary>
        /// Per-alarm selection flags for the Lora output.
        /// </summary>
        private bool m_LoraLowBatterySelected;
        private bool m_LoraMeasurementFailSelected;
        private bool m_LoraLeakageSelected;
        private bool m_LoraFlowRateAlarmSelected;
        private bool m_LoraReverseFlowSelected;
        private bool m_LoraAlarmCriticalSelected;
        private bool m_LoraAlarmDryPipeSelected;
        private bool m_LoraFreezeAlarmSelected;
        private bool m_LoraPipeBurstSelected;
        private bool m_LoraAlarmWatchdogSelected;
        private bool m_loraAlarmServiceRequiredSelected;
        private bool m_LoraAlarmUnitsChangeSelected;
        private LoraResolutionDisplay m_LoraResolutionDisplay;
        /// <summary>
        /// Unlike the other option lists, these Lora lists are public fields rather than private
        /// ones.
        /// </summary>
        public ObservableCollection<LoraResolutionDisplay> m_LoraResolutionValues;
        private LoraDayLightMode m_dayLightMode;
        public ObservableCollection<LoraDayLightMode> m_dayLightModes;
        /// <summary>
        /// Time zone choices, the selected zone, and a numeric offset stored alongside them.
        /// </summary>
        private ObservableCollection<ZoneInfo> _zoneInfoList;
        private ZoneInfo _zoneInfo;
        private double m_TimeZoneOffset;
        /// <summary>
        /// Lora identifiers and the AMR factor are held as text.
        /// </summary>
        private string m_LoraUnitId;
        private string m_LoraOmsId;
        private string m_LoraAmrFactor;
        private RadioModuleStatus m_LoraRadioStatus;
        public ObservableCollection<RadioModuleStatus> m_LoraRadioModuleStatusValues;
        #endregion

        #endregion

        #region Output window property
        /// <summary>
        /// Identifies this screen to the content framework as the Sonata output settings view.
        /// </summary>
        public override ContentViewType ViewType => ContentViewType.SonataOutputSettings;

        public override string HeaderTitle => Resources.SonataOutputSettings;
        /// <summary>
        /// A relative path to the header icon, resolved against the location the view is loaded
        /// from.
        /// </summary>
        public override string HeaderImage => "../Images/BtnIcons58X50/output_icon.png";

        /// <summary>
        /// Reverts in two steps: the base class restores its own state first, then the meter
        /// service manager taken from the IOC container is asked again for the Sonata output
        /// settings, called with null and true.
        /// </summary>
        public override void RevertChanges()
        {
            base.RevertChanges();
            IOCContainer.Get<MeterServiceManager>().GetSonataOutputSettings(null, true);
        }

        /// <summary>
        /// Always reports the settings as valid, whatever the field values are.
        /// </summary>
        public override bool CkeckValidity()
        {
            return true;
        }

        /// <summary>
        /// Label text for an alarm field whose meaning depends on the connected device's firmware
        /// version.
        /// </summary>
        public string AmrOrMeasurementFail
        {
            get
            {
                // Relies on the ordering of the DeviceVersion values. A device at exactly
                // SonataVersion_5_60_31 or later gets the AMR and units text, and any earlier
                // version gets the measurement fail text.
                if (DeviceVersion >= DeviceVersion.SonataVersion_5_60_31)
                {
                    return Resources.AMRAndUnits;
                }
                return Resources.MeasurementFail;
            }
        }

        #endregion
        #endregion
    }
}

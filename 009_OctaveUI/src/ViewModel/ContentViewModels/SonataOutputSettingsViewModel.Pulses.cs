/*
 * Holds the bindable 3G, pulse and wireless M-Bus output settings of the Sonata output screen.
 * Each editable property stores its value in a backing field, calls Dirty() to flag an unsaved
 * edit, and then raises change notification. Limit and option-list properties only raise
 * notification, because replacing a range or a choice list is not a user edit. The visibility and
 * enabled flags keep no state: they are recomputed on every read from SelectedOutputType, the
 * beacon type, the read-time modes and SecurityLevelToIsEnabledConverter.IsEnabled. Pulse unit,
 * resolution and maximum flow are linked, so changing one recomputes the width limits that depend
 * on it.
 */
using GalaSoft.MvvmLight.Messaging;
using log4net;
using WaterMeter.Validation.Limits;
using Octave.UI.Converters;
using Octave.UI.Enums;
using Octave.UI.OctaveService.MeterDataFields;
using Octave.WaterMeter;
using Octave.WaterMeter.MeterLogic.DataObjects;
using System.Collections.ObjectModel;



namespace Octave.UI.ViewModel.ContentViewModels
{
    public sealed partial class SonataOutputSettingsViewModel : ContentViewModelBase
    {
        /// <summary>
        /// The options offered for the 3G CCW update mode. Setting the list does not call Dirty(),
        /// so swapping it does not count as a pending change.
        /// </summary>
        public ObservableCollection<A3GCcwUpdateMode> A3GCcwUpdateModeValues
        {
            get { return m_3GCcwUpdateModeValues; }
            set
            {
                m_3GCcwUpdateModeValues = value;
                RaisePropertyChanged(() => A3GCcwUpdateModeValues);
            }
        }
        /// <summary>
        /// The setter stores any ushort as given and does not clamp it to A3GCcwUpdatePeriodLimit.
        /// The limit is a separate property that bound validation reads.
        /// </summary>
        public ushort A3GCcwUpdatePeriod
        {
            get { return m_3GCcwUpdatePeriod; }
            set
            {
                m_3GCcwUpdatePeriod = value;
                Dirty();
                RaisePropertyChanged(() => A3GCcwUpdatePeriod);
            }
        }
        /// <summary>
        /// The allowed range for A3GCcwUpdatePeriod. Only notification is raised and the stored
        /// period is not re-checked, so a value set before a narrower limit stays as it was.
        /// </summary>
        public Limit<ushort> A3GCcwUpdatePeriodLimit
        {
            get { return m_3GCcwUpdatePeriodLimit; }
            set
            {
                m_3GCcwUpdatePeriodLimit = value;
                RaisePropertyChanged(() => A3GCcwUpdatePeriodLimit);
            }
        }

        #region 3G Output Properties
        /// <summary>
        /// True for either 3G output type, A3gDS or A3gNB. False for Pulse and for every other
        /// output type.
        /// </summary>
        public bool A3GOutputViewVisible
        {
            get { return (SelectedOutputType == SonataOutputType.A3gDS || SelectedOutputType == SonataOutputType.A3gNB); }
        }

        /// <summary>
        /// The DS-only part of the 3G view, shown only when the output type is A3gDS.
        /// </summary>
        public bool A3GDsViewVisible
        {
            get { return (SelectedOutputType == SonataOutputType.A3gDS); }
        }

        /// <summary>
        /// The TBR log level is shown only for A3gNB, so it never shows together with
        /// A3GDsViewVisible.
        /// </summary>
        public bool A3GLogTBRIlKLevelVisible
        {
            get { return SelectedOutputType == SonataOutputType.A3gNB; }
        }

        /// <summary>
        /// Both conditions must hold. For example, with auto activation On but
        /// IsEnabled(A3GAutoActiveVolume) false at the current security level, the volume field
        /// stays disabled.
        /// </summary>
        public bool A3GTxAutoVolumeEnable
        {
            get { return (A3GAutoActivationSelected == A3GSelfActiveMode.On) && SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.A3GAutoActiveVolume); }
        }

        /// <summary>
        /// Requires the DS output type, a beacon type other than ReadCurrent, and security
        /// permission for A3GTime. These are the same three conditions as A3GSecondTimeModeEnabled.
        /// </summary>
        public bool A3GFirstTimeEnabled
        {
            get {

                return SelectedOutputType == SonataOutputType.A3gDS && A3GBeaconType != A3GBeaconType.ReadCurrent
                && SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.A3GTime);
            }
        }

        /// <summary>
        /// Controls whether the second read-time mode can be changed. It does not depend on the
        /// first time, so the second mode row is usable whenever the first time is.
        /// </summary>
        public bool A3GSecondTimeModeEnabled
        {
            get { return SelectedOutputType == SonataOutputType.A3gDS && A3GBeaconType != A3GBeaconType.ReadCurrent && SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.A3GTime); }
        }

        /// <summary>
        /// The second time value can be edited only when its mode row is enabled and that mode is
        /// set to Enable. Setting the mode to anything else greys out the time while keeping its
        /// stored value.
        /// </summary>
        public bool A3GSecondTimeEnabled
        {
            get { return A3GSecondTimeModeEnabled && A3GSecondTimeMode == A3GReadTimeMode.Enable; }
        }

        /// <summary>
        /// Adds A3GSecondTimeMode == Enable to the base DS, beacon and security conditions.
        /// Expanded, this equals A3GSecondTimeEnabled, so the third mode opens only when the second
        /// time is editable.
        /// </summary>
        public bool A3GThirdTimeModeEnabled
        {
            get
            {
                return SelectedOutputType == SonataOutputType.A3gDS && A3GBeaconType  != A3GBeaconType.ReadCurrent &&
                        A3GSecondTimeMode == A3GReadTimeMode.Enable && SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.A3GTime);
            }
        }

        /// <summary>
        /// The same pattern one step down: the third time value is editable only when its mode row
        /// is enabled and the third mode is Enable.
        /// </summary>
        public bool A3GThirdTimeEnabled
        {
            get { return A3GThirdTimeModeEnabled && A3GThirdTimeMode == A3GReadTimeMode.Enable; }
        }

        /// <summary>
        /// Checks the stored A3GThirdTimeMode value, not A3GThirdTimeModeEnabled. So it does not
        /// test A3GSecondTimeMode, and it follows whatever the third mode holds even while the
        /// third row itself is disabled.
        /// </summary>
        public bool A3GFourthTimeModeEnabled
        {
            get
            {
                return SelectedOutputType == SonataOutputType.A3gDS && A3GBeaconType != A3GBeaconType.ReadCurrent
                    && A3GThirdTimeMode == A3GReadTimeMode.Enable && SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.A3GTime);
            }
        }

        /// <summary>
        /// The fourth time value is editable when the fourth mode row is enabled and the fourth
        /// mode is Enable, the same rule as for the second and third times.
        /// </summary>
        public bool A3GFourthTimeEnabled
        {
            get { return A3GFourthTimeModeEnabled && A3GFourthTimeMode == A3GReadTimeMode.Enable; }
        }

        /// <summary>
        /// The beacon type is editable only for DS output. It has no beacon-type condition of its
        /// own, because it is the field the time rows depend on.
        /// </summary>
        public bool A3GBeaconTypeEnable
        {
            get
            {
                return SelectedOutputType == SonataOutputType.A3gDS &&
                    SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.A3GBeaconType);
            }
        }

        /// <summary>
        /// Depends only on the security level, with no output-type check. Its visibility is left to
        /// A3GLogTBRIlKLevelVisible.
        /// </summary>
        public bool A3GLogTBREnable
        {
            get { return SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.A3GLogTBR); }
        }

        /// <summary>
        /// Choices for pulse channel one's mode. Like the other value lists, setting it raises
        /// notification without Dirty().
        /// </summary>
        public ObservableCollection<PulseOneMode> PulseModeValues
        {
            get { return m_pulseModeValues; }
            set
            {
                m_pulseModeValues = value;
                RaisePropertyChanged(() => PulseModeValues);
            }
        }

        /// <summary>
        /// Choices for pulse channel two's mode, kept separate because channel two uses its own
        /// PulseTwoMode enum.
        /// </summary>
        public ObservableCollection<PulseTwoMode> PulseTwoModeValues
        {
            get { return m_pulseTwoModeValues; }
            set
            {
                m_pulseTwoModeValues = value;
                RaisePropertyChanged(() => PulseTwoModeValues);
            }
        }

        public ObservableCollection<PulseUnit> PulseUnitValues
        {
            get { return m_pulseUnitValues; }
            set
            {
                m_pulseUnitValues = value;
                RaisePropertyChanged(() => PulseUnitValues);
            }
        }

        /// <summary>
        /// The field is stored first so the helpers below see the new unit. The resolution list is
        /// rebuilt for the new unit and the current PulseMaxFlow, and ResolutionUnits gets the
        /// translated unit text. Both channels' width limits are then recomputed from the
        /// resolutions as they stand once InitPulsesResolution returns. The widths themselves are
        /// unchanged, but they are raised so views bound to them re-read them against the moved
        /// limits.
        /// </summary>
        public PulseUnit SelectedPulseUnit
        {
            get { return m_selectedPulseUnit; }
            set
            {
                m_selectedPulseUnit = value;
                Dirty();
                InitPulsesResolution(m_selectedPulseUnit, PulseMaxFlow);
                ResolutionUnits = EnumTranslator.TranslateEnum(m_selectedPulseUnit);
                UpdatePulse1WidthLimits(m_selectedPulseUnit, SelectedPulseOneResolution, PulseMaxFlow);
                UpdatePulse2WidthLimits(m_selectedPulseUnit, SelectedPulseTwoResolution, PulseMaxFlow);
                RaisePropertyChanged(() => PulseOneWidth);
                RaisePropertyChanged(() => PulseTwoWidth);
                RaisePropertyChanged(() => SelectedPulseUnit);
            }
        }

        /// <summary>
        /// Only stores, marks dirty and notifies. The mode has no effect on resolution or width
        /// limits here.
        /// </summary>
        public PulseOneMode SelectedPulseOneMode
        {
            get { return m_selectedPulseOneMode; }
            set
            {
                m_selectedPulseOneMode = value;
                Dirty();
                RaisePropertyChanged(() => SelectedPulseOneMode);
            }
        }

        /// <summary>
        /// Recomputes only channel one's width limit from the current unit, this resolution and
        /// PulseMaxFlow. Channel two's limit is left untouched.
        /// </summary>
        public Resolution SelectedPulseOneResolution
        {
            get { return m_selectedPulseOneResolution; }
            set
            {
                m_selectedPulseOneResolution = value;
                Dirty();
                UpdatePulse1WidthLimits(SelectedPulseUnit, m_selectedPulseOneResolution, PulseMaxFlow);
                RaisePropertyChanged(() => PulseOneWidth);
                RaisePropertyChanged(() => SelectedPulseOneResolution);
            }
        }

        /// <summary>
        /// Stored without clamping to PulseOneWidthLimit. The limit is recomputed when unit,
        /// channel-one resolution or max flow change.
        /// </summary>
        public ushort PulseOneWidth
        {
            get { return m_pulseOneWidth; }
            set
            {
                m_pulseOneWidth = value;
                Dirty();
                RaisePropertyChanged(() => PulseOneWidth);
            }
        }

        /// <summary>
        /// Set through UpdatePulse1WidthLimits whenever the unit, channel-one resolution or max
        /// flow changes.
        /// </summary>
        public global::WaterMeter.Validation.Limits.Limit<ushort> PulseOneWidthLimit
        {
            get { return m_pulseOneWidthLimit; }
            set
            {
                m_pulseOneWidthLimit = value;
                RaisePropertyChanged(() => PulseOneWidthLimit);
            }
        }

        /// <summary>
        /// Mirrors SelectedPulseOneMode for channel two: no dependent recalculation.
        /// </summary>
        public PulseTwoMode SelectedPulseTwoMode
        {
            get { return m_selectedPulseTwoMode; }
            set
            {
                m_selectedPulseTwoMode = value;
                Dirty();
                RaisePropertyChanged(() => SelectedPulseTwoMode);
            }
        }

        /// <summary>
        /// The channel-two counterpart of SelectedPulseOneResolution. Only UpdatePulse2WidthLimits
        /// runs and only PulseTwoWidth is re-raised.
        /// </summary>
        public Resolution SelectedPulseTwoResolution
        {
            get { return m_selectedPulseTwoResolution; }
            set
            {
                m_selectedPulseTwoResolution = value;
                Dirty();
                UpdatePulse2WidthLimits(SelectedPulseUnit, m_selectedPulseTwoResolution, PulseMaxFlow);
                RaisePropertyChanged(() => PulseTwoWidth);
                RaisePropertyChanged(() => SelectedPulseTwoResolution);
            }
        }

        /// <summary>
        /// Stored without clamping to PulseTwoWidthLimit, like PulseOneWidth.
        /// </summary>
        public ushort PulseTwoWidth
        {
            get { return m_pulseTwoWidth; }
            set
            {
                m_pulseTwoWidth = value;
                Dirty();
                RaisePropertyChanged(() => PulseTwoWidth);
            }
        }

        /// <summary>
        /// Recomputed through UpdatePulse2WidthLimits on unit, channel-two resolution or max flow
        /// changes.
        /// </summary>
        public global::WaterMeter.Validation.Limits.Limit<ushort> PulseTwoWidthLimit
        {
            get { return m_pulseTwoWidthLimit; }
            set
            {
                m_pulseTwoWidthLimit = value;
                RaisePropertyChanged(() => PulseTwoWidthLimit);
            }
        }

        /// <summary>
        /// Both channels pick their resolution from this one shared list, which
        /// InitPulsesResolution rebuilds when the unit or max flow changes.
        /// </summary>
        public ObservableCollection<Resolution> PulsesResolutionValues
        {
            get { return m_pulsesResolutionValues; }
            set
            {
                m_pulsesResolutionValues = value;
                RaisePropertyChanged(() => PulsesResolutionValues);
            }
        }

        /// <summary>
        /// Follows the same sequence as the SelectedPulseUnit setter: rebuild resolutions, then
        /// recompute both width limits, then re-raise both widths. ResolutionUnits is not touched
        /// because the unit has not changed. The value is not checked against PulseMaxFlowLimit in
        /// the setter.
        /// </summary>
        public double PulseMaxFlow
        {
            get { return m_pulseMaxFlow; }
            set
            {
                m_pulseMaxFlow = value;
                Dirty();
                InitPulsesResolution(SelectedPulseUnit, m_pulseMaxFlow);
                UpdatePulse1WidthLimits(SelectedPulseUnit, SelectedPulseOneResolution, m_pulseMaxFlow);
                UpdatePulse2WidthLimits(SelectedPulseUnit, SelectedPulseTwoResolution, m_pulseMaxFlow);
                RaisePropertyChanged(() => PulseOneWidth);
                RaisePropertyChanged(() => PulseTwoWidth);
                RaisePropertyChanged(() => PulseMaxFlow);
            }
        }

        /// <summary>
        /// The allowed range for PulseMaxFlow, exposed for bound validation only.
        /// </summary>
        public global::WaterMeter.Validation.Limits.Limit<double> PulseMaxFlowLimit
        {
            get { return m_pulseMaxFlowLimit; }
            set
            {
                m_pulseMaxFlowLimit = value;
                RaisePropertyChanged(() => PulseMaxFlowLimit);
            }
        }

        /// <summary>
        /// Display text for the resolution unit. It is refreshed from EnumTranslator each time
        /// SelectedPulseUnit is set.
        /// </summary>
        public string ResolutionUnits
        {
            get { return m_resolutionUnits; }
            set
            {
                m_resolutionUnits = value;
                RaisePropertyChanged(() => ResolutionUnits);
            }
        }

        /// <summary>
        /// Shown only for the Pulse output type, so it never shows together with the 3G views.
        /// </summary>
        public bool PulsesViewVisible
        {
            get { return SelectedOutputType == SonataOutputType.Pulse; }
        }

        /// <summary>
        /// Hard-coded to false, so the pulse alarm section stays hidden whatever the output type or
        /// alarm settings.
        /// </summary>
        public bool PulsesAlarmViewVisible
        {
            get { return false; }
        }

        /// <summary>
        /// A label only: setting it raises notification without Dirty().
        /// </summary>
        public string PulseFlowUnits
        {
            get { return m_pulseFlowUnits; }
            set
            {
                m_pulseFlowUnits = value;
                RaisePropertyChanged(() => PulseFlowUnits);
            }
        }

        /// <summary>
        /// Read fresh from DisplayUnitsConverter.CurrentVolumeUnit() on each get. With no backing
        /// field and no notification here, a bound view updates only when something raises this
        /// property's name.
        /// </summary>
        public string PulseVolumeUnits
        {
            get
            {
                return DisplayUnitsConverter.CurrentVolumeUnit();
            }
        }

        /// <summary>
        /// The alarm-over-pulse mode. Like the alarm flags below, it is part of a section
        /// PulsesAlarmViewVisible keeps hidden.
        /// </summary>
        public AlarmOverPulseMode SelectedPulseAlarmMode
        {
            get { return m_selectedPulseAlarmMode; }
            set
            {
                m_selectedPulseAlarmMode = value;
                Dirty();
                RaisePropertyChanged(() => SelectedPulseAlarmMode);
            }
        }

        /// <summary>
        /// A byte, so the period can only be 0 to 255. Narrower bounds come from
        /// PulseAlarmPeriodLimit.
        /// </summary>
        public byte PulseAlarmPeriod
        {
            get { return m_pulseAlarmPeriod; }
            set
            {
                m_pulseAlarmPeriod = value;
                Dirty();
                RaisePropertyChanged(() => PulseAlarmPeriod);
            }
        }

        /// <summary>
        /// Bounds for PulseAlarmPeriod, raised without marking the settings dirty.
        /// </summary>
        public global::WaterMeter.Validation.Limits.Limit<byte> PulseAlarmPeriodLimit
        {
            get { return m_pulseAlarmPeriodLimit; }
            set
            {
                m_pulseAlarmPeriodLimit = value;
                RaisePropertyChanged(() => PulseAlarmPeriodLimit);
            }
        }

        /// <summary>
        /// Stored as given within the byte range. PulseAlarmRepeatTimeLimit carries the narrower
        /// bounds.
        /// </summary>
        public byte PulseAlarmRepeatTime
        {
            get { return m_pulseAlarmRepeatTime; }
            set
            {
                m_pulseAlarmRepeatTime = value;
                Dirty();
                RaisePropertyChanged(() => PulseAlarmRepeatTime);
            }
        }

        public global::WaterMeter.Validation.Limits.Limit<byte> PulseAlarmRepeatTimeLimit
        {
            get { return m_pulseAlarmRepeatTimeLimit; }
            set
            {
                m_pulseAlarmRepeatTimeLimit = value;
                RaisePropertyChanged(() => PulseAlarmRepeatTimeLimit);
            }
        }

        /// <summary>
        /// Each alarm source is a separate bool, and toggling any one of them marks the settings
        /// dirty.
        /// </summary>
        public bool PulseAlarmServiceSelected
        {
            get { return m_pulseAlarmServiceSelected; }
            set
            {
                m_pulseAlarmServiceSelected = value;
                Dirty();
                RaisePropertyChanged(() => PulseAlarmServiceSelected);
            }
        }

        public bool PulseAlarmLowBatterySelected
        {
            get { return m_pulseAlarmLowBatterySelected; }
            set
            {
                m_pulseAlarmLowBatterySelected = value;
                Dirty();
                RaisePropertyChanged(() => PulseAlarmLowBatterySelected);
            }
        }

        public bool PulseAlarmWatchdogSelected
        {
            get { return m_pulseAlarmWatchdogSelected; }
            set
            {
                m_pulseAlarmWatchdogSelected = value;
                Dirty();
                RaisePropertyChanged(() => PulseAlarmWatchdogSelected);
            }
        }

        public bool PulseAlarmTamperSelected
        {
            get { return m_pulseAlarmTamperSelected; }
            set
            {
                m_pulseAlarmTamperSelected = value;
                Dirty();
                RaisePropertyChanged(() => PulseAlarmTamperSelected);
            }
        }

        /// <summary>
        /// Backed by the field m_pulseAlarmLeakegeSelected, whose spelling differs from the
        /// property name.
        /// </summary>
        public bool PulseAlarmLeakageSelected
        {
            get { return m_pulseAlarmLeakegeSelected; }
            set
            {
                m_pulseAlarmLeakegeSelected = value;
                Dirty();
                RaisePropertyChanged(() => PulseAlarmLeakageSelected);
            }
        }

        public bool PulseAlarmWaterBurstSelected
        {
            get { return m_pulseAlarmWaterBurstSelected; }
            set
            {
                m_pulseAlarmWaterBurstSelected = value;
                Dirty();
                RaisePropertyChanged(() => PulseAlarmWaterBurstSelected);
            }
        }

        public bool PulseAlarmDryPipeSelected
        {
            get { return m_pulseAlarmDryPipeSelected; }
            set
            {
                m_pulseAlarmDryPipeSelected = value;
                Dirty();
                RaisePropertyChanged(() => PulseAlarmDryPipeSelected);
            }
        }

        /// <summary>
        /// Backed by m_pulseAlarmFlowRateSelected. The name order differs from the other
        /// PulseAlarm... properties.
        /// </summary>
        public bool PulseFlowRateAlarmSelected
        {
            get { return m_pulseAlarmFlowRateSelected; }
            set
            {
                m_pulseAlarmFlowRateSelected = value;
                Dirty();
                RaisePropertyChanged(() => PulseFlowRateAlarmSelected);
            }
        }

        public bool PulseAlarmReverseSelected
        {
            get { return m_pulseAlarmReverseSelected; }
            set
            {
                m_pulseAlarmReverseSelected = value;
                Dirty();
                RaisePropertyChanged(() => PulseAlarmReverseSelected);
            }
        }

        /// <summary>
        /// Backed by m_pulseUnitsChangeSelected, without the Alarm part of the name.
        /// </summary>
        public bool PulseAlarmUnitsChangeSelected
        {
            get { return m_pulseUnitsChangeSelected; }
            set
            {
                m_pulseUnitsChangeSelected = value;
                Dirty();
                RaisePropertyChanged(() => PulseAlarmUnitsChangeSelected);
            }
        }

        public bool PulseAlarmCriticalSelected
        {
            get { return m_pulseCriticalSelected; }
            set
            {
                m_pulseCriticalSelected = value;
                Dirty();
                RaisePropertyChanged(() => PulseAlarmCriticalSelected);
            }
        }

        /// <summary>
        /// Backed by m_pulseMeasFailSelected, the last of the alarm-source flags.
        /// </summary>
        public bool PulseMeasFailAlarmsSelected
        {
            get { return m_pulseMeasFailSelected; }
            set
            {
                m_pulseMeasFailSelected = value;
                Dirty();
                RaisePropertyChanged(() => PulseMeasFailAlarmsSelected);
            }
        }

        #endregion

        #region WMbus Output Properties

        /// <summary>
        /// The wireless M-Bus feature set is kept as a string. Setting it marks the settings dirty
        /// like any edit.
        /// </summary>
        public string WmbusFeatureSet
        {
            get { return m_wmbusFeatureSet; }
            set
            {
                m_wmbusFeatureSet = value;
                Dirty();
                RaisePropertyChanged(() => WmbusFeatureSet);
            }
        }

        /// <summary>
        /// The version strings also call Dirty() when set, so writing them marks the screen as
        /// changed like a user edit.
        /// </summary>
        public string WmbusHwVersion
        {
            get { return m_wmbusHwVersion; }
            set
            {
                m_wmbusHwVersion = value;
                Dirty();
                RaisePropertyChanged(() => WmbusHwVersion);
            }
        }

        public string WmbusFwVersion
        {
            get { return m_wmbusFwVersion; }
            set
            {
                m_wmbusFwVersion = value;
                Dirty();
                RaisePropertyChanged(() => WmbusFwVersion);
            }
        }

        public string WmbusSwVersion
        {
            get { return m_wmbusSwVersion; }
            set
            {
                m_wmbusSwVersion = value;
                Dirty();
                RaisePropertyChanged(() => WmbusSwVersion);
            }
        }

        /// <summary>
        /// Held as a string while its limit is a Limit&lt;uint&gt;. The setter neither parses nor
        /// range-checks the text.
        /// </summary>
        public string WmbusDeviceId
        {
            get { return m_wmbusDeviceId; }
            set
            {
                m_wmbusDeviceId = value;
                Dirty();
                RaisePropertyChanged(() => WmbusDeviceId);
            }
        }

        /// <summary>
        /// The numeric range for the device id, applied by bound validation to the text in
        /// WmbusDeviceId.
        /// </summary>
        public Limit<uint> WmbusDeviceIdLimit
        {
            get { return m_wmbusDeviceIdLimit; }
            set
            {
                m_wmbusDeviceIdLimit = value;
                RaisePropertyChanged(() => WmbusDeviceIdLimit);
            }
        }

        /// <summary>
        /// Uses the DisplayUnit enum rather than the pulse unit type.
        /// </summary>
        public DisplayUnit WmbusUnits
        {
            get { return m_wmbusUnits; }
            set
            {
                m_wmbusUnits = value;
                Dirty();
                RaisePropertyChanged(() => WmbusUnits);
            }
        }

        /// <summary>
        /// Volume and flow resolution each keep their own value, but both draw their choices from
        /// WmbusResolutionValues.
        /// </summary>
        public WmbusResolution WmbusVolumeResolution
        {
            get { return m_wmbusVolumeResolution; }
            set
            {
                m_wmbusVolumeResolution = value;
                Dirty();
                RaisePropertyChanged(() => WmbusVolumeResolution);
            }
        }

        /// <summary>
        /// Set independently of WmbusVolumeResolution. Neither setter adjusts the other.
        /// </summary>
        public WmbusResolution WmbusFlowResolution
        {
            get { return m_wmbusFlowResolution; }
            set
            {
                m_wmbusFlowResolution = value;
                Dirty();
                RaisePropertyChanged(() => WmbusFlowResolution);
            }
        }

        /// <summary>
        /// The shared option list for both wireless M-Bus resolutions. Replacing it does not mark
        /// the settings dirty.
        /// </summary>
        public ObservableCollection<WmbusResolution> WmbusResolutionValues
        {
            get { return m_wmbusResolutionValues; }
            set
            {
                m_wmbusResolutionValues = value;
                RaisePropertyChanged(() => WmbusResolutionValues);
            }
        }

        /// <summary>
        /// Shares its name with its enum type, WmbusMode, so inside this class the bare name refers
        /// to this property.
        /// </summary>
        public WmbusMode WmbusMode
        {
            get { return m_wmbusMode; }
            set
            {
                m_wmbusMode = value;
                Dirty();
                RaisePropertyChanged(() => WmbusMode);
            }
        }

        /// <summary>
        /// The mode choices, set without Dirty() like the other value lists.
        /// </summary>
        public ObservableCollection<WmbusMode> WmbusModeValues
        {
            get { return m_wmbusModeValues; }
            set
            {
                m_wmbusModeValues = value;
                RaisePropertyChanged(() => WmbusModeValues);
            }
        }
        #endregion

    }
}

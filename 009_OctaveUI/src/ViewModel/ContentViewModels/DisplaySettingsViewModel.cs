/*
 * Backs the display settings screen for the water meter currently held by MeterServiceManager,
 * with one set of editable values serving both MeterType.Octave meters and other meter types. The
 * constructor builds the option lists and limits, then loads values from the meter object on the
 * UI dispatcher and clears the dirty mark that loading leaves behind. Property setters mark the
 * view dirty and raise change notifications, and a few also rebuild dependent limits or unit
 * lists. SaveChanges writes the edited values straight onto the meter object and compares each
 * section against a snapshot to learn which sections changed. It passes those flags to the
 * service's set call, whose callback may raise an encoder warning.
 */
using FluentValidation.Results;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Threading;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.UI.Converters;
using Octave.UI.IOC;
using Octave.UI.Messages.WaterMeterMessages;
using Octave.UI.OctaveService;
using Octave.UI.OctaveService.Delegates;
using Octave.UI.OctaveService.MeterDataFields;
using Octave.UI.Properties;
using Octave.UI.SystemNotifications;
using Octave.UI.Validation;
using Octave.UI.Validation.ViewModelValidation;
using Octave.UI.ViewModel.ContentViewModels.Builder;
using Octave.WaterMeter.MeterLogic;
using Octave.WaterMeter.MeterLogic.DataObjects;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using WaterMeter.Validation;
using WaterMeter.Validation.Limits;

namespace Octave.UI.ViewModel.ContentViewModels
{
    /// <summary>
    /// Encapsulates the functionality related to display settings for water meter
    /// </summary>
    public sealed class DisplaySettingsViewModel : ContentViewModelBase
    {
        #region Fields
        private DisplayUnit m_displayUnit;
        private DisplayMode m_displayMode;
        private ObservableCollection<DisplayUnit> m_displayUnits;
        private ObservableCollection<DisplayMode> m_displayModes;
        private byte m_alternateTimer;
        private Limit<byte> m_alternateTimerLimit;
        private byte m_volumeResolution;
        private Limit<byte> m_volumeResolutionLimit;
        private EventType m_selectedEventType;
        private ObservableCollection<EventType> m_eventTypeValues;
        private ObservableCollection<DisplayFactorMode> m_dispalyFactorValues;
        private DisplayFactorMode m_selectedDisplayFactor;
        private bool m_volumeResolutionEnabled;
        private ObservableCollection<TemperatureMode> m_temperatureModeValues;
        private TemperatureMode m_selectedTemperatureMode;
        private LCDType m_selectedLCDType;
        private ObservableCollection<LCDType> m_lcdTypeValues;
        /// <summary>
        /// Sent as the first flag of the MeterType.Octave save call; Load sets it, and its setter
        /// does not mark the view dirty.
        /// </summary>
        private bool m_updateVolumeUnits;
        private FlowDisplayFilterMode m_selectedFlowDispMode;
        private ObservableCollection<FlowDisplayFilterMode> m_flowDispModeValues;
        private byte m_flowDysplayFilterPeriod;
        private Limit<byte> m_flowDysplayFilterPeriodLimit;
        private Limit<byte> m_FlowTimePresentLimit;
        private Limit<byte> m_ClearScreenTimeLimit;
        /// <summary>
        /// Backs FirmwareTimePresentLimit, not the FirmwareTime value itself, which is kept in
        /// m_FirmwareTime.
        /// </summary>
        private Limit<byte> m_FirmwareTimePresent;
        private byte m_FlowTimePresent;
        private byte m_ClearScreenTime;
        private byte m_FirmwareTime;
        #endregion
        public override ContentViewType ViewType
        {
            get
            {
                return ContentViewType.DisplaySettings;
            }
        }

        public override string HeaderTitle
        {
            get
            {
                return Resources.DisplaySettings;
            }
        }

        public override string HeaderImage
        {
            get { return @"../Images/BtnIcons58X50/settings_icon.png"; }
        }

        /// <summary>
        /// Discards edits by asking the service to read display settings again. MeterType.Octave
        /// uses GetDisplaySettings and every other type uses GetSonataDisplaySettings, each with a
        /// null callback. No property of this class is reset here directly.
        /// </summary>
        public override void RevertChanges()
        {
            base.RevertChanges();
            var meterservice = IOCContainer.Get<MeterServiceManager>();
            if (meterservice.GetCurrentWaterMeter().MeterType == MeterType.Octave)
            {
                meterservice.GetDisplaySettings(null, true);

            }
            else
            {
                meterservice.GetSonataDisplaySettings(null, true);
            }
        }

        /// <summary>
        /// Nothing is written unless IsValid holds. Each section is snapshotted with its copy
        /// constructor, overwritten with the edited values, then compared with NotEquals, so only
        /// sections that really differ are flagged for the device.
        /// </summary>
        public override void SaveChanges()
        {
            base.SaveChanges();

            if (IsValid)
            {
                if (IsValid)
                {
                    bool volumeResolutionDigitsChanged;
                    // The edits below change this shared meter object in place, before the service
                    // call is made.
                    var waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();

                    // Taken before any assignment, so it compares the stored unit with the edited
                    // one. Only the non-Octave path sends it.
                    bool wasUnitsChanged = !(waterMeter.DisplayProperties.Units == DisplayUnit);

                    // Warn user about data erasing
                    if ((waterMeter.DisplayProperties.Precision != VolumeResolution) || (waterMeter.DisplayProperties.Units != DisplayUnit))
                    {

                        // Declining returns before anything on the meter object has been modified,
                        // so the meter keeps its old values.
                        if (!SystemNotification.ShowQuestion(Resources.LogsErasedQuestion))
                        {
                            return;
                        }

                    }
                    // The snapshot must be taken before the four assignments below, or NotEquals
                    // would compare the new values with themselves.
                    DisplayProperties oldProperty = new DisplayProperties(waterMeter.DisplayProperties);
                    waterMeter.DisplayProperties.Precision = VolumeResolution;
                    waterMeter.DisplayProperties.AlternateModeTimer = AlternateTimer;
                    waterMeter.DisplayProperties.Units = DisplayUnit;
                    waterMeter.DisplayProperties.DisplayMode = DisplayMode;

                    bool displayPropertyChanged = DisplayProperties.NotEquals(waterMeter.DisplayProperties, oldProperty);
                    // Captured in a local so the callback, which runs after the send, can still
                    // tell whether precision changed.
                    volumeResolutionDigitsChanged = (oldProperty.Precision != waterMeter.DisplayProperties.Precision);

                    var oldEventTypes = new MeterEventType(waterMeter.MeterEventType);
                    waterMeter.MeterEventType.EventType = SelectedEventType;
                    bool meterEventPropertyChanged = MeterEventType.NotEquals(waterMeter.MeterEventType, oldEventTypes);

                    // MeterType.Octave saves temperature, display factor, flow filter and timing;
                    // every other type saves only the screen type beyond the shared sections.
                    if (waterMeter.MeterType == MeterType.Octave)
                    {
                        var oldTemprature = new TemperatureConfig(waterMeter.TemperatureConfig);
                        waterMeter.TemperatureConfig.Mode = SelectedTemperatureMode;
                        // One temperature selection is applied to both the temperature config and,
                        // when present, the encoder extension config. Only the first of the two is
                        // included in the change check below.
                        if (waterMeter.EncoderExtInterface?.EncoderExtConfig != null)
                        {
                            waterMeter.EncoderExtInterface.EncoderExtConfig.TemperatureUnits = SelectedTemperatureMode;
                        }
                        bool temperaturePropertyChanged = TemperatureConfig.NotEquals(waterMeter.TemperatureConfig, oldTemprature);

                        var oldDisplayFactor = new DisplayFactor(waterMeter.DisplayFactor);
                        waterMeter.DisplayFactor.Multiplyer = SelectedDisplayFactor;
                        bool displayFactorPropertyChanged = DisplayFactor.NotEquals(waterMeter.DisplayFactor, oldDisplayFactor);

                        var oldDispFilter = new FlowDisplayFilter(waterMeter.FlowDisplayFilter);
                        waterMeter.FlowDisplayFilter.Mode = SelectedFlowDispMode;
                        waterMeter.FlowDisplayFilter.Period = FlowDysplayFilterPeriod;
                        bool displayFlowPropertyChanged = FlowDisplayFilter.NotEquals(waterMeter.FlowDisplayFilter, oldDispFilter);

                        // Stays false when the meter has no FlowDisplayTiming, so that section is
                        // not flagged and its values are not touched.
                        bool showFlowDisplayTime = false;
                        if (waterMeter.FlowDisplayTiming != null)
                        {
                            var oldFlowDisplayTime = new FlowDisplayTiming(waterMeter.FlowDisplayTiming);
                            waterMeter.FlowDisplayTiming.Delay = ClearScreenTime;
                            waterMeter.FlowDisplayTiming.FWVersion = FirmwareTime;
                            waterMeter.FlowDisplayTiming.WaterFlow = FlowTimePresent;
                            showFlowDisplayTime = FlowDisplayTiming.NotEquals(waterMeter.FlowDisplayTiming, oldFlowDisplayTime);
                        }

                        // Runs before the send, so any raised encoder resolution is already on the
                        // meter object when the settings go out.
                        UpdateEncoderDigits(VolumeResolution);

                        // The flags are positional, with UpdateVolumeUnits first and the timing
                        // flag seventh. Reordering the locals silently changes which sections are
                        // written.
                        IOCContainer.Get<MeterServiceManager>().SetDisplaySettings(UpdateVolumeUnits, displayPropertyChanged, meterEventPropertyChanged, displayFactorPropertyChanged, temperaturePropertyChanged, displayFlowPropertyChanged, showFlowDisplayTime, true, (p) =>
                        {
                            // The warning appears only when the send succeeded, precision changed,
                            // output is ExtendedEncoder and the encoder message type is
                            // ExtendedMM. A null EncoderExtInterface or config makes the last test
                            // false.
                            if (p == ResponseStatus.Success && volumeResolutionDigitsChanged && waterMeter.CommunicationMode.Mode == OutputType.ExtendedEncoder)
                            {
                                if (waterMeter.EncoderExtInterface?.EncoderExtConfig?.MessageType == EncoderExtMessageType.ExtendedMM)
                                {
                                    SystemNotification.ShowWarning(Resources.Encoder_Resolution_Should_Be_Changed);
                                }

                            }
                        });
                    }
                    else
                    {
                        // Screen type stands in for the Octave-only sections on other meter types.
                        var oldScreenType = new ScreenType(waterMeter.ScreenType);
                        waterMeter.ScreenType.Type = SelectedLCDType;

                        bool screenTypePropertyChanged = ScreenType.NotEquals(waterMeter.ScreenType, oldScreenType);
                        UpdateEncoderDigits(VolumeResolution);
                        // This call passes wasUnitsChanged where the Octave call passes
                        // UpdateVolumeUnits, and false in the fifth position.
                        IOCContainer.Get<MeterServiceManager>().SetSonataDisplaySettings(wasUnitsChanged, displayPropertyChanged, meterEventPropertyChanged, screenTypePropertyChanged, false, true, (p) =>
                        {
                            if (p == ResponseStatus.Success && volumeResolutionDigitsChanged && waterMeter.CommunicationMode.Mode == OutputType.ExtendedEncoder)
                            {
                                if (waterMeter.EncoderExtInterface?.EncoderExtConfig?.MessageType == EncoderExtMessageType.ExtendedMM)
                                {
                                    SystemNotification.ShowWarning(Resources.Encoder_Resolution_Should_Be_Changed);
                                }

                            }
                        });
                    }

                }

            }

        }

        /// <summary>
        /// Limits and unit lists are set before the values that depend on them. ClearDirty runs
        /// last because every value setter called here marks the view dirty.
        /// </summary>
        public override void LoadViewModelData()
        {
            base.LoadViewModelData();
            // CheckBeginInvokeOnUI runs the lambda at once on the UI thread and otherwise queues
            // it. When the view model is built off the UI thread, its values may arrive after the
            // constructor returns.
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                var waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();

                AlternateTimerLimit = WaterMeterLimits.GetToggleAlternateTimerLimit(waterMeter.MeterType);

                if (waterMeter.MeterType == MeterType.Octave)
                {
                    VolumeResolutionLimit = WaterMeterLimits.GetAccumulatorPrecisionLimit(MeterType.Octave);
                    DisplayUnits = WaterMeterLimits.GetOctaveDisplayUnits(waterMeter.SecurityLevel.Level, waterMeter.Holiday.Mode);
                }
                else
                {
                    // For types other than MeterType.Octave, both the unit list and the precision
                    // limit depend on the stored screen type.
                    UpdateDisplayUnits(waterMeter.ScreenType.Type);
                    UpdateVolumeLimits(waterMeter.ScreenType.Type);
                }

                VolumeResolution = waterMeter.DisplayProperties.Precision;
                AlternateTimer = waterMeter.DisplayProperties.AlternateModeTimer;
                DisplayUnit = waterMeter.DisplayProperties.Units;

                if (waterMeter.MeterType == MeterType.Octave)
                {
                    SelectedDisplayFactor = waterMeter.DisplayFactor.Multiplyer;
                    SelectedFlowDispMode = waterMeter.FlowDisplayFilter.Mode;
                    FlowDysplayFilterPeriod = waterMeter.FlowDisplayFilter.Period;
                    SelectedTemperatureMode = waterMeter.TemperatureConfig.Mode;
                    VolumeResolutionEnabled = true;
                  
                    //On 4.03 and later temp and flow time is not supported in the meter (don't have meter)

                    if (DeviceVersion >= DeviceVersion.OctaveVersion_4_02_26 &&
                    DeviceVersion < DeviceVersion.OctaveVersion_4_02_95)
                    {
                        // There is no null check on FlowDisplayTiming here, so within this version
                        // window the meter object must carry that section.
                        FlowTimePresent = waterMeter.FlowDisplayTiming.WaterFlow;
                        ClearScreenTime = waterMeter.FlowDisplayTiming.Delay;
                        FirmwareTime = waterMeter.FlowDisplayTiming.FWVersion;
                    }
                }
                else
                {
                    SelectedLCDType = waterMeter.ScreenType.Type;
                    // Remove returns false when the value is already gone, so a second load does
                    // not fail. The pruning is permanent for this instance, because the list is
                    // built only once in the constructor.
                    DisplayModes.Remove(DisplayMode.Alternate);
                    DisplayModes.Remove(DisplayMode.Exercise);
                    SelectedTemperatureMode = waterMeter.TemperatureConfig.Mode;
                    VolumeResolutionEnabled = true;

                }

                // Set after pruning, so a stored Alternate or Exercise mode is still assigned even
                // though the list no longer offers it. The setter also refreshes
                // DisplayAlternateVisible.
                DisplayMode = waterMeter.DisplayProperties.DisplayMode;
                SelectedEventType = waterMeter.MeterEventType.EventType;

                FlowDysplayFilterPeriodLimit = new Limit<byte>(1, 255);
                UpdateVolumeUnits = false;
                bool hasEncDisplay = waterMeter.CommunicationMode.Mode == OutputType.Encoder || waterMeter.CommunicationMode.Mode == OutputType.ExtendedEncoder;
                // UpdateVolumeUnits ends up true only for Encoder or ExtendedEncoder output at a
                // version from OctaveVersion_4_02_26 up to, but excluding, OctaveVersion_4_02_95.
                // In every other case it is false.
                if ((DeviceVersion >= DeviceVersion.OctaveVersion_4_02_26 && DeviceVersion < DeviceVersion.OctaveVersion_4_02_95) && hasEncDisplay)
                {
                    UpdateVolumeUnits = true;
                }
                ClearDirty();
            });


        }
        /// <summary>
        /// Returns false only in the case where Load forces UpdateVolumeUnits to true, so the user
        /// cannot clear it then. For example, ExtendedEncoder at OctaveVersion_4_02_26 gives
        /// hasEncDisplay true and inRange false, and the result is false. On bools, the
        /// non-short-circuit | gives the same result as ||.
        /// </summary>
        public bool IsUpdateVolumeUnitsEnabled
        {
            get
            {
                var waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
                bool hasEncDisplay = waterMeter.CommunicationMode.Mode == OutputType.Encoder || waterMeter.CommunicationMode.Mode == OutputType.ExtendedEncoder;
                bool inRange = !(DeviceVersion >= DeviceVersion.OctaveVersion_4_02_26 && DeviceVersion < DeviceVersion.OctaveVersion_4_02_95);

                return (!hasEncDisplay) | inRange;
            }
        }
        /// <summary>
        /// The setter stores any byte unchecked; the intended range is carried separately by
        /// FlowTimePresentLimit, which InitLimits sets to 1..10.
        /// </summary>
        public byte FlowTimePresent
        {
            get => m_FlowTimePresent;
            set
            {
                m_FlowTimePresent = value;
                Dirty();
                RaisePropertyChanged(() => FlowTimePresent);
            }
        }
        public byte ClearScreenTime
        {
            get => m_ClearScreenTime;
            set
            {
                m_ClearScreenTime = value;
                Dirty();
                RaisePropertyChanged(() => ClearScreenTime);
            }
        }
        /// <summary>
        /// Reads the backing field of FirmwareTime. When it is zero the clear-screen limit is 0..0,
        /// so a resource text is shown instead of the limit's ToString.
        /// </summary>
        public string ClearScreenTimeLimitMessage
        {
            get
            {
                if (m_FirmwareTime == 0)
                {
                    return Resources.ClearScreenTimeLimit;
                }

                return ClearScreenTimeLimit.ToString();
            }
        }
        /// <summary>
        /// A zero value collapses ClearScreenTimeLimit to 0..0 and forces ClearScreenTime to 0. Any
        /// other value restores 0..10. For example, setting 5 allows a clear time up to 10, and
        /// setting 0 afterwards resets a clear time of 7 to 0. The message property is raised
        /// because it depends on this value.
        /// </summary>
        public byte FirmwareTime
        {
            get => m_FirmwareTime;
            set
            {
                m_FirmwareTime = value;
                if (m_FirmwareTime==0)
                {
                    ClearScreenTimeLimit = new Limit<byte>(0, 0);
                    ClearScreenTime = 0;
                }
                   
                else
                {
                    ClearScreenTimeLimit = new Limit<byte>(0, 10);
                }
              
                Dirty();
                RaisePropertyChanged(() => FirmwareTime);
                RaisePropertyChanged(() => ClearScreenTimeLimitMessage);
            }
        }
        /// <summary>
        /// Precision limits depend on both the meter type and the chosen screen type. This method
        /// is called from Load and from the SelectedLCDType setter.
        /// </summary>
        private void UpdateVolumeLimits(LCDType lcd)
        {
            IWaterMeter waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
            VolumeResolutionLimit = WaterMeterLimits.GetAccumulatorPrecisionLimit(waterMeter.MeterType, lcd);
         
        }

        /// <summary>
        /// Adds nothing to the base handling, so meter data updates do not reload this view's
        /// values here.
        /// </summary>
        public override void WaterMeterDataUpdatedMessage(WaterMeterDataUpdatedMessage pMessage)
        {
            base.WaterMeterDataUpdatedMessage(pMessage);

        }
     
        #region Public Properties
        /// <summary>
        /// On save, a change here triggers the log-erase question, is written to
        /// DisplayProperties.Precision and feeds UpdateEncoderDigits.
        /// </summary>
        public byte VolumeResolution
        {
            get
            {
                return m_volumeResolution;
            }
            set
            {
                m_volumeResolution = value;
            
                Dirty();
                RaisePropertyChanged(() => VolumeResolution);
            }
        }
        /// <summary>
        /// Only raises the encoder resolution and never lowers it. The target is 4 minus the volume
        /// resolution. For example, resolution 1 gives 3, so an encoder Resolution of 2 becomes 3,
        /// while 3 or more is left as is. Resolution 5 gives -1. A meter without
        /// EncoderExtInterface is skipped.
        /// </summary>
        private void UpdateEncoderDigits(byte volumeResolution)
        {
            var waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
            if (waterMeter.EncoderExtInterface != null)
            {
                sbyte newResolution = (sbyte)(4 - (sbyte)volumeResolution);

                if ((sbyte)waterMeter.EncoderExtInterface.EncoderParams.Resolution < newResolution)
                {
                    waterMeter.EncoderExtInterface.EncoderParams.Resolution = (Resolution)newResolution;
                }
            }
        }
        /// <summary>
        /// Replaced by UpdateVolumeLimits whenever the screen type changes. Its setter does not
        /// mark the view dirty, because a limit is not a user edit.
        /// </summary>
        public Limit<byte> VolumeResolutionLimit
        {
            get
            {
                return m_volumeResolutionLimit;
            }
            set
            {
                m_volumeResolutionLimit = value;
                RaisePropertyChanged(() => VolumeResolutionLimit);
            }
        }
        public byte AlternateTimer
        {
            get
            {
                return m_alternateTimer;
            }
            set
            {
                m_alternateTimer = value;
                Dirty();
                RaisePropertyChanged(() => AlternateTimer);
            }
        }
        public Limit<byte> AlternateTimerLimit
        {
            get
            {
                return m_alternateTimerLimit;
            }
            set
            {
                m_alternateTimerLimit = value;
                RaisePropertyChanged(() => AlternateTimerLimit);
            }
        }
        /// <summary>
        /// Starts with every DisplayMode value. Load removes Alternate and Exercise for meter types
        /// other than MeterType.Octave.
        /// </summary>
        public ObservableCollection<DisplayMode> DisplayModes
        {
            get
            {
                return m_displayModes;
            }
            set
            {
                m_displayModes = value;
                RaisePropertyChanged(() => DisplayModes);
            }
        }
        /// <summary>
        /// Replaced as a whole collection rather than edited, so bindings pick up a new list
        /// through the property change.
        /// </summary>
        public ObservableCollection<DisplayUnit> DisplayUnits
        {
            get
            {
                return m_displayUnits;
            }
            set
            {
                m_displayUnits = value;
                RaisePropertyChanged(() => DisplayUnits);
            }
        }
        public DisplayUnit DisplayUnit
        {
            get
            {
                return m_displayUnit;
            }
            set
            {
                m_displayUnit = value;
                Dirty();
                RaisePropertyChanged(() => DisplayUnit);
            }
        }
        /// <summary>
        /// Also raises DisplayAlternateVisible, since that getter is derived from this value alone.
        /// </summary>
        public DisplayMode DisplayMode
        {
            get
            {
                return m_displayMode;
            }
            set
            {
                m_displayMode = value;
                Dirty();
                RaisePropertyChanged(() => DisplayMode);
                RaisePropertyChanged(() => DisplayAlternateVisible);
            }
        }

        /// <summary>
        /// Holds Short and Long, plus ExtendedLong for MeterType.Octave at OctaveVersion_4_3 or
        /// later, as filled by InitializeViewModel.
        /// </summary>
        public ObservableCollection<EventType> EventTypeValues
        {
            get
            {
                return m_eventTypeValues;
            }
            set
            {
                m_eventTypeValues = value;
                RaisePropertyChanged(() => EventTypeValues);
            }
        }

        public EventType SelectedEventType
        {
            get
            {
                return m_selectedEventType;
            }
            set
            {
                m_selectedEventType = value;
                Dirty();
                RaisePropertyChanged(() => SelectedEventType);
            }
        }

        public ObservableCollection<DisplayFactorMode> DisplayFactorModes
        {
            get
            {
                return m_dispalyFactorValues;
            }
            set
            {
                m_dispalyFactorValues = value;
                RaisePropertyChanged(() => DisplayFactorModes);
            }
        }

        public DisplayFactorMode SelectedDisplayFactor
        {
            get
            {
                return m_selectedDisplayFactor;
            }
            set
            {
                m_selectedDisplayFactor = value;
                Dirty();
                RaisePropertyChanged(() => SelectedDisplayFactor);
            }
        }
      /// <summary>
      /// Its setter skips Dirty, so toggling this alone does not mark the view changed.
      /// IsUpdateVolumeUnitsEnabled decides whether it is editable.
      /// </summary>
      public bool UpdateVolumeUnits
        {
            get
            {
                return m_updateVolumeUnits;
            }
            set
            {
                m_updateVolumeUnits = value;
                RaisePropertyChanged(() => UpdateVolumeUnits);
            }
        }
        /// <summary>
        /// The stored flag alone is not enough: the security-level check on
        /// EncoderConfigurationExternalPower must also pass.
        /// </summary>
        public bool VolumeResolutionEnabled
        {
            get
            {
                return m_volumeResolutionEnabled && SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.EncoderConfigurationExternalPower);
            }
            set
            {
                m_volumeResolutionEnabled = value;
                RaisePropertyChanged(() => VolumeResolutionEnabled);
            }
        }
        /// <summary>
        /// Both the DisplayMode field and the DisplayModeCalibration field must be enabled at the
        /// current security level.
        /// </summary>
        public bool IsDisplayModeEnabled
        {
            get
            {
                return (SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.DisplayMode) &&
                    SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.DisplayModeCalibration));
            }
        }
        public ObservableCollection<TemperatureMode> TemperatureModes
        {
            get
            {
                return m_temperatureModeValues;
            }
            set
            {
                m_temperatureModeValues = value;
                RaisePropertyChanged(() => TemperatureModes);
            }
        }

        public TemperatureMode SelectedTemperatureMode
        {
            get => m_selectedTemperatureMode;
            set
            {
                m_selectedTemperatureMode = value;
                Dirty();
                RaisePropertyChanged(() => SelectedTemperatureMode);
            }
        }
        /// <summary>
        /// Changing the screen type rebuilds the unit list and the precision limit. It then
        /// re-raises DisplayUnit and VolumeResolution so bound controls are checked against the new
        /// choices. The stored unit and resolution themselves are left as they are.
        /// </summary>
        public LCDType SelectedLCDType
        {
            get
            {
                return m_selectedLCDType;
            }
            set
            {
                m_selectedLCDType = value;
                Dirty();
                UpdateDisplayUnits(m_selectedLCDType);
                UpdateVolumeLimits(m_selectedLCDType);
                RaisePropertyChanged(() => DisplayUnit);
                RaisePropertyChanged(() => VolumeResolution);
                RaisePropertyChanged(() => SelectedLCDType);
            }
        }
        public ObservableCollection<LCDType> LCDTypeValues
        {
            get
            {
                return m_lcdTypeValues;
            }
            set
            {
                m_lcdTypeValues = value;
                RaisePropertyChanged(() => LCDTypeValues);
            }
        }
        public FlowDisplayFilterMode SelectedFlowDispMode
        {
            get => m_selectedFlowDispMode;
            set
            {
                m_selectedFlowDispMode = value;
                Dirty();
                RaisePropertyChanged(() => SelectedFlowDispMode);
            }
        }
        public ObservableCollection<FlowDisplayFilterMode> FlowDispModeValues
        {
            get
            {
                return m_flowDispModeValues;
            }
            set
            {
                m_flowDispModeValues = value;
                RaisePropertyChanged(() => FlowDispModeValues);
            }
        }
        /// <summary>
        /// The range 1..255 comes from FlowDysplayFilterPeriodLimit, which Load sets. The setter
        /// does not clamp the value.
        /// </summary>
        public byte FlowDysplayFilterPeriod
        {
            get => m_flowDysplayFilterPeriod;
            set
            {
                m_flowDysplayFilterPeriod = value;
                Dirty();
                RaisePropertyChanged(() => FlowDysplayFilterPeriod);
            }
        }
        public Limit<byte> FlowDysplayFilterPeriodLimit
        {
            get
            {
                return m_flowDysplayFilterPeriodLimit;
            }
            set
            {
                m_flowDysplayFilterPeriodLimit = value;
                RaisePropertyChanged(() => FlowDysplayFilterPeriodLimit);
            }
        }
        public Limit<byte> FlowTimePresentLimit
        {
            get => m_FlowTimePresentLimit;
            set
            {
                m_FlowTimePresentLimit = value;
                RaisePropertyChanged(() => FlowTimePresentLimit);
            }
        }
        public Limit<byte> ClearScreenTimeLimit
        {
            get => m_ClearScreenTimeLimit;
            set
            {
                m_ClearScreenTimeLimit = value;
                RaisePropertyChanged(() => ClearScreenTimeLimit);
            }
        }
        /// <summary>
        /// InitLimits sets this to 0..10; nothing else in this class changes it.
        /// </summary>
        public Limit<byte> FirmwareTimePresentLimit
        {
            get => m_FirmwareTimePresent;
            set
            {
                m_FirmwareTimePresent = value;
                RaisePropertyChanged(() => FirmwareTimePresentLimit);
            }
        }

        /// <summary>
        /// Each visibility getter reads the current meter on every call. This class raises no
        /// change notification for them, so they are picked up only when bindings re-read them.
        /// </summary>
        public bool UpdateModulesUnitsVisible
        {
            get
            {
                var currentWaterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
                if (currentWaterMeter.MeterType == MeterType.Octave) { return true; }
                return false;
            }
        }
        public bool DisplayFactorVisible
        {
            get
            {
                var currentWaterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
                if (currentWaterMeter.MeterType == MeterType.Octave) { return true; }
                return false;
            }
        }

        public bool DisplayAlternateVisible
        {
            get
            {
                return DisplayMode == Octave.WaterMeter.MeterLogic.DataObjects.DisplayMode.Alternate;
            }
        }
        /// <summary>
        /// True only for MeterType.Octave within the same version window that gates loading
        /// FlowDisplayTiming and forcing UpdateVolumeUnits.
        /// </summary>
        public bool IsRashutHamayimVisible
        {
            get
            {
                var currentWaterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
                if (currentWaterMeter.MeterType == MeterType.Octave && DeviceVersion >= DeviceVersion.OctaveVersion_4_02_26 &&
                        DeviceVersion < DeviceVersion.OctaveVersion_4_02_95)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// True only for MeterType.Sonata, even though the LCD-based paths in Load and SaveChanges
        /// serve every type other than MeterType.Octave.
        /// </summary>
        public bool ScreenTypeVisible
        {
            get
            {
                return IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().MeterType == MeterType.Sonata;
            }
        }

        public bool TemperatureVisible
        {
            get
            {
                return IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().MeterType == MeterType.Octave;
            }
        }
        public bool FlowDisplayFilterVisible
        {
            get
            {
                return IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().MeterType == MeterType.Octave;
            }
        }
        #endregion

        #region Public Interface

        /// <summary>
        /// The order matters. The limits and option lists must exist before LoadViewModelData
        /// assigns values and prunes DisplayModes.
        /// </summary>
        public DisplaySettingsViewModel()
        {
            InitLimits();
            InitializeViewModel();
            LoadViewModelData();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// These starting ranges apply until FirmwareTime reassigns ClearScreenTimeLimit.
        /// </summary>
        private void InitLimits()
        {
            FlowTimePresentLimit = new Limit<byte>(1, 10);
            ClearScreenTimeLimit = new Limit<byte>(0, 10);
            FirmwareTimePresentLimit = new Limit<byte>(0, 10);
        }

        /// <summary>
        /// Builds each option list from all values of its enum, except the event types, which are
        /// listed explicitly.
        /// </summary>
        private void InitializeViewModel()
        {
            IWaterMeter waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
            DisplayModes = new ObservableCollection<DisplayMode>(typeof(DisplayMode).GetEnumValues().Cast<DisplayMode>());
            EventTypeValues = new ObservableCollection<EventType>(new List<EventType>() { EventType.Short, EventType.Long });
            if (waterMeter.MeterType == MeterType.Octave && DeviceVersion >= DeviceVersion.OctaveVersion_4_3)
            {
                EventTypeValues.Add(EventType.ExtendedLong);
            }
            DisplayFactorModes = new ObservableCollection<DisplayFactorMode>(typeof(DisplayFactorMode).GetEnumValues().Cast<DisplayFactorMode>());
            TemperatureModes = new ObservableCollection<TemperatureMode>(typeof(TemperatureMode).GetEnumValues().Cast<TemperatureMode>());
            LCDTypeValues = new ObservableCollection<LCDType>(typeof(LCDType).GetEnumValues().Cast<LCDType>());
            FlowDispModeValues = new ObservableCollection<FlowDisplayFilterMode>(typeof(FlowDisplayFilterMode).GetEnumValues().Cast<FlowDisplayFilterMode>());

        }

        /// <summary>
        /// MeterType.Sonata uses its own unit list, and every other type reaching here uses
        /// GetAllegroDisplayUnits. Both depend on the screen type, security level and holiday mode.
        /// </summary>
        private void UpdateDisplayUnits(LCDType lcdType)
        {
            IWaterMeter waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();

            if (waterMeter.MeterType == MeterType.Sonata)
            {
                DisplayUnits = WaterMeterLimits.GetSonataDisplayUnits(lcdType, waterMeter.SecurityLevel.Level, waterMeter.Holiday.Mode);
            }
            else
            {
                DisplayUnits = WaterMeterLimits.GetAllegroDisplayUnits(lcdType, waterMeter.SecurityLevel.Level, waterMeter.Holiday.Mode);
            }
        }


        /// <summary>
        /// Validation is delegated to DisplaySettingsViewModelValidator, applied to this instance
        /// through ValidationHelper.
        /// </summary>
        public override ValidationResult SelfValidate()
        {
            return ValidationHelper.Validate<DisplaySettingsViewModelValidator, DisplaySettingsViewModel>(this);
        }
        #endregion
    }
}

/*
 * Holds the bindable state of an A3G output settings view: each property keeps its value in a
 * backing field and raises a change notification that a lambda names, so a rename stays
 * compile-checked. Setters of editable A3G values call Dirty() on every assignment. Limits,
 * visibility flags and most option lists do not call it; A3GDsFrequencyValues is the one list that
 * does. The Enabled flags join a stored flag with a per-field check from
 * SecurityLevelToIsEnabledConverter. The read-time modes form a chain in which disabling one
 * disables the next, and each mode change, like a beacon type change, ends with
 * Update3GTimesEnabled().
 */
using WaterMeter.Validation.Limits;
using Octave.UI.Converters;
using Octave.UI.OctaveService.MeterDataFields;
using Octave.WaterMeter.MeterLogic.DataObjects;
using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace Octave.UI.ViewModel.ContentViewModels
{
    public sealed partial class SonataOutputSettingsViewModel : ContentViewModelBase
    {
        /// <summary>
        /// Reads true only when the stored flag is true and the converter's IsEnabled check passes
        /// for MeterFieldType.EncoderConfigurationVSenseThreshold. Assigning true while that check
        /// fails still reads back false.
        /// </summary>
        public bool VsenseThresholdEnabled
        {
            // The && short-circuits, so the converter is not consulted at all while the stored
            // flag is false. The check runs again on every read, but within these properties a
            // notification goes out only when the setter runs.
            get { return m_vsenseThresholdEnabled && SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.EncoderConfigurationVSenseThreshold); }
            set
            {
                m_vsenseThresholdEnabled = value;
                RaisePropertyChanged(() => VsenseThresholdEnabled);
            }
        }

        /// <summary>
        /// Same pattern as VsenseThresholdEnabled, gated on
        /// EncoderConfigurationBatteryAccThreshold. A false stored flag wins regardless of the
        /// converter.
        /// </summary>
        public bool BatteryAccThresholdEnabled
        {
            get { return m_batteryAccThresholdEnabled && SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.EncoderConfigurationBatteryAccThreshold); }
            set
            {
                m_batteryAccThresholdEnabled = value;
                RaisePropertyChanged(() => BatteryAccThresholdEnabled);
            }
        }

        /// <summary>
        /// Same stored-flag-and-converter pattern, gated on EncoderConfigurationPointPosition.
        /// </summary>
        public bool PointPositionEnabled
        {
            get { return m_pointPositionEnabled && SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.EncoderConfigurationPointPosition); }
            set
            {
                m_pointPositionEnabled = value;
                RaisePropertyChanged(() => PointPositionEnabled);
            }
        }

        /// <summary>
        /// Same pattern, gated on EncoderConfigurationManufacturer.
        /// </summary>
        public bool ManufacturerEnabled
        {
            get { return m_manufacturerEnabled && SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.EncoderConfigurationManufacturer); }
            set
            {
                m_manufacturerEnabled = value;
                RaisePropertyChanged(() => ManufacturerEnabled);
            }
        }

        /// <summary>
        /// Same pattern, gated on EncoderConfigurationSendFlags.
        /// </summary>
        public bool SendFlagsEnabled
        {
            get { return m_sendFlagsEnabled && SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.EncoderConfigurationSendFlags); }
            set
            {
                m_sendFlagsEnabled = value;
                RaisePropertyChanged(() => SendFlagsEnabled);
            }
        }

        /// <summary>
        /// Same pattern, gated on EncoderConfigurationFlowType.
        /// </summary>
        public bool FlowTypeEnabled
        {
            get { return m_flowTypeEnabled && SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.EncoderConfigurationFlowType); }
            set
            {
                m_flowTypeEnabled = value;
                RaisePropertyChanged(() => FlowTypeEnabled);
            }
        }

        /// <summary>
        /// Same pattern, gated on EncoderConfigurationAlarms. Nothing in these setters links this
        /// flag to the individual alarm-selection flags further down.
        /// </summary>
        public bool AlarmsEnabled
        {
            get { return m_alarmsEnabled && SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.EncoderConfigurationAlarms); }
            set
            {
                m_alarmsEnabled = value;
                RaisePropertyChanged(() => AlarmsEnabled);
            }
        }

        /// <summary>
        /// Unlike the Enabled flags above, the Visible flags, UnsupportedEnabled and
        /// PrivilegeUserVisible return their stored field with no converter check. None of them
        /// calls Dirty().
        /// </summary>
        public bool FirstAlarmVisible
        {
            get { return m_firstAlarmVisible; }
            set
            {
                m_firstAlarmVisible = value;
                RaisePropertyChanged(() => FirstAlarmVisible);
            }
        }

        public bool SecondAlarmVisible
        {
            get { return m_secondAlarmVisible; }
            set
            {
                m_secondAlarmVisible = value;
                RaisePropertyChanged(() => SecondAlarmVisible);
            }
        }

        public bool PeriodAlarmVisible
        {
            get { return m_periodAlarmVisible; }
            set
            {
                m_periodAlarmVisible = value;
                RaisePropertyChanged(() => PeriodAlarmVisible);
            }
        }

        public bool UnsupportedEnabled
        {
            get { return m_unsupportedEnabled; }
            set
            {
                m_unsupportedEnabled = value;
                RaisePropertyChanged(() => UnsupportedEnabled);
            }
        }

        public bool PrivilegeUserVisible
        {
            get { return m_privilegeUserVisible; }
            set
            {
                m_privilegeUserVisible = value;
                RaisePropertyChanged(() => PrivilegeUserVisible);
            }
        }

        /// <summary>
        /// Option lists for selectors. Replacing a list raises its own notification but does not
        /// call Dirty(), unlike the value setters.
        /// </summary>
        public ObservableCollection<DisplayUnit> ModuleUnitsValues
        {
            get { return m_moduleUnitsValues; }
            set
            {
                m_moduleUnitsValues = value;
                RaisePropertyChanged(() => ModuleUnitsValues);
            }
        }

        public ObservableCollection<Resolution> ResolutionValues
        {
            get { return m_resolutionValues; }
            set
            {
                m_resolutionValues = value;
                RaisePropertyChanged(() => ResolutionValues);
            }
        }

        /// <summary>
        /// Backing field of ParametersResolutionValues, a list of Resolution choices kept separate
        /// from ResolutionValues.
        /// </summary>
        private ObservableCollection<Resolution> m_parametersResolutionValues;
        public ObservableCollection<Resolution> ParametersResolutionValues
        {
            get { return m_parametersResolutionValues; }
            set
            {
                m_parametersResolutionValues = value;
                RaisePropertyChanged(() => ParametersResolutionValues);
            }
        }

        public ObservableCollection<UpdateMode> UpdateModeValues
        {
            get { return m_updateModeValues; }
            set
            {
                m_updateModeValues = value;
                RaisePropertyChanged(() => UpdateModeValues);
            }
        }

        public ObservableCollection<AlarmOverPulseMode> AlarmPulseModeValues
        {
            get { return m_alarmPulseModeValues; }
            set
            {
                m_alarmPulseModeValues = value;
                RaisePropertyChanged(() => AlarmPulseModeValues);
            }
        }

        /// <summary>
        /// Also raises A3GTxAutoVolumeEnable, so a binding on it re-reads after the transmit mode
        /// changes. A3GAutoActivationSelected raises the same property, so a change to either one
        /// refreshes it.
        /// </summary>
        public A3GTxMode A3GTxMode
        {
            get { return m_3GTxMode; }
            set
            {
                m_3GTxMode = value;
                Dirty();
                RaisePropertyChanged(() => A3GTxMode);
                RaisePropertyChanged(() => A3GTxAutoVolumeEnable);
            }
        }

        public ObservableCollection<A3GTxMode> A3GTxModeValues
        {
            get { return m_3GTxModeValues; }
            set
            {
                m_3GTxModeValues = value;
                RaisePropertyChanged(() => A3GTxModeValues);
            }
        }

        /// <summary>
        /// There is no equality check, so assigning the current value still calls Dirty() and
        /// raises the event. The setter does not compare the value with A3GAutoAlertResetLimit;
        /// that limit is a separate property.
        /// </summary>
        public ushort A3GAutoAlertReset
        {
            get { return m_3GAutoAlertReset; }
            set
            {
                m_3GAutoAlertReset = value;
                Dirty();
                RaisePropertyChanged(() => A3GAutoAlertReset);
            }
        }

        /// <summary>
        /// Limit setters raise only their own notification and never call Dirty(), unlike the value
        /// setters they pair with.
        /// </summary>
        public Limit<ushort> A3GAutoAlertResetLimit
        {
            get { return m_3GAutoAlertResetLimit; }
            set
            {
                m_3GAutoAlertResetLimit = value;
                RaisePropertyChanged(() => A3GAutoAlertResetLimit);
            }
        }

        public A3GAutoResetAlarmMode A3GAutoAlertResetMode
        {
            get { return m_3GAutoAlertResetMode; }
            set
            {
                m_3GAutoAlertResetMode = value;
                Dirty();
                RaisePropertyChanged(() => A3GAutoAlertResetMode);
            }
        }

        public ObservableCollection<A3GAutoResetAlarmMode> A3GAutoAlertResetModeValues
        {
            get { return m_3GAutoAlertResetModeValues; }
            set
            {
                m_3GAutoAlertResetModeValues = value;
                RaisePropertyChanged(() => A3GAutoAlertResetModeValues);
            }
        }

        /// <summary>
        /// Stored as assigned. A3GTxIntervalLimit is exposed separately and is not applied in this
        /// setter.
        /// </summary>
        public ushort A3GTxInterval
        {
            get { return m_3GTxInterval; }
            set
            {
                m_3GTxInterval = value;
                Dirty();
                RaisePropertyChanged(() => A3GTxInterval);
            }
        }

        public Limit<ushort> A3GTxIntervalLimit
        {
            get { return m_3GTxIntervalLimit; }
            set
            {
                m_3GTxIntervalLimit = value;
                RaisePropertyChanged(() => A3GTxIntervalLimit);
            }
        }

        public byte A3GOperationMode
        {
            get { return m_3GOperationMode; }
            set
            {
                m_3GOperationMode = value;
                Dirty();
                RaisePropertyChanged(() => A3GOperationMode);
            }
        }

        public A3GResolutionDisplay A3GResolution
        {
            get { return m_3GResolution; }
            set
            {
                m_3GResolution = value;
                Dirty();
                RaisePropertyChanged(() => A3GResolution);
            }
        }

        public ObservableCollection<A3GResolutionDisplay> A3GResolutionValues
        {
            get { return m_3GResolutionValues; }
            set
            {
                m_3GResolutionValues = value;
                RaisePropertyChanged(() => A3GResolutionValues);
            }
        }

        public string A3GSerialNumber
        {
            get { return m_3GSerialNumber; }
            set
            {
                m_3GSerialNumber = value;
                Dirty();
                RaisePropertyChanged(() => A3GSerialNumber);
            }
        }

        /// <summary>
        /// The value is not checked against A3GUserIdLimit here. Any ushort from 0 to 65535 is
        /// stored and marks the settings dirty.
        /// </summary>
        public ushort A3GUserId
        {
            get { return m_3GUserId; }
            set
            {
                m_3GUserId = value;
                Dirty();
                RaisePropertyChanged(() => A3GUserId);
            }
        }

        public Limit<ushort> A3GUserIdLimit
        {
            get { return m_3GUserIdLimit; }
            set
            {
                m_3GUserIdLimit = value;
                RaisePropertyChanged(() => A3GUserIdLimit);
            }
        }

        public string A3GFwVersion
        {
            get { return m_3GFwVersion; }
            set
            {
                m_3GFwVersion = value;
                Dirty();
                RaisePropertyChanged(() => A3GFwVersion);
            }
        }

        public byte A3GModuleId
        {
            get { return m_3GModuleId; }
            set
            {
                m_3GModuleId = value;
                Dirty();
                RaisePropertyChanged(() => A3GModuleId);
            }
        }

        /// <summary>
        /// Byte-wide counter, 0 to 255. A3GTxCounterLimit is held separately and not enforced by
        /// this setter.
        /// </summary>
        public byte A3GTxCounter
        {
            get { return m_3GTxCounter; }
            set
            {
                m_3GTxCounter = value;
                Dirty();
                RaisePropertyChanged(() => A3GTxCounter);
            }
        }

        public Limit<byte> A3GTxCounterLimit
        {
            get { return m_3GTxCounterLimit; }
            set
            {
                m_3GTxCounterLimit = value;
                RaisePropertyChanged(() => A3GTxCounterLimit);
            }
        }

        public DisplayUnit A3GUnits
        {
            get { return m_3GUnits; }
            set
            {
                m_3GUnits = value;
                Dirty();
                RaisePropertyChanged(() => A3GUnits);
            }
        }

        /// <summary>
        /// Each alarm-selection flag is an independent bool that calls Dirty() on change. No setter
        /// here sets or clears another flag, so any combination of the six can be selected.
        /// </summary>
        public bool A3GLowBatterySelected
        {
            get { return m_3GLowBatterySelected; }
            set
            {
                m_3GLowBatterySelected = value;
                Dirty();
                RaisePropertyChanged(() => A3GLowBatterySelected);
            }
        }

        public bool A3GMeasurementFailSelected
        {
            get { return m_3GMeasurementFailSelected; }
            set
            {
                m_3GMeasurementFailSelected = value;
                Dirty();
                RaisePropertyChanged(() => A3GMeasurementFailSelected);
            }
        }

        public bool A3GLeakageSelected
        {
            get { return m_3GLeakageSelected; }
            set
            {
                m_3GLeakageSelected = value;
                Dirty();
                RaisePropertyChanged(() => A3GLeakageSelected);
            }
        }

        public bool A3GReverseFlowSelected
        {
            get { return m_3GReverseFlowSelected; }
            set
            {
                m_3GReverseFlowSelected = value;
                Dirty();
                RaisePropertyChanged(() => A3GReverseFlowSelected);
            }
        }

        public bool A3GTamperSelected
        {
            get { return m_3GTamperSelected; }
            set
            {
                m_3GTamperSelected = value;
                Dirty();
                RaisePropertyChanged(() => A3GTamperSelected);
            }
        }

        public bool A3GPipeBurstSelected
        {
            get { return m_3GPipeBurstSelected; }
            set
            {
                m_3GPipeBurstSelected = value;
                Dirty();
                RaisePropertyChanged(() => A3GPipeBurstSelected);
            }
        }

        public A3GDsFrequency A3GDsFrequencySelected
        {
            get { return m_3GDsFrequencySelected; }
            set
            {
                m_3GDsFrequencySelected = value;
                Dirty();
                RaisePropertyChanged(() => A3GDsFrequencySelected);
            }
        }

        /// <summary>
        /// Unlike the other value lists, replacing this list calls Dirty() as well as raising its
        /// notification.
        /// </summary>
        public ObservableCollection<A3GDsFrequency> A3GDsFrequencyValues
        {
            get { return m_3GDsFrequencyValues; }
            set
            {
                m_3GDsFrequencyValues = value;
                Dirty();
                RaisePropertyChanged(() => A3GDsFrequencyValues);
            }
        }

        /// <summary>
        /// Raises A3GTxAutoVolumeEnable after its own notification, matching A3GTxMode, so bindings
        /// on that property re-read with the new activation mode stored.
        /// </summary>
        public A3GSelfActiveMode A3GAutoActivationSelected
        {
            get { return m_3GAutoActivationSelected; }
            set
            {
                m_3GAutoActivationSelected = value;
                Dirty();
                RaisePropertyChanged(() => A3GAutoActivationSelected);
                RaisePropertyChanged(() => A3GTxAutoVolumeEnable);
            }
        }

        public ObservableCollection<A3GSelfActiveMode> A3GAutoActivationValues
        {
            get { return m_3GAutoActivationValues; }
            set
            {
                m_3GAutoActivationValues = value;
                RaisePropertyChanged(() => A3GAutoActivationValues);
            }
        }

        /// <summary>
        /// Float value stored without rounding or comparison to A3GSelfActiveVolumeLimit.
        /// </summary>
        public float A3GSelfActiveVolume
        {
            get { return m_3GSelfActiveVolume; }
            set
            {
                m_3GSelfActiveVolume = value;
                Dirty();
                RaisePropertyChanged(() => A3GSelfActiveVolume);
            }
        }

        public Limit<float> A3GSelfActiveVolumeLimit
        {
            get { return m_3GSelfActiveVolumeLimit; }
            set
            {
                m_3GSelfActiveVolumeLimit = value;
                RaisePropertyChanged(() => A3GSelfActiveVolumeLimit);
            }
        }

        public ushort A3GLogTBR
        {
            get { return m_3GLogTBR; }
            set
            {
                m_3GLogTBR = value;
                Dirty();
                RaisePropertyChanged(() => A3GLogTBR);
            }
        }

        public Limit<ushort> A3GLogTBRLimit
        {
            get { return m_3GLogTBRLimit; }
            set
            {
                m_3GLogTBRLimit = value;
                RaisePropertyChanged(() => A3GLogTBRLimit);
            }
        }

        /// <summary>
        /// Besides marking dirty, a beacon type change ends with Update3GTimesEnabled(). The field
        /// is stored before that call, so whatever Update3GTimesEnabled reads sees the new type.
        /// </summary>
        public A3GBeaconType A3GBeaconType
        {
            get { return m_3GBeaconType; }
            set
            {
                m_3GBeaconType = value;
                Dirty();
                RaisePropertyChanged(() => A3GBeaconType);
                Update3GTimesEnabled();
            }
        }

        public ObservableCollection<A3GBeaconType> A3GBeaconTypeValues
        {
            get { return m_3GBeaconTypeValues; }
            set
            {
                m_3GBeaconTypeValues = value;
                RaisePropertyChanged(() => A3GBeaconTypeValues);
            }
        }

        /// <summary>
        /// Setting a time only stores it and notifies. It does not call Update3GTimesEnabled(),
        /// because only mode and beacon type changes do.
        /// </summary>
        public DateTime A3GFirstTime
        {
            get { return m_3GFirstTime; }
            set
            {
                m_3GFirstTime = value;
                Dirty();
                RaisePropertyChanged(() => A3GFirstTime);
            }
        }

        /// <summary>
        /// Disabling cascades down the chain. For example, assigning Disable here sets
        /// A3GThirdTimeMode, whose setter marks dirty and sets A3GFourthTimeMode to Disable. The
        /// fourth mode notifies and calls Update3GTimesEnabled(), then the third mode notifies and
        /// calls it, and only then does this one notify and call it. So the later modes are
        /// announced first and Update3GTimesEnabled() runs three times. Any non-Disable value
        /// leaves the third and fourth modes as they were.
        /// </summary>
        public A3GReadTimeMode A3GSecondTimeMode
        {
            get { return m_3GSecondTimeMode; }
            set
            {
                m_3GSecondTimeMode = value;
                Dirty();
                // Assigns through the property, not the field, so the third mode's own Dirty()
                // call, its cascade to the fourth mode, its notification and its
                // Update3GTimesEnabled() call all run.
                if (m_3GSecondTimeMode == A3GReadTimeMode.Disable)
                {
                    A3GThirdTimeMode = A3GReadTimeMode.Disable;
                }
                RaisePropertyChanged(() => A3GSecondTimeMode);
                Update3GTimesEnabled();
            }
        }

        public DateTime A3GSecondTime
        {
            get { return m_3GSecondTime; }
            set
            {
                m_3GSecondTime = value;
                Dirty();
                RaisePropertyChanged(() => A3GSecondTime);
            }
        }

        /// <summary>
        /// Disable here reaches only the fourth mode; the second is never touched. Going the other
        /// way, enabling a later mode does not re-enable an earlier one.
        /// </summary>
        public A3GReadTimeMode A3GThirdTimeMode
        {
            get { return m_3GThirdTimeMode; }
            set
            {
                m_3GThirdTimeMode = value;
                Dirty();
                // Compared after storing, so the cascade reacts to the value just assigned.
                if (m_3GThirdTimeMode == A3GReadTimeMode.Disable)
                {
                    A3GFourthTimeMode = A3GReadTimeMode.Disable;
                }
                RaisePropertyChanged(() => A3GThirdTimeMode);
                Update3GTimesEnabled();
            }
        }

        public DateTime A3GThirdTime
        {
            get { return m_3GThirdTime; }
            set
            {
                m_3GThirdTime = value;
                Dirty();
                RaisePropertyChanged(() => A3GThirdTime);
            }
        }

        /// <summary>
        /// Last link of the chain: nothing follows it, so a change here only marks dirty, notifies
        /// and recomputes through Update3GTimesEnabled().
        /// </summary>
        public A3GReadTimeMode A3GFourthTimeMode
        {
            get { return m_3GFourthTimeMode; }
            set
            {
                m_3GFourthTimeMode = value;
                Dirty();
                RaisePropertyChanged(() => A3GFourthTimeMode);
                Update3GTimesEnabled();
            }
        }

        public DateTime A3GFourthTime
        {
            get { return m_3GFourthTime; }
            set
            {
                m_3GFourthTime = value;
                Dirty();
                RaisePropertyChanged(() => A3GFourthTime);
            }
        }

        public ObservableCollection<A3GReadTimeMode> A3GReadTimeModeValues
        {
            get { return m_3GReadTimeModeValues; }
            set
            {
                m_3GReadTimeModeValues = value;
                RaisePropertyChanged(() => A3GReadTimeModeValues);
            }
        }

        /// <summary>
        /// Plain dirtying setter. Changing it raises only its own notification and triggers neither
        /// Update3GTimesEnabled() nor any dependent property.
        /// </summary>
        public A3GCcwUpdateMode A3GCcwUpdateMode
        {
            get { return m_3GCcwUpdateMode; }
            set
            {
                m_3GCcwUpdateMode = value;
                Dirty();
                RaisePropertyChanged(() => A3GCcwUpdateMode);
            }
        }
    }
}

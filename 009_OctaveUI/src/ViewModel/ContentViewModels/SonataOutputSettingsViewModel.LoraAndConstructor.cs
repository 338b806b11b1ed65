/*
 * Holds the LoRa radio settings that a WPF view binds to, and builds the view model: its limits,
 * its commands and its first load of data. Each editable property stores its value, calls Dirty()
 * and raises a change notification. Properties that hold a list of choices, and ZoneInfo, only
 * raise the notification. The constructor sets limits, creates commands, initializes and loads the
 * view model, then overrides the external encoder settings. The pulse helpers and the two
 * selection handlers each fetch the current meter from the IOC container. The pulse helpers change
 * limits only for Distributor users; the handlers write the user's choice into the meter and send
 * it with a mask.
 */
using GalaSoft.MvvmLight.Command;
using WaterMeter.Validation.Limits;
using Octave.UI.OctaveService;
using Octave.UI.OctaveService.Enums;
using Octave.UI.Services;
using Octave.WaterMeter.MeterLogic.DataObjects;
using Octave.WaterMeter.MeterLogic.Pulses;
using Octave.WaterMeter.Security;
using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using Octave.UI.IOC;
using Octave.WaterMeter.MeterLogic;
using WaterMeter.Validation;

namespace Octave.UI.ViewModel.ContentViewModels
{
    public sealed partial class SonataOutputSettingsViewModel : ContentViewModelBase
    {
        #region Properties


        // @LORA {

        public DateTime LoraDate
        {
            get
            {
                return m_date;
            }
            // The setter does not compare against the old value, so assigning the same date again
            // still calls Dirty() and raises the notification.
            set
            {
                m_date = value;
                // Dirty() runs before RaisePropertyChanged, so anything reacting to the
                // notification runs after the dirty call has already been made.
                Dirty();
                RaisePropertyChanged(() => LoraDate);
            }
        }

        /// <summary>
        /// Each LoRa alarm flag from here through LoraAlarmUnitsChangeSelected follows one pattern:
        /// a plain backing field, Dirty() on every set, then a notification naming the property.
        /// </summary>
        public bool LoraLowBatterySelected
        {
            get
            {
                return m_LoraLowBatterySelected;
            }
            set
            {
                m_LoraLowBatterySelected = value;
                Dirty();
                RaisePropertyChanged(() => LoraLowBatterySelected);
            }
        }

        public bool LoraMeasurementFailSelected
        {
            get
            {
                return m_LoraMeasurementFailSelected;
            }
            set
            {
                m_LoraMeasurementFailSelected = value;
                Dirty();
                RaisePropertyChanged(() => LoraMeasurementFailSelected);
            }
        }

        public bool LoraLeakageSelected
        {
            get
            {
                return m_LoraLeakageSelected;
            }
            set
            {
                m_LoraLeakageSelected = value;
                Dirty();
                RaisePropertyChanged(() => LoraLeakageSelected);
            }
        }

        public bool LoraFlowRateAlarmSelected
        {
            get
            {
                return m_LoraFlowRateAlarmSelected;
            }
            set
            {
                m_LoraFlowRateAlarmSelected = value;
                Dirty();
                RaisePropertyChanged(() => LoraFlowRateAlarmSelected);
            }
        }

        public bool LoraReverseFlowSelected
        {
            get
            {
                return m_LoraReverseFlowSelected;
            }
            set
            {
                m_LoraReverseFlowSelected = value;
                Dirty();
                RaisePropertyChanged(() => LoraReverseFlowSelected);
            }
        }

        public bool LoraAlarmCriticalSelected
        {
            get
            {
                return m_LoraAlarmCriticalSelected;
            }
            set
            {
                m_LoraAlarmCriticalSelected = value;
                Dirty();
                RaisePropertyChanged(() => LoraAlarmCriticalSelected);
            }
        }

        public bool LoraAlarmDryPipeSelected
        {
            get
            {
                return m_LoraAlarmDryPipeSelected;
            }
            set
            {
                m_LoraAlarmDryPipeSelected = value;
                Dirty();
                RaisePropertyChanged(() => LoraAlarmDryPipeSelected);
            }
        }

        public bool LoraFreezeAlarmSelected
        {
            get
            {
                return m_LoraFreezeAlarmSelected;
            }
            set
            {
                m_LoraFreezeAlarmSelected = value;
                Dirty();
                RaisePropertyChanged(() => LoraFreezeAlarmSelected);
            }
        }

        public bool LoraPipeBurstSelected
        {
            get
            {
                return m_LoraPipeBurstSelected;
            }
            set
            {
                m_LoraPipeBurstSelected = value;
                Dirty();
                RaisePropertyChanged(() => LoraPipeBurstSelected);
            }
        }

        public bool LoraAlarmWatchdogSelected
        {
            get
            {
                return m_LoraAlarmWatchdogSelected;
            }
            set
            {
                m_LoraAlarmWatchdogSelected = value;
                Dirty();
                RaisePropertyChanged(() => LoraAlarmWatchdogSelected);
            }
        }

        public bool LoraAlarmServiceRequiredSelected
        {
            get
            {
                return m_loraAlarmServiceRequiredSelected;
            }
            set
            {
                m_loraAlarmServiceRequiredSelected = value;
                Dirty();
                RaisePropertyChanged(() => LoraAlarmServiceRequiredSelected);
            }
        }

        public bool LoraAlarmUnitsChangeSelected
        {
            get
            {
                return m_LoraAlarmUnitsChangeSelected;
            }
            set
            {
                m_LoraAlarmUnitsChangeSelected = value;
                Dirty();
                RaisePropertyChanged(() => LoraAlarmUnitsChangeSelected);
            }
        }
       
        /// <summary>
        /// The selected resolution is an editable setting and calls Dirty(); the list of choices it
        /// is picked from (LoraResolutionValues) does not.
        /// </summary>
        public LoraResolutionDisplay LoraResolutionDisplay
        {
            get
            {
                return m_LoraResolutionDisplay;
            }
            set
            {
                m_LoraResolutionDisplay = value;
                Dirty();
                RaisePropertyChanged(() => LoraResolutionDisplay);
            }
        }

        public ObservableCollection<LoraResolutionDisplay> LoraResolutionValues
        {
            get
            {
                return m_LoraResolutionValues;
            }
            // Replacing the choice list only raises the notification and never calls Dirty(), so
            // refilling the options doesn't count as a user edit.
            set
            {
                m_LoraResolutionValues = value;
                RaisePropertyChanged(() => LoraResolutionValues);
            }
        }

        /// <summary>
        /// Picked from LoraDayLightModes; like the other selected values, setting it calls Dirty().
        /// </summary>
        public LoraDayLightMode LoraDayLightMode
        {
            get
            {
                return m_dayLightMode;
            }
            set
            {
                m_dayLightMode = value;
                Dirty();
                RaisePropertyChanged(() => LoraDayLightMode);
            }
        }

        public ObservableCollection<LoraDayLightMode> LoraDayLightModes
        {
            get
            {
                return m_dayLightModes;
            }
            set
            {
                m_dayLightModes = value;
                RaisePropertyChanged(() => LoraDayLightModes);
            }
        }

        /// <summary>
        /// Choice list for ZoneInfo; setting it never calls Dirty().
        /// </summary>
        public ObservableCollection<ZoneInfo> ZoneInfos
        {
            get
            {
                return _zoneInfoList;
            }
            set
            {
                _zoneInfoList = value;
                RaisePropertyChanged(() => ZoneInfos);
            }
        }

        public ZoneInfo ZoneInfo
        {
            get
            {
                return _zoneInfo;
            }
            // Unlike LoraTimeZoneOffset, changing the selected zone does not call Dirty(); only
            // the notification is raised.
            set
            {
                _zoneInfo = value;
                RaisePropertyChanged(() => ZoneInfo);
            }
        }

        public double LoraTimeZoneOffset
        {
            get
            {
                return m_TimeZoneOffset;
            }
            // The offset is stored as a double exactly as given; nothing in this setter checks its
            // range.
            set
            {
                m_TimeZoneOffset = value;
                Dirty();
                RaisePropertyChanged(() => LoraTimeZoneOffset);
            }
        }

        /// <summary>
        /// LoraUnitId, LoraOmsId and LoraAmrFactor are kept as strings; these setters store any
        /// text, including null or empty, without checking its format.
        /// </summary>
        public string LoraUnitId
        {
            get
            {
                return m_LoraUnitId;
            }
            set
            {
                m_LoraUnitId = value;
                Dirty();
                RaisePropertyChanged(() => LoraUnitId);
            }
        }

        public string LoraOmsId
        {
            get
            {
                return m_LoraOmsId;
            }
            set
            {
                m_LoraOmsId = value;
                Dirty();
                RaisePropertyChanged(() => LoraOmsId);
            }
        }

        public string LoraAmrFactor
        {
            get
            {
                return m_LoraAmrFactor;
            }
            set
            {
                m_LoraAmrFactor = value;
                Dirty();
                RaisePropertyChanged(() => LoraAmrFactor);
            }
        }

        /// <summary>
        /// Selected radio module status, chosen from LoraRadioModuleStatusValues; setting it calls
        /// Dirty().
        /// </summary>
        public RadioModuleStatus LoraRadioModuleStatus
        {
            get
            {
                return m_LoraRadioStatus;
            }
            set
            {
                m_LoraRadioStatus = value;
                Dirty();
                RaisePropertyChanged(() => LoraRadioModuleStatus);
            }
        }

        public ObservableCollection<RadioModuleStatus> LoraRadioModuleStatusValues
        {
            get
            {
                return m_LoraRadioModuleStatusValues;
            }
            set
            {
                m_LoraRadioModuleStatusValues = value;
                RaisePropertyChanged(() => LoraRadioModuleStatusValues);
            }
        }

        // @LORA

        public RelayCommand<SelectionChangedEventArgs> SelectedEncoderModeTypeChangedCommand
        {
            get;
            // The setter is private; the command is created once, in InitializeCommands, during
            // construction.
            private set;
        }

        public RelayCommand<SelectionChangedEventArgs> SelectedOutputChangedCommand
        {
            get;
            private set;
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// The call order matters: limits and commands exist before InitializeViewModel and
        /// LoadViewModelData run.
        /// </summary>
        public SonataOutputSettingsViewModel()
        {
            this.InitLimits();
            this.InitializeCommands();
            this.InitializeViewModel();
            this.LoadViewModelData();

            // Set on the field, not through a property setter, and after the load, so it replaces
            // whatever value loading left behind and runs no setter logic.
            m_extEncVolumeSelected = true;

            // Recomputes the external encoder digit limit from the loaded resolution. This
            // replaces the fixed 1 to 8 range that InitLimits set.
            this.ExtEncNumberOfDigitsLimit = GetExtEncNumberOfDigitsLimit(this.SelectedParametersResolution);
        }

        #endregion Constructors

        #region Private Methods

        /// <summary>
        /// Sets fixed ranges, for example W2 pulse width 60 to 1200 and A3G transmit counter 3 to
        /// 255. The pulse limits come from SonataValidationManager instead. The third argument,
        /// where one is given, holds a standard .NET numeric format string: "F3" (three decimals)
        /// or "D8" (eight zero-padded digits).
        /// </summary>
        private void InitLimits()
        {
            this.W2PulseWidthLimit = new Limit<short>(60, 1200);
            this.NumberOfDigitsLimit = new Limit<byte>(1, 8);
            ExtEncNumberOfDigitsLimit = new Limit<byte>(1, 8);
            this.TPORLimit = new Limit<short>(0, 1000);
            this.InMinutesLimit = new Limit<byte>(1, 59);
            this.A3GTxIntervalLimit = new Limit<ushort>(6, 65535);
            this.A3GTxCounterLimit = new Limit<byte>(3, 255);
            this.A3GSelfActiveVolumeLimit = new Limit<float>(0.01f, 1000f, "F3");
            this.A3GAutoAlertResetLimit = new Limit<ushort>(1, 255);
            this.A3GUserIdLimit = new Limit<ushort>(0, 32767);
            this.A3GLogTBRLimit = new Limit<ushort>(1, 65535);
            this.A3GCcwUpdatePeriodLimit = new Limit<ushort>(1, 65535);

            this.PulseOneWidthLimit = SonataValidationManager.PulseOneWidthLimit;
            this.PulseTwoWidthLimit = SonataValidationManager.PulseTwoWidthLimit;
            this.PulseAlarmPeriodLimit = SonataValidationManager.PulseAlarmPeriodLimit;
            this.PulseAlarmRepeatTimeLimit = SonataValidationManager.PulseAlarmRepeatTimeLimit;
            this.PulseMaxFlowLimit = SonataValidationManager.PulseMaxFlowLimit;

            this.WmbusTxPowerLimit = new Limit<byte>(1, 5);
            WmbusTxIntervalLimit = new Limit<uint>(1, 268435455);
            WmbusSelfActivationVolumeLimit = new Limit<float>(0.01f, 1000f, "F3");
            WmbusDeviceIdLimit = new Limit<uint>(0, 99999999, "D8");
            
        }

        /// <summary>
        /// Only Distributor users get a recalculated limit; at any other level the limit from
        /// InitLimits stays. The range runs from 10 up to a maximum that PulsesHelper derives from
        /// the meter's display units, the high flow, the pulse unit and the resolution.
        /// </summary>
        private void UpdatePulse1WidthLimits(PulseUnit unit, Resolution res, double highFlow)
        {
            IWaterMeter waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
            if (waterMeter.SecurityManager.UserLevel == UserLevel.Distributor)
            {
                ushort pulseMaxWidth = PulsesHelper.GetMaxPulseWidth(waterMeter.DisplayProperties.Units, highFlow, unit,
                    res);

                // Built with an explicit empty format argument, unlike the pulse two limit, which
                // omits it.
                this.PulseOneWidthLimit = new global::WaterMeter.Validation.Limits.Limit<ushort>(10, pulseMaxWidth, string.Empty);
            }
        }

        /// <summary>
        /// Same rule as for pulse one: only Distributor users get the 10-to-maximum range,
        /// recalculated from units, high flow, unit and resolution.
        /// </summary>
        private void UpdatePulse2WidthLimits(PulseUnit unit, Resolution res, double highFlow)
        {
            IWaterMeter waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
            if (waterMeter.SecurityManager.UserLevel == UserLevel.Distributor)
            {
                ushort pulseMaxWidth = PulsesHelper.GetMaxPulseWidth(waterMeter.DisplayProperties.Units, highFlow, unit,
                    res);

                this.PulseTwoWidthLimit = new global::WaterMeter.Validation.Limits.Limit<ushort>(10, pulseMaxWidth);
            }
        }

        /// <summary>
        /// For Distributor users, replaces the offered resolutions with the ones PulsesHelper
        /// accepts for the meter's units, the high flow and the pulse unit. At other levels the
        /// existing list is left unchanged.
        /// </summary>
        private void InitPulsesResolution(PulseUnit pulseUnit, double highFlow)
        {
            IWaterMeter waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
            if (waterMeter.SecurityManager.UserLevel == UserLevel.Distributor)
            {
                this.PulsesResolutionValues = new ObservableCollection<Resolution>(
                    PulsesHelper.GetSonataValidPulseResolution(waterMeter.DisplayProperties.Units, highFlow,
                        pulseUnit));
                // The notification is raised here, right after the list is replaced, so bound
                // controls refresh their choices.
                this.RaisePropertyChanged(() => PulsesResolutionValues);
            }
        }

        /// <summary>
        /// Connects the two selection-changed commands to their handlers. The constructor calls
        /// this once, before the data is loaded.
        /// </summary>
        private void InitializeCommands()
        {
            SelectedEncoderModeTypeChangedCommand = new RelayCommand<SelectionChangedEventArgs>(SelectedEncoderModeTypeChanged);
            SelectedOutputChangedCommand = new RelayCommand<SelectionChangedEventArgs>(SelectedOutputChanged);
        }

        private void SelectedOutputChanged(SelectionChangedEventArgs pEventArgs)
        {
            // A selection change that adds nothing, such as clearing the selection, is ignored and
            // nothing is sent to the meter.
            if(pEventArgs.AddedItems.Count > 0)
            {
                // Only the first added item is used; a multi-item selection change ignores the
                // rest.
                object selectedItem = pEventArgs.AddedItems[0];

                MeterServiceManager mService = IOCContainer.Get<MeterServiceManager>();
                // The item is cast to OutputType, which throws if the bound item is of another
                // type. The meter's model is updated first, because the send that follows takes
                // its value from there.
                mService.GetCurrentWaterMeter().CommunicationMode.Mode = (OutputType) selectedItem;
                // The CommunicationMode mask limits the send to that setting; the true argument is
                // passed on to SetSonataOutputSettings as given.
                mService.SetSonataOutputSettings(SonataOutputMask.CommunicationMode, true);
            }
        }

        /// <summary>
        /// Mirrors SelectedOutputChanged for the encoder mode: it skips empty additions and casts
        /// the first added item, which throws if that item is not an EncoderModeType.
        /// </summary>
        private void SelectedEncoderModeTypeChanged(SelectionChangedEventArgs pEventArgs)
        {
            if (pEventArgs.AddedItems.Count > 0)
            {
                EncoderModeType selectedItem = (EncoderModeType) pEventArgs.AddedItems[0];

                MeterServiceManager mService = IOCContainer.Get<MeterServiceManager>();
                mService.GetCurrentWaterMeter().EncoderInterface.EncoderMode.EncoderModeType = selectedItem;
                // Sent with the Encoder mask after the model is updated, so only the encoder
                // setting goes to the meter.
                mService.SetSonataOutputSettings(SonataOutputMask.Encoder, true);
            }
        }

        #endregion Private Methods

    }
}

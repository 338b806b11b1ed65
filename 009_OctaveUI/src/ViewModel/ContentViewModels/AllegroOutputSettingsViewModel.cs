/*
 * Edits the Allegro output settings of the current water meter: the output type, display unit,
 * resolution, transmit interval and the set of enabled alarms. On construction it fills the option
 * lists. LoadViewModelData then copies the meter's values into bindable properties on the UI
 * thread and clears the dirty state. SaveChanges writes the properties back into the meter object
 * held by MeterServiceManager. It sets one AllegroOutputMask bit for each part whose value changed
 * and passes that mask to SetAllegroOutputSettings. Picking an output type in the list takes a
 * separate path that writes and sends only the communication mode, right away.
 */
using FluentValidation.Results;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Infra.Extensions;
using Octave.UI.IOC;
using Octave.UI.Messages.WaterMeterMessages;
using Octave.UI.OctaveService;
using Octave.UI.OctaveService.Enums;
using Octave.UI.Properties;
using Octave.UI.ViewModel.ContentViewModels.Builder;
using Octave.WaterMeter.MeterLogic;
using Octave.WaterMeter.MeterLogic.DataObjects;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using WaterMeter.Validation;
using WaterMeter.Validation.Limits;

namespace Octave.UI.ViewModel.ContentViewModels
{
    /// <summary>
    /// View model behind the Allegro output settings page; the editable setters call Dirty so the
    /// base class can track unsaved edits.
    /// </summary>
    public sealed class AllegroOutputSettingsViewModel : ContentViewModelBase
    {
        #region Ctor

        /// <summary>
        /// The steps run in this order so that the limit and the option lists exist before
        /// LoadViewModelData assigns selections from the meter, and the message handler is
        /// registered before the first load.
        /// </summary>
        public AllegroOutputSettingsViewModel()
            : base()
        {
            InitLimits();

            InitializeCommands();
            InitializeViewModel();
            RegisterForMessages();

            // The property setters called during the load mark the view model dirty; the load
            // clears that again at its end.
            LoadViewModelData();
        }

        #endregion

        #region Members

        private float m_currentMax;
        private ushort m_InterfacePeriod;

        private uint m_serialNumber;
        private float m_UPLinkFrequency;
        private float m_downLinkFrequency;

        private string m_AllegroVersion;

        /// <summary>
        /// Allowed range for InterfacePeriod, taken from AllegroValidationManager in InitLimits and
        /// exposed for binding.
        /// </summary>
        private Limit<ushort> m_InterfacePeriodLimit;

        private bool m_leakageSelected;
        private bool m_PipeBurstSelected;
        private bool m_dryPipeSelected;
        private bool m_reverseFlowSelected;
        private bool m_BatterySelected;
        private bool m_CriticalCnfgSelected;
        private bool m_freezeSelected;
        private bool m_MeasFailSelected;
        private bool m_FlowRateCutOffSelected;
        private uint m_SampleCount;
        private uint m_SampleFreq;
        private uint m_CheckInterval;
        private DisplayUnit m_selectedEncoderUnits;
        private AllegroResolutionDisplay m_AllegroResolution;
        /// <summary>
        /// Nullable: it stays null until the meter reports QMOD or Q4_20, and while it is null
        /// neither output-specific view is visible.
        /// </summary>
        private SonataOutputType? m_selectedOutputType;
        private ObservableCollection<SonataOutputType> m_outputTypes;
        private ObservableCollection<AllegroResolutionDisplay> m_AllegroResolutionValues;
        private ObservableCollection<DisplayUnit> m_moduleUnitsValues;

        #endregion

        #region Properties

        public ObservableCollection<DisplayUnit> ModuleUnitsValues
        {
            get
            {
                return m_moduleUnitsValues;
            }
            set
            {
                m_moduleUnitsValues = value;              

                this.RaisePropertyChanged(() => ModuleUnitsValues);
            }
        }       

        public override ContentViewType ViewType => ContentViewType.AllegroOutputSettings;

        public override string HeaderTitle => Resources.SonataOutputSettings;

        public override string HeaderImage => "../Images/BtnIcons58X50/output_icon.png";

        /// <summary>
        /// Discards edits by having the service manager read the Allegro output settings again; the
        /// arguments null and true are passed through as they are.
        /// </summary>
        public override void RevertChanges()
        {
            base.RevertChanges();

            IOCContainer.Get<MeterServiceManager>().GetAllegroOutputSettings(null, true);
        }
        /// <summary>
        /// Writes the edited values into the meter object and sends only the parts that differ from
        /// what was there before; nothing is written or sent while IsValid is false.
        /// </summary>
        public override void SaveChanges()
        {
            base.SaveChanges();

            if (IsValid)
            {
                // Get nonconst reference
                IWaterMeter waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();

                // Starts with no bits set; each block below adds its bit only when its comparison
                // shows a change, so saving unchanged values calls SetAllegroOutputSettings with
                // None.
                AllegroOutputMask mask = AllegroOutputMask.None;

                // Build structures
                CommunicationMode communicationMode = new CommunicationMode(waterMeter.CommunicationMode);
                // The CommunicationMode object above is built from the meter before the mode is
                // overwritten here, so NotEquals compares the prior mode with the new one.
                // Example: meter in QMOD and user picks Q4_20, NotEquals is true and the
                // CommunicationMode bit is set. Building it after this line would compare the new
                // mode with itself.
                waterMeter.CommunicationMode.Mode = (OutputType)this.SelectedOutputType.Value;
                mask = mask.SetFlag(AllegroOutputMask.CommunicationMode, CommunicationMode.NotEquals(waterMeter.CommunicationMode, communicationMode));


                // Same pattern for the configuration: configBefore is built before the display
                // unit, resolution, transmit interval and alarms are written, and is compared
                // afterwards to decide the Allegro bit.
                AllegroConfiguration configBefore = new AllegroConfiguration(waterMeter.AllegroConfiguration);
                waterMeter.AllegroConfiguration.allegroCommonConfig.DisplayUnit = SelectedUnits;
                waterMeter.AllegroConfiguration.allegroCommonConfig.AllegroResolution = AllegroResolution;
                waterMeter.AllegroConfiguration.allegroMBPartConfig.txIntervalInSeconds = InterfacePeriod;

                // Each checkbox value is passed to SetFlag for one AlarmDef bit, and the result is
                // assigned back to AlarmEnable each time. The pairs (Freeze to Temperature,
                // FlowRateCutOff to FlowAlarm, DryPipe to Dry) must match the ones read in
                // LoadViewModelData, or a save would move alarms between checkboxes.
                waterMeter.AllegroConfiguration.allegroMBPartConfig.AlarmEnable = waterMeter.AllegroConfiguration.allegroMBPartConfig.AlarmEnable.SetFlag(AlarmDef.Battery, BatterySelected);
                waterMeter.AllegroConfiguration.allegroMBPartConfig.AlarmEnable = waterMeter.AllegroConfiguration.allegroMBPartConfig.AlarmEnable.SetFlag(AlarmDef.Leakage, LeakageSelected);
                waterMeter.AllegroConfiguration.allegroMBPartConfig.AlarmEnable = waterMeter.AllegroConfiguration.allegroMBPartConfig.AlarmEnable.SetFlag(AlarmDef.PipeBurst, PipeBurstSelected);
                waterMeter.AllegroConfiguration.allegroMBPartConfig.AlarmEnable = waterMeter.AllegroConfiguration.allegroMBPartConfig.AlarmEnable.SetFlag(AlarmDef.CriticalCnfg, CriticalCnfgSelected);
                waterMeter.AllegroConfiguration.allegroMBPartConfig.AlarmEnable = waterMeter.AllegroConfiguration.allegroMBPartConfig.AlarmEnable.SetFlag(AlarmDef.ReverseFlow, ReverseFlowSelected);
                waterMeter.AllegroConfiguration.allegroMBPartConfig.AlarmEnable = waterMeter.AllegroConfiguration.allegroMBPartConfig.AlarmEnable.SetFlag(AlarmDef.MeasurementFail, MeasFailSelected);
                waterMeter.AllegroConfiguration.allegroMBPartConfig.AlarmEnable = waterMeter.AllegroConfiguration.allegroMBPartConfig.AlarmEnable.SetFlag(AlarmDef.FlowAlarm, FlowRateCutOffSelected);
                waterMeter.AllegroConfiguration.allegroMBPartConfig.AlarmEnable = waterMeter.AllegroConfiguration.allegroMBPartConfig.AlarmEnable.SetFlag(AlarmDef.Dry, DryPipeSelected);
                waterMeter.AllegroConfiguration.allegroMBPartConfig.AlarmEnable = waterMeter.AllegroConfiguration.allegroMBPartConfig.AlarmEnable.SetFlag(AlarmDef.Temperature, FreezeSelected);


                // This bit decides whether SetAllegroOutputSettings sends the configuration; it
                // can be set together with the CommunicationMode bit in the same save.
                mask = mask.SetFlag(AllegroOutputMask.Allegro, AllegroConfiguration.NotEquals(waterMeter.AllegroConfiguration, configBefore));

                // Send data to meter
                IOCContainer.Get<MeterServiceManager>().SetAllegroOutputSettings(mask);
            }
        }

        /// <summary>
        /// Bindable range for InterfacePeriod; it is set once, in InitLimits.
        /// </summary>
        public Limit<ushort> InterfacePeriodLimit
        {
            get
            {
                return m_InterfacePeriodLimit;
            }
            set
            {
                m_InterfacePeriodLimit = value;

                this.RaisePropertyChanged(() => InterfacePeriodLimit);
            }
        }

        /// <summary>
        /// The editable setters from here on store the value, call Dirty and then raise
        /// PropertyChanged, so any edit from the UI marks the page as changed.
        /// </summary>
        public DisplayUnit SelectedUnits
        {
            get
            {
                return m_selectedEncoderUnits;
            }
            set
            {
                m_selectedEncoderUnits = value;
                Dirty();
                this.RaisePropertyChanged(() => SelectedUnits);
            }
        }
        public AllegroResolutionDisplay AllegroResolution
        {
            get
            {
                return m_AllegroResolution;
            }
            set
            {
                m_AllegroResolution = value;
                Dirty();
                this.RaisePropertyChanged(() => AllegroResolution);
            }
        }

        public uint SampleCount
        {
            get
            {
                return m_SampleCount;
            }
            set
            {
                m_SampleCount = value;
                Dirty();

                this.RaisePropertyChanged(() => SampleCount);
            }
        }
        public uint SampleFreq
        {
            get
            {
                return m_SampleFreq;
            }
            set
            {
                m_SampleFreq = value;
                Dirty();

                this.RaisePropertyChanged(() => SampleFreq);
            }
        }
        public uint CheckInterval
        {
            get
            {
                return m_CheckInterval;
            }
            set
            {
                m_CheckInterval = value;
                Dirty();

                this.RaisePropertyChanged(() => CheckInterval);
            }
        }
        public float CurrentMax
        {
            get
            {
                return m_currentMax;
            }
            set
            {
                m_currentMax = value;
                Dirty();

                this.RaisePropertyChanged(() => CurrentMax);
            }
        }

        /// <summary>
        /// Bound to the output list's selection change; its handler sends the new mode right away
        /// instead of waiting for SaveChanges.
        /// </summary>
        public RelayCommand<SelectionChangedEventArgs> SelectedOutputChangedCommand { get; private set; }

        public ObservableCollection<AllegroResolutionDisplay> ResolutionValues
        {
            get
            {
                return m_AllegroResolutionValues;
            }
            set
            {
                m_AllegroResolutionValues = value;

                this.RaisePropertyChanged(() => ResolutionValues);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Routes WaterMeterDataUpdatedMessage from the MvvmLight default messenger to the override
        /// further down, with this instance as recipient.
        /// </summary>
        private void RegisterForMessages()
        {
            Messenger.Default.Register<WaterMeterDataUpdatedMessage>(this, WaterMeterDataUpdatedMessage);
        }

        private void InitializeCommands()
        {
            SelectedOutputChangedCommand = new RelayCommand<SelectionChangedEventArgs>(SelectedOutputChanged);
        }

        /// <summary>
        /// Takes the first newly selected item, casts it to OutputType and writes it to the current
        /// meter's communication mode. It then sends with only the CommunicationMode bit set. When
        /// there are no added items, for example when the selection is cleared, nothing is written
        /// or sent.
        /// </summary>
        private void SelectedOutputChanged(SelectionChangedEventArgs pEventArgs)
        {
            if (pEventArgs.AddedItems.Count > 0)
            {

                object a = pEventArgs.AddedItems[0];

                MeterServiceManager meterManager = IOCContainer.Get<MeterServiceManager>();
                meterManager.GetCurrentWaterMeter().CommunicationMode.Mode = (OutputType)a;
                meterManager.SetAllegroOutputSettings(AllegroOutputMask.CommunicationMode);

            }
        }

        private void InitLimits()
        {
            InterfacePeriodLimit = AllegroValidationManager.InterfacePeriodLimit;
        }

        /// <summary>
        /// Formats the version as four uppercase hex digits split into two pairs: 258 (0x0102)
        /// gives "0102" and then "01.02", and 0x0A1F gives "0A.1F".
        /// </summary>
        private string GetVersionInHexFormat(ushort version)
        {
            return version.ToString("X4").Substring(0, 2) + "." + version.ToString("X4").Substring(2, 2);
        }

        private void InitializeViewModel()
        {
            // Each list is a new ObservableCollection built from the values
            // AllegroValidationManager provides, so the bound selectors have their choices before
            // any selection is loaded.
            OutputTypes = new ObservableCollection<SonataOutputType>(AllegroValidationManager.OutputTypes);
            ModuleUnitsValues = new ObservableCollection<DisplayUnit>(AllegroValidationManager.ModuleUnitsValues);
            ResolutionValues = new ObservableCollection<AllegroResolutionDisplay>(AllegroValidationManager.ResolutionValues);
        }

        public override void LoadViewModelData()
        {
            base.LoadViewModelData();

            // CheckBeginInvokeOnUI runs the body at once when already on the UI thread and
            // otherwise queues it. Called from another thread, this method can therefore return
            // before the properties are filled.
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                IWaterMeter waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();

                // Load data only for sonata or rf configuration
                OutputType output = waterMeter.CommunicationMode.Mode;
                // Other modes leave SelectedOutputType as it was; on the first load that is null,
                // so both output-specific views stay hidden. The assignment below passes the
                // setter's check because it uses the meter's own mode.
                if (output == (OutputType)SonataOutputType.QMOD || output == (OutputType)SonataOutputType.Q4_20)
                {
                    SelectedOutputType = (SonataOutputType)waterMeter.CommunicationMode.Mode;
                }

                SelectedUnits = waterMeter.AllegroConfiguration.allegroCommonConfig.DisplayUnit;
                AllegroResolution = waterMeter.AllegroConfiguration.allegroCommonConfig.AllegroResolution;

                InterfacePeriod = waterMeter.AllegroConfiguration.allegroMBPartConfig.txIntervalInSeconds;
                // The serial number, version and frequencies are display-only values, and their
                // setters do not call Dirty.
                AllegroVersion = GetVersionInHexFormat(waterMeter.AllegroConfiguration.allegroConfig.allegro_ver);

                DownLinkFrequency = waterMeter.AllegroConfiguration.allegroConfig.rxFreq;
                UPLinkFrequency = waterMeter.AllegroConfiguration.allegroConfig.txFreq;
                SerialNumber = waterMeter.AllegroConfiguration.allegroConfig.allegro_sn;

                // Each alarm checkbox shows one AlarmDef bit of AlarmEnable, using the same pairs
                // that SaveChanges writes back.
                BatterySelected = waterMeter.AllegroConfiguration.allegroMBPartConfig.AlarmEnable.HasFlag(AlarmDef.Battery);
                LeakageSelected = waterMeter.AllegroConfiguration.allegroMBPartConfig.AlarmEnable.HasFlag(AlarmDef.Leakage);
                PipeBurstSelected = waterMeter.AllegroConfiguration.allegroMBPartConfig.AlarmEnable.HasFlag(AlarmDef.PipeBurst);
                CriticalCnfgSelected = waterMeter.AllegroConfiguration.allegroMBPartConfig.AlarmEnable.HasFlag(AlarmDef.CriticalCnfg);
                ReverseFlowSelected = waterMeter.AllegroConfiguration.allegroMBPartConfig.AlarmEnable.HasFlag(AlarmDef.ReverseFlow);
                MeasFailSelected = waterMeter.AllegroConfiguration.allegroMBPartConfig.AlarmEnable.HasFlag(AlarmDef.MeasurementFail);
                FlowRateCutOffSelected = waterMeter.AllegroConfiguration.allegroMBPartConfig.AlarmEnable.HasFlag(AlarmDef.FlowAlarm);
                DryPipeSelected = waterMeter.AllegroConfiguration.allegroMBPartConfig.AlarmEnable.HasFlag(AlarmDef.Dry);
                FreezeSelected = waterMeter.AllegroConfiguration.allegroMBPartConfig.AlarmEnable.HasFlag(AlarmDef.Temperature);

                // Must stay last: every editable setter above called Dirty, and clearing here
                // leaves the freshly loaded page without unsaved changes.
                ClearDirty();
            });
        }

        /// <summary>
        /// Handler registered in RegisterForMessages; it only forwards to the base class
        /// implementation.
        /// </summary>
        public override void WaterMeterDataUpdatedMessage(WaterMeterDataUpdatedMessage pMessage)
        {
            base.WaterMeterDataUpdatedMessage(pMessage);

        }


        public uint SerialNumber
        {
            get
            {
                return m_serialNumber;
            }
            set
            {
                m_serialNumber = value;

                this.RaisePropertyChanged(() => SerialNumber);
            }
        }

        public string AllegroVersion
        {
            get
            {
                return m_AllegroVersion;
            }
            set
            {
                m_AllegroVersion = value;

                this.RaisePropertyChanged(() => AllegroVersion);
            }
        }

        public float UPLinkFrequency
        {
            get
            {
                return m_UPLinkFrequency;
            }
            set
            {
                m_UPLinkFrequency = value;

                this.RaisePropertyChanged(() => UPLinkFrequency);
            }
        }

        public float DownLinkFrequency
        {
            get
            {
                return m_downLinkFrequency;
            }
            set
            {
                m_downLinkFrequency = value;

                this.RaisePropertyChanged(() => DownLinkFrequency);
            }
        }

        /// <summary>
        /// Transmit interval in seconds, loaded from and saved to txIntervalInSeconds; its allowed
        /// range is exposed as InterfacePeriodLimit.
        /// </summary>
        public ushort InterfacePeriod
        {
            get
            {
                return m_InterfacePeriod;
            }
            set
            {
                m_InterfacePeriod = value;

                this.RaisePropertyChanged(() => InterfacePeriod);
            }
        }

        public ObservableCollection<SonataOutputType> OutputTypes
        {
            get
            {
                return m_outputTypes;
            }
            set
            {
                m_outputTypes = value;

                this.RaisePropertyChanged(() => OutputTypes);
            }
        }
        /// <summary>
        /// The setter accepts a value only when it equals the meter's current communication mode.
        /// Any other value is dropped without a change notification, so the selection follows the
        /// meter. For example, with the meter in QMOD, assigning Q4_20 leaves the property
        /// unchanged. An accepted value also refreshes the visibility properties that depend on it.
        /// </summary>
        public SonataOutputType? SelectedOutputType
        {
            get
            {
                return m_selectedOutputType;
            }
            set
            {
                if ((OutputType)value.Value == IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().CommunicationMode.Mode)
                {
                    m_selectedOutputType = value;
                    this.RaisePropertyChanged(() => SelectedOutputType);

                    UpdateOutputViewsVisibility();
                }
            }
        }

        /// <summary>
        /// Recomputed on each read: true only when the user level is not Distributor and the
        /// converter enables the CommType field. This class raises no change notification for it.
        /// </summary>
        public bool OutputTypesEnable
        {
            get
            {
                return IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().SecurityManager.UserLevel != Octave.WaterMeter.Security.UserLevel.Distributor
                && Converters.SecurityLevelToIsEnabledConverter.IsEnabled(Octave.UI.OctaveService.MeterDataFields.MeterFieldType.CommType);
            }
        }

        /// <summary>
        /// Q4_20 shows the Sonata properties view and QMOD shows the RF view; both are false while
        /// no type is selected. They are computed, so their change notifications come from
        /// UpdateOutputViewsVisibility.
        /// </summary>
        public bool SonataPropertiesViewVisible => SelectedOutputType.HasValue && SelectedOutputType == SonataOutputType.Q4_20;
        public bool RFPropertiesViewVisible => SelectedOutputType.HasValue && SelectedOutputType == SonataOutputType.QMOD;

        public bool BatterySelected
        {
            get
            {
                return m_BatterySelected;
            }
            set
            {
                m_BatterySelected = value;
                Dirty();
                this.RaisePropertyChanged(() => BatterySelected);
            }
        }

        public bool LeakageSelected
        {
            get
            {
                return m_leakageSelected;
            }
            set
            {
                m_leakageSelected = value;
                Dirty();
                this.RaisePropertyChanged(() => LeakageSelected);
            }
        }
        public bool PipeBurstSelected
        {
            get
            {
                return m_PipeBurstSelected;
            }
            set
            {
                m_PipeBurstSelected = value;
                Dirty();
                this.RaisePropertyChanged(() => PipeBurstSelected);
            }
        }
        public bool FreezeSelected
        {
            get
            {
                return m_freezeSelected;
            }
            set
            {
                m_freezeSelected = value;
                Dirty();
                this.RaisePropertyChanged(() => FreezeSelected);
            }
        }
        public bool DryPipeSelected
        {
            get
            {
                return m_dryPipeSelected;
            }
            set
            {
                m_dryPipeSelected = value;
                Dirty();
                this.RaisePropertyChanged(() => DryPipeSelected);
            }
        }
        public bool CriticalCnfgSelected
        {
            get
            {
                return m_CriticalCnfgSelected;
            }
            set
            {
                m_CriticalCnfgSelected = value;
                Dirty();
                this.RaisePropertyChanged(() => CriticalCnfgSelected);
            }
        }
        public bool ReverseFlowSelected
        {
            get
            {
                return m_reverseFlowSelected;
            }
            set
            {
                m_reverseFlowSelected = value;
                Dirty();
                this.RaisePropertyChanged(() => ReverseFlowSelected);
            }
        }
        public bool MeasFailSelected
        {
            get
            {
                return m_MeasFailSelected;
            }
            set
            {
                m_MeasFailSelected = value;
                Dirty();
                this.RaisePropertyChanged(() => MeasFailSelected);
            }
        }
        public bool FlowRateCutOffSelected
        {
            get
            {
                return m_FlowRateCutOffSelected;
            }
            set
            {
                m_FlowRateCutOffSelected = value;
                Dirty();
                this.RaisePropertyChanged(() => FlowRateCutOffSelected);
            }
        }
        /// <summary>
        /// Constant false, so the view bound to it is never shown by this view model.
        /// </summary>
        public bool ModulModeViewVisible
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Raises change notifications for the computed visibility properties, which have no
        /// setters of their own; it is called after SelectedOutputType accepts a new value.
        /// </summary>
        private void UpdateOutputViewsVisibility()
        {
            this.RaisePropertyChanged(() => SonataPropertiesViewVisible);
            this.RaisePropertyChanged(() => RFPropertiesViewVisible);
            this.RaisePropertyChanged(() => ModulModeViewVisible);
        }

        /// <summary>
        /// Returns a ValidationResult with no errors, so this view model adds no validation
        /// failures of its own.
        /// </summary>
        public override FluentValidation.Results.ValidationResult SelfValidate()
        {
            return new FluentValidation.Results.ValidationResult();
        }

        #endregion
    }
}

/*
 * Holds the simulation settings shown by a flow simulation control: the mode, the simulated flow,
 * and the positive and negative simulated volumes, all read from and written to the current meter
 * from MeterServiceManager. Each WaterMeterDataUpdatedMessage runs LoadViewModelData, which copies
 * the meter's SimulationParameters and the current display units into the properties on the UI
 * thread and clears FieldDirty. The Set command first checks IsValid, then copies the properties
 * into the meter's SimulationParameters and calls SetSimulationParameters. The Get command only
 * calls GetSimulationParameters, so the properties change only when the next update message
 * arrives.
 */
using FluentValidation.Results;
using GalaSoft.MvvmLight.Command;
using WaterMeter.Validation.Limits;
using Octave.UI.Converters;
using Octave.UI.IOC;
using Octave.UI.Messages.WaterMeterMessages;
using Octave.UI.OctaveService;
using Octave.UI.Validation;
using Octave.UI.Validation.ViewModelValidation;
using Octave.WaterMeter.MeterLogic;
using Octave.WaterMeter.MeterLogic.DataObjects;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Octave.UI.ViewModel.CustomControlsViewModel
{
    public class FlowSimulationUserControlViewModel : ViewModelValidationBase
    {
        #region Fields

        /// <summary>
        /// Holds every SimulationMode value, filled once in the constructor, as the choices for
        /// SimulationMode.
        /// </summary>
        private ObservableCollection<SimulationMode> m_simulationModes;
        private SimulationMode m_simulationMode;

        private double m_flow;
        private Limit<double> m_flowLimit;

        private double m_posVolume;
        private Limit<double> m_posVolumeLimit;

        private double m_negVolume;
        private Limit<double> m_negVolumeLimit;

        private string m_volumeUnits;
        private string m_flowUnits;

        /// <summary>
        /// Its setter raises no change notification, so a binding sees a new value only when
        /// PropertyChanged is raised for it by hand, as LoadViewModelData does.
        /// </summary>
        private bool m_fieldDirty;
        #endregion

        #region Properties

        public ObservableCollection<SimulationMode> SimulationModes
        {
            get { return m_simulationModes; }
            set
            {
                m_simulationModes = value;
                RaisePropertyChanged(() => SimulationModes);
            }
        }
        public SimulationMode SimulationMode
        {
            get { return m_simulationMode; }
            set
            {
                m_simulationMode = value;
                RaisePropertyChanged(() => SimulationMode);
            }
        }

        public double Flow
        {
            get { return m_flow; }
            set
            {
                m_flow = value;
                RaisePropertyChanged(() => Flow);
            }
        }
        public Limit<double> FlowLimit
        {
            get { return m_flowLimit; }
            set
            {
                m_flowLimit = value;
                RaisePropertyChanged(() => FlowLimit);
            }
        }

        public double PosVolume
        {
            get { return m_posVolume; }
            set
            {
                m_posVolume = value;
                RaisePropertyChanged(() => PosVolume);
            }
        }
        public Limit<double> PosVolumeLimit
        {
            get { return m_posVolumeLimit; }
            set
            {
                m_posVolumeLimit = value;
                RaisePropertyChanged(() => PosVolumeLimit);
            }
        }

        public double NegVolume
        {
            get { return m_negVolume; }
            set
            {
                m_negVolume = value;
                RaisePropertyChanged(() => NegVolume);
            }
        }
        public Limit<double> NegVolumeLimit
        {
            get { return m_negVolumeLimit; }
            set
            {
                m_negVolumeLimit = value;
                RaisePropertyChanged(() => NegVolumeLimit);
            }
        }

        public string VolumeUnits
        {
            get { return m_volumeUnits; }
            set
            {
                m_volumeUnits = value;
                RaisePropertyChanged(() => VolumeUnits);
            }
        }
        public string FlowUnits
        {
            get { return m_flowUnits; }
            set
            {
                m_flowUnits = value;
                RaisePropertyChanged(() => FlowUnits);
            }
        }

        public bool FieldDirty
        {
            get { return m_fieldDirty; }
            set { m_fieldDirty = value; }
        }
        #endregion

        #region Commands

        public RelayCommand FlowSimulationGetCommand { get; private set; }
        public RelayCommand FlowSimulationSetCommand { get; private set; }

        #endregion

        #region Constructor

        public FlowSimulationUserControlViewModel()
        {
            InitializeCommands();
            RegisterForMessages();

            // Flow may be negative, from -99999 to 99999, while both volume totals run from 0 to
            // 1e12.
            FlowLimit = new Limit<double>(-99999, 99999, "");
            PosVolumeLimit = new Limit<double>(0, 1e12, "");
            NegVolumeLimit = new Limit<double>(0, 1e12, "");

            // Enum.GetValues returns the enum's values sorted by their underlying numbers, so the
            // list follows that order rather than the order of declaration.
            SimulationModes = new ObservableCollection<SimulationMode>(Enum.GetValues(typeof(SimulationMode)).Cast<SimulationMode>());
        }

        private void InitializeCommands()
        {
            FlowSimulationGetCommand = new RelayCommand(FlowSimulationGet);
            FlowSimulationSetCommand = new RelayCommand(FlowSimulationSet);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Requests the parameters from the meter without touching any property here; the shown
        /// fields change only when a WaterMeterDataUpdatedMessage triggers LoadViewModelData.
        /// </summary>
        private void FlowSimulationGet()
        {
            MeterServiceManager meterServiceManager = IOCContainer.Get<MeterServiceManager>();
            meterServiceManager.GetSimulationParameters(null, true);
        }
        private void FlowSimulationSet()
        {
            // When validation fails the command returns without sending anything and without any
            // feedback from this method.
            if (IsValid)
            {
                MeterServiceManager meterServiceManager = IOCContainer.Get<MeterServiceManager>();
                IWaterMeter waterMeter = meterServiceManager.GetCurrentWaterMeter();

                // The values reach SetSimulationParameters only through the current meter's
                // SimulationParameters, since the call itself is given null, so these assignments
                // must come before it.
                waterMeter.SimulationParameters.Mode = SimulationMode;
                waterMeter.SimulationParameters.SimulatedFlow = Flow;
                waterMeter.SimulationParameters.SimulatedPositiveVolume = PosVolume;
                waterMeter.SimulationParameters.SimulatedNegativeVolume = NegVolume;

                meterServiceManager.SetSimulationParameters(null, true);
            }
        }

        private void LoadViewModelData()
        {
            // CheckBeginInvokeOnUI runs the lambda at once on the UI thread, or else queues it on
            // the UI dispatcher, so a message sent from another thread can still set bound
            // properties.
            GalaSoft.MvvmLight.Threading.DispatcherHelper.CheckBeginInvokeOnUI(
            () =>
            {
                MeterServiceManager meterServiceManager = IOCContainer.Get<MeterServiceManager>();
                IWaterMeter waterMeter = meterServiceManager.GetCurrentWaterMeter();

                SimulationMode = waterMeter.SimulationParameters.Mode;
                Flow = waterMeter.SimulationParameters.SimulatedFlow;
                PosVolume = waterMeter.SimulationParameters.SimulatedPositiveVolume;
                NegVolume = waterMeter.SimulationParameters.SimulatedNegativeVolume;

                // The unit labels are refreshed on every reload, so they follow whatever display
                // units are current when the meter data is updated.
                VolumeUnits = DisplayUnitsConverter.CurrentVolumeUnit();
                FlowUnits = DisplayUnitsConverter.CurrentFlowUnit();

                // Freshly loaded values count as unedited; the notification is raised here because
                // the FieldDirty setter does not raise one.
                FieldDirty = false;
                RaisePropertyChanged(() => FieldDirty);
            });
        }
        #endregion

        #region Messages
        private void RegisterForMessages()
        {
            // Every WaterMeterDataUpdatedMessage sent through the default messenger reloads all
            // fields, whatever part of the meter data changed.
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<WaterMeterDataUpdatedMessage>
                (this, (pMessage) => WaterMeterDataUpdatedMessage(pMessage));
        }

        public void WaterMeterDataUpdatedMessage(WaterMeterDataUpdatedMessage pMessage)
        {
            LoadViewModelData();
        }
        #endregion

        #region ViewModelValidationBase

        /// <summary>
        /// Passes this instance to FlowSimulationUserControlViewModelValidator through
        /// ValidationHelper; the FluentValidation result it returns is what the base class uses to
        /// decide IsValid.
        /// </summary>
        public override ValidationResult SelfValidate()
        {
            return ValidationHelper.Validate<FlowSimulationUserControlViewModelValidator, FlowSimulationUserControlViewModel>(this);
        }

        #endregion
    }
}

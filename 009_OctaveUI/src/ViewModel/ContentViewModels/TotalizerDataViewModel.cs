/*
 * Edits the current water meter's simulation settings (mode, flow, positive and negative volume)
 * and reads its volume totalizer and totalizer backup on demand. LoadViewModelData copies the
 * meter's SimulationParameters into the bindable properties on the UI thread and then clears the
 * dirty state, which the four editable setters raise. SaveChanges writes valid edits back onto the
 * meter's SimulationParameters object and calls the service only when they differ from a copy
 * taken first. The read commands ask MeterServiceManager for values and apply them on the UI
 * thread when the response succeeds. Every WaterMeterDataUpdatedMessage reloads the editable
 * values from the meter.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Octave.Communication.OctaveComm.Adapter.Responses;
using WaterMeter.Validation.Limits;
using Octave.UI.IOC;
using Octave.UI.OctaveService;
using Octave.UI.Properties;
using Octave.UI.ViewModel.ContentViewModels.Builder;
using Octave.WaterMeter.MeterLogic;
using Octave.WaterMeter.MeterLogic.DataObjects;
using System;
using System.Collections.ObjectModel;
using System.Linq;


using Octave.UI.Validation;
using FluentValidation.Results;
using Octave.UI.Validation.ViewModelValidation;
using Octave.UI.Messages.WaterMeterMessages;
using Octave.WaterMeter.Security;
using Octave.UI.Messages;
using Octave.UI.Converters;

namespace Octave.UI.ViewModel.ContentViewModels
{
    public sealed class TotalizerDataViewModel : ContentViewModelBase
    {
        #region Members

        /// <summary>
        /// Filled once by InitializeViewModel with every SimulationMode value, so the mode picker
        /// offers all enum members.
        /// </summary>
        private ObservableCollection<SimulationMode> m_simulationModes;
        private SimulationMode m_simulationMode;
        private double m_flow;
        /// <summary>
        /// The three limit fields are assigned only in the constructor and exposed through
        /// FlowLimit, PosVolumeLimit and NegVolumeLimit.
        /// </summary>
        private Limit<double> m_flowLimit;
        private double m_posVolume;
        private Limit<double> m_posVolumeLimit;
        private double m_negVolume;
        private Limit<double> m_negVolumeLimit;
        /// <summary>
        /// The totalizer and backup fields stay null until the matching read command gets a
        /// successful response, so a view bound to them shows nothing before the first read.
        /// </summary>
        private double? m_volumeTotalizerPositive;
        private double? m_volumeTotalizerNegative;
        private int? m_volumeTotalizerBackupCounter;
        private double? m_volumeTotalizerBackupNet;
        private double? m_volumeTotalizerBackupNegative;
        private double? m_volumeTotalizerBackupPositive;

        private string m_volumeUnits;
        private string m_flowUnits;

        #endregion //Pirvate Members


        #region Self ViewType

        public override ContentViewType ViewType
        {
            get
            {
                return ContentViewType.TotalizerData;
            }
        }

        #endregion //Self ViewType


        #region Self HeaderTitle

        public override string HeaderTitle
        {
            get
            {
                return Resources.TotalizerData;
            }
        }

        #endregion //Self HeaderTitle


        #region Self HeaderImage

        public override string HeaderImage
        {
            get
            {
                return "../Images/BtnIcons58X50/advanced_icon.png";
            }
        }

        #endregion //Self HeaderImage


        #region Self RevertChanges

        /// <summary>
        /// Runs the base revert first, then asks the service to read the simulation parameters
        /// again. No completion callback is passed, so this method does not itself copy anything
        /// back into the properties.
        /// </summary>
        public override void RevertChanges()
        {
            base.RevertChanges();
            // restore the volume parameters
            IOCContainer.Get<MeterServiceManager>().GetSimulationParameters(null, true);
        }

        #endregion


        #region Self SaveChanges

        /// <summary>
        /// Does nothing beyond the base call when validation fails. Otherwise it edits the meter's
        /// SimulationParameters object in place and compares it against a snapshot taken
        /// beforehand.
        /// </summary>
        public override void SaveChanges()
        {
            base.SaveChanges();
            if (IsValid)
            {
                IWaterMeter meter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
                // The snapshot is built before the four assignments below. Without it the
                // comparison would have nothing unedited to compare against.
                SimulationParameters backup = new WaterMeter.MeterLogic.DataObjects.SimulationParameters(meter.SimulationParameters);

                meter.SimulationParameters.Mode = SimulationMode;
                meter.SimulationParameters.SimulatedFlow = Flow;
                meter.SimulationParameters.SimulatedPositiveVolume = PosVolume;
                meter.SimulationParameters.SimulatedNegativeVolume = NegVolume;

                // Only a real difference triggers a write. For example, if Flow changed from 10 to
                // 12, NotEquals is true and the parameters are sent with OnOperationCompleted as
                // the callback. If every value matches the snapshot, the view is only marked not
                // dirty and nothing is sent.
                if (SimulationParameters.NotEquals(meter.SimulationParameters, backup))
                {
                    IOCContainer.Get<MeterServiceManager>().SetSimulationParameters(OnOperationCompleted, true);
                }
                else
                {
                    this.RaiseFieldNotDirty();
                }
            }
        }

        #endregion //Self SaveChanges


        /// <summary>
        /// The copy runs through CheckBeginInvokeOnUI, which runs it at once on the UI thread or
        /// queues it there from another thread. The assignments may therefore happen after this
        /// method returns.
        /// </summary>
        public override void LoadViewModelData()
        {
            base.LoadViewModelData();

            DispatcherHelper.CheckBeginInvokeOnUI(() => // UI Thread update
            {
                IWaterMeter meter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
                this.SimulationMode = meter.SimulationParameters.Mode;
                this.Flow = meter.SimulationParameters.SimulatedFlow;
                this.PosVolume = meter.SimulationParameters.SimulatedPositiveVolume;
                this.NegVolume = meter.SimulationParameters.SimulatedNegativeVolume;
                // Must follow the four assignments, because each of those setters calls Dirty().
                // Moving it earlier would leave a freshly loaded view marked dirty. The unit
                // setters below do not mark dirty, so their position after it is harmless.
                this.ClearDirty();

                VolumeUnits = DisplayUnitsConverter.CurrentVolumeUnit();
                FlowUnits = DisplayUnitsConverter.CurrentFlowUnit();
            });
        }

        /// <summary>
        /// Each update message reloads all four editable values and clears the dirty state,
        /// replacing whatever the user had typed but not saved.
        /// </summary>
        public override void WaterMeterDataUpdatedMessage(WaterMeterDataUpdatedMessage pMessage)
        {
            base.WaterMeterDataUpdatedMessage(pMessage);
            this.LoadViewModelData(); //refresh data from the water meter
        }


        #region Public Properties

        public ObservableCollection<SimulationMode> SimulationModes
        {
            get
            {
                return m_simulationModes;
            }
            set
            {
                m_simulationModes = value;
                RaisePropertyChanged(() => this.SimulationModes);
            }
        }

        /// <summary>
        /// Marks the view dirty on every assignment, even when the new value equals the old one.
        /// The same holds for Flow, PosVolume and NegVolume.
        /// </summary>
        public SimulationMode SimulationMode
        {
            get
            {
                return m_simulationMode;
            }
            set
            {
                m_simulationMode = value;
                Dirty();
                RaisePropertyChanged(() => this.SimulationMode);
            }
        }

        public double Flow
        {
            get
            {
                return m_flow;
            }
            set
            {
                m_flow = value;
                Dirty();
                RaisePropertyChanged(() => this.Flow);
            }
        }

        /// <summary>
        /// Limit setters only notify and never mark the view dirty.
        /// </summary>
        public Limit<double> FlowLimit
        {
            get
            {
                return m_flowLimit;
            }
            set
            {
                m_flowLimit = value;
                RaisePropertyChanged(() => this.FlowLimit);
            }
        }

        public double PosVolume
        {
            get
            {
                return m_posVolume;
            }
            set
            {
                m_posVolume = value;
                Dirty();
                RaisePropertyChanged(() => this.PosVolume);
            }
        }

        public Limit<double> PosVolumeLimit
        {
            get
            {
                return m_posVolumeLimit;
            }
            set
            {
                m_posVolumeLimit = value;
                RaisePropertyChanged(() => this.PosVolumeLimit);
            }
        }

        public double NegVolume
        {
            get
            {
                return m_negVolume;
            }
            set
            {
                m_negVolume = value;
                Dirty();
                RaisePropertyChanged(() => this.NegVolume);
            }
        }

        public Limit<double> NegVolumeLimit
        {
            get
            {
                return m_negVolumeLimit;
            }
            set
            {
                m_negVolumeLimit = value;
                RaisePropertyChanged(() => this.NegVolumeLimit);
            }
        }

        /// <summary>
        /// Set only by ReadVolumeTotalizer after a successful response.
        /// </summary>
        public double? VolumeTotalizerPositive
        {
            get
            {
                return m_volumeTotalizerPositive;
            }
            set
            {
                m_volumeTotalizerPositive = value;
                RaisePropertyChanged(() => this.VolumeTotalizerPositive);
            }
        }

        public double? VolumeTotalizerNegative
        {
            get
            {
                return m_volumeTotalizerNegative;
            }
            set
            {
                m_volumeTotalizerNegative = value;
                RaisePropertyChanged(() => this.VolumeTotalizerNegative);
            }
        }

        /// <summary>
        /// The backup counter and the three backup volumes are set together, only by
        /// ReadVolumeTotalizerBackup after a successful response.
        /// </summary>
        public int? VolumeTotalizerBackupCounter
        {
            get
            {
                return m_volumeTotalizerBackupCounter;
            }
            set
            {
                m_volumeTotalizerBackupCounter = value;
                RaisePropertyChanged(() => this.VolumeTotalizerBackupCounter);
            }
        }

        public double? VolumeTotalizerBackupNet
        {
            get
            {
                return m_volumeTotalizerBackupNet;
            }
            set
            {
                m_volumeTotalizerBackupNet = value;
                RaisePropertyChanged(() => this.VolumeTotalizerBackupNet);
            }
        }

        public double? VolumeTotalizerBackupNegative
        {
            get
            {
                return m_volumeTotalizerBackupNegative;
            }
            set
            {
                m_volumeTotalizerBackupNegative = value;
                RaisePropertyChanged(() => this.VolumeTotalizerBackupNegative);
            }
        }

        public double? VolumeTotalizerBackupPositive
        {
            get
            {
                return m_volumeTotalizerBackupPositive;
            }
            set
            {
                m_volumeTotalizerBackupPositive = value;
                RaisePropertyChanged(() => this.VolumeTotalizerBackupPositive);
            }
        }

        /// <summary>
        /// Command properties are assigned once in InitializeCommands, which the constructor calls.
        /// </summary>
        public RelayCommand ReadVolumeTotalizerCommand { get; private set; }

        public RelayCommand ReadVolumeTotalizerBackupCommand { get; private set; }

        public string VolumeUnits
        {
            get
            {
                return m_volumeUnits;
            }
            set
            {
                m_volumeUnits = value;
                RaisePropertyChanged(() => this.VolumeUnits);
            }
        }

        public string FlowUnits
        {
            get
            {
                return m_flowUnits;
            }
            set
            {
                m_flowUnits = value;
                RaisePropertyChanged(() => this.FlowUnits);
            }
        }


        #region Permission-assotiated properties

        /// <summary>
        /// Recomputed from the current meter's user level on every read and true for every level
        /// except Administrator. This class raises no change notification for it.
        /// VolumeBackupViewVisible and FlowSimulationVisible use the identical test.
        /// </summary>
        public bool AccumulationVisible
        {
            get
            {
                return (IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().SecurityManager.UserLevel != UserLevel.Administrator);
            }
        }

        public bool VolumeBackupViewVisible
        {
            get
            {
                return (IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().SecurityManager.UserLevel != UserLevel.Administrator);
            }
        }

        public bool FlowSimulationVisible
        {
            get
            {
                return (IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().SecurityManager.UserLevel != UserLevel.Administrator);
            }
        }

        #endregion //Permission-assotiated properties

        public RelayCommand ResetAccumulationCommand { get; private set; }

        #endregion //Public Properties


        #region C'tor

        /// <summary>
        /// C'tor
        /// </summary>
        public TotalizerDataViewModel()
        {
            // Builds the mode list and commands before loading meter data. Because the load may be
            // queued to the UI thread, the limits below can be assigned before the loaded values
            // arrive.
            this.InitializeViewModel();
            this.InitializeCommands();
            this.LoadViewModelData();

            // Flow may range from -99999 to 99999. Both volumes may range from 0 to
            // 1,000,000,000,000. Each limit carries a format string from Constants.
            FlowLimit = new Limit<double>(-99999, 99999, Constants.FormFlowText);
            PosVolumeLimit = new Limit<double>(0, 1000000000000.0, Constants.FormRegisterText);
            NegVolumeLimit = new Limit<double>(0, 1000000000000.0, Constants.FormRegisterText);
        }

        #endregion



        #region Private Methods - Commands

        private void InitializeCommands()
        {
            ReadVolumeTotalizerCommand = new RelayCommand(ReadVolumeTotalizer);
            ReadVolumeTotalizerBackupCommand = new RelayCommand(ReadVolumeTotalizerBackup);
            ResetAccumulationCommand = new RelayCommand(ResetAccumulation);
        }

        /// <summary>
        /// Always asks the service to reset accumulation. A counter reset is sent as well only when
        /// the current user level is SuperUser, so every other level resets the accumulation alone.
        /// </summary>
        private void ResetAccumulation()
        {
            IOCContainer.Get<MeterServiceManager>().ResetAccumulation(true);

            // reset accumulator counter if current user is factory admin
            if (IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().SecurityManager.UserLevel == UserLevel.SuperUser)
            {
                IOCContainer.Get<MeterServiceManager>().ResetAccumulatorCounter(true);
            }
        }

        /// <summary>
        /// The service callback may arrive off the UI thread, so property updates are dispatched.
        /// On any non-success status the backup properties keep their previous values, which are
        /// null if no read has succeeded.
        /// </summary>
        private void ReadVolumeTotalizerBackup()
        {
            IOCContainer.Get<MeterServiceManager>().GetVolumeTotalizerBackup(delegate(ResponseStatus pStatus, VolumeTotalizerBackup pTotalizer)
            {
                DispatcherHelper.CheckBeginInvokeOnUI(() => // UI Thread update
                {
                    if (pStatus == ResponseStatus.Success)
                    {
                        VolumeTotalizerBackupPositive = pTotalizer.PositiveVolume;
                        VolumeTotalizerBackupNegative = pTotalizer.NegativeVolume;
                        VolumeTotalizerBackupNet = pTotalizer.NetVolume;
                        VolumeTotalizerBackupCounter = pTotalizer.Counter;
                    }
                });
            });
        }

        /// <summary>
        /// Same pattern as the backup read, but only the positive and negative totals are updated.
        /// </summary>
        private void ReadVolumeTotalizer()
        {
            IOCContainer.Get<MeterServiceManager>().GetVolumeTotalizer(delegate(ResponseStatus pStatus, VolumeTotalizer pTotalizer)
            {
                DispatcherHelper.CheckBeginInvokeOnUI(() => // UI Thread update
                {
                    if (pStatus == ResponseStatus.Success)
                    {
                        VolumeTotalizerPositive = pTotalizer.PositiveVolume;
                        VolumeTotalizerNegative = pTotalizer.NegativeVolume;
                    }
                });
            });
        }

        #endregion //Private Methods - Commands


        #region Private Methods

        private void InitializeViewModel()
        {
            // Enum.GetValues returns the members sorted by their underlying values, so the list
            // follows that order.
            SimulationModes = new ObservableCollection<SimulationMode>(Enum.GetValues(typeof(SimulationMode)).Cast<SimulationMode>());
        }

        #endregion

        #region Self Validate

        /// <summary>
        /// Validation is delegated to TotalizerDataViewModelValidator, and IsValid in SaveChanges
        /// depends on its result.
        /// </summary>
        public override ValidationResult SelfValidate()
        {
            return ValidationHelper.Validate<TotalizerDataViewModelValidator, TotalizerDataViewModel>(this);
        }

        #endregion
    }
}

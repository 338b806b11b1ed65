/*
 * Runs a zero flow calibration for the current water meter and writes the resulting DSOS and DZC
 * values back to it. Loading copies the meter's length and stored DSOS/DZC on the UI thread. The
 * user sets a cycle count and temperature, which default to 60 and 25. StartCalibration, when
 * valid, computes a speed of sound for the temperature, shows a progress indicator and starts
 * ZeroFlowCalibrationManager. On success it shows the results and marks the view dirty. Update
 * sends those results only while they are shown, and on success clears the dirty state and hides
 * them.
 */
using System.Linq.Expressions;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System.Linq;


using WaterMeter.Validation.Limits;
using Octave.WaterMeter.MeterLogic;

using Octave.UI.ViewModel.ContentViewModels.Builder;
using Octave.WaterMeter.ZeroFlowCalibration;
using Octave.UI.IOC;
using Octave.UI.OctaveService;
using Octave.WaterMeter.ZeroFlowCalibration.Delegates;
using Octave.UI.SystemNotifications;
using Octave.UI.Properties;
using GalaSoft.MvvmLight.Threading;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.UI.ProgressIndicator;
using Octave.UI.Messages;
using Octave.UI.Messages.WaterMeterMessages;
using Octave.UI.Validation.ViewModelValidation;
using FluentValidation.Results;
using Octave.UI.Validation;

namespace Octave.UI.ViewModel.ContentViewModels
{
    public sealed class ZeroFlowCalibrationViewModel : ContentViewModelBase
    {
        #region Members

        /// <summary>
        /// Defaults applied by InitializeViewModel when the view model is built. Later loads do not
        /// reset them.
        /// </summary>
        static private float c_defaultTemperature = 25.0f;
        static private int c_defaultCycleNumber = 60;

        private double m_length;
        private int m_cycleNumber;
        private float m_temperature;
        private Limit<float> m_temperatureLimit;

        /// <summary>
        /// ResultContainerVisible also serves as the gate for Update: results are written only
        /// while it is true.
        /// </summary>
        private bool m_resultContainerVisible;
        private double m_dsos;
        private double m_dzc;
        private float m_resultDsos;
        private float m_resultDzc;

        private double? m_calculatedSOS;

        #endregion // Members

        #region Self ViewType

        public override ContentViewType ViewType
        {
            get { return ContentViewType.ZeroFlowCalibration; }
        }

        #endregion //Self ViewType

        /// <summary>
        /// Always false; results reach the meter through UpdateCommand rather than through the base
        /// save path.
        /// </summary>
        public override bool ShowEditControls
        {
            get
            {
                return false;
            }
        }

        #region Self HeaderTitle

        public override string HeaderTitle
        {
            get
            {
                return Resources.ZeroFlowCalibration;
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

        /// <summary>
        /// None of these setters mark the view dirty. The ClearDirty call therefore also wipes the
        /// dirty state left by a successful calibration, while the result values stay visible.
        /// </summary>
        public override void LoadViewModelData()
        {
            base.LoadViewModelData();

            DispatcherHelper.CheckBeginInvokeOnUI(() => // UI Thread update
            {
                IWaterMeter meter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();

                this.Length = meter.Geometry.Length;

                Dsos = meter.CalibrationParametersMCU.DSOS;
                Dzc = meter.CalibrationParametersMCU.DZC;
                ClearDirty();
            });
        }

        /// <summary>
        /// Reloads on every meter data update, so a calibration result that has not been written
        /// stays visible but stops being marked dirty.
        /// </summary>
        public override void WaterMeterDataUpdatedMessage(WaterMeterDataUpdatedMessage pMessage)
        {
            base.WaterMeterDataUpdatedMessage(pMessage);
            this.LoadViewModelData(); //refresh data from the water meter
        }

        #region Public Properties

        /// <summary>
        /// No property setter in this class calls Dirty(). Only the success path of
        /// StartCalibration does.
        /// </summary>
        public double Length
        {
            get
            {
                return m_length;
            }
            set
            {
                m_length = value;
                RaisePropertyChanged(() => this.Length);
            }
        }

        public double Dsos
        {
            get
            {
                return m_dsos;
            }
            set
            {
                m_dsos = value;
                RaisePropertyChanged(() => this.Dsos);
            }
        }

        public double Dzc
        {
            get
            {
                return m_dzc;
            }
            set
            {
                m_dzc = value;
                RaisePropertyChanged(() => this.Dzc);
            }
        }

        public int CycleNumber
        {
            get
            {
                return m_cycleNumber;
            }
            set
            {
                m_cycleNumber = value;
                RaisePropertyChanged(() => this.CycleNumber);
            }
        }

        public float Temperature
        {
            get
            {
                return m_temperature;
            }
            set
            {
                m_temperature = value;
                RaisePropertyChanged(() => this.Temperature);
            }
        }

        /// <summary>
        /// Assigned in the constructor as 0 to 74.2 with format "F1".
        /// </summary>
        public Limit<float> TemperatureLimit
        {
            get
            {
                return m_temperatureLimit;
            }
            set
            {
                m_temperatureLimit = value;
                RaisePropertyChanged(() => this.TemperatureLimit);
            }
        }

        /// <summary>
        /// Set when a calibration starts, from the temperature alone, before any result arrives,
        /// and left unchanged if the calibration fails.
        /// </summary>
        public double? CalculatedSOS
        {
            get
            {
                return m_calculatedSOS;
            }
            set
            {
                m_calculatedSOS = value;
                RaisePropertyChanged(() => this.CalculatedSOS);
            }
        }

        public bool ResultContainerVisible
        {
            get
            {
                return m_resultContainerVisible;
            }
            set
            {
                m_resultContainerVisible = value;
                RaisePropertyChanged(() => this.ResultContainerVisible);
            }
        }

        public float ResultDsos
        {
            get
            {
                return m_resultDsos;
            }
            set
            {
                m_resultDsos = value;
                RaisePropertyChanged(() => this.ResultDsos);
            }
        }

        public float ResultDzc
        {
            get
            {
                return m_resultDzc;
            }
            set
            {
                m_resultDzc = value;
                RaisePropertyChanged(() => this.ResultDzc);
            }
        }

        public RelayCommand OpenGraphCommand { get; private set; }

        public RelayCommand UpdateCommand { get; private set; }

        public RelayCommand StartCalibrationCommand { get; private set; }

        #endregion

        #region C'tor

        /// <summary>
        /// Defaults and commands are set up before loading, and the temperature limit is assigned
        /// last.
        /// </summary>
        public ZeroFlowCalibrationViewModel() : base()
        {
            this.InitializeViewModel();
            this.InitializeCommands();
            this.LoadViewModelData();
            TemperatureLimit = new Limit<float>(0f, 74.2f, "F1");
        }

        #endregion

        #region Private/Protected Methods

        private void InitializeViewModel()
        {
            ResultContainerVisible = false;
            CycleNumber = c_defaultCycleNumber;
            Temperature = c_defaultTemperature;
        }

        /// <summary>
        /// Hides and zeroes the results, which makes Update a no-op until another calibration
        /// succeeds.
        /// </summary>
        private void ResetResultsView()
        {
            ResultContainerVisible = false;
            ResultDsos = 0;
            ResultDzc = 0;
        }

        #region Initialize Commands

        private void InitializeCommands()
        {
            OpenGraphCommand = new RelayCommand(OpenGraph);
            UpdateCommand = new RelayCommand(Update);
            StartCalibrationCommand = new RelayCommand(StartCalibration);
        }

        /// <summary>
        /// Does nothing when validation fails. The manager reports the outcome through the
        /// delegate, which receives the success flag and the new DSOS and DZC.
        /// </summary>
        private void StartCalibration()
        {
            if (IsValid)
            {
                CalculatedSOS = ZeroFlowCalibrationHelper.SOSForTemperature(Temperature);
                ProgressIndicatorHelper.ShowIndicator(Resources.ZeroFlowCalibration, Resources.Calibrating);
                IOCContainer.Get<ZeroFlowCalibrationManager>().StartCalibration(CycleNumber, Temperature, delegate(bool pSuccess, float pDSOS, float pDZC)
                {
                    // Runs on both outcomes, before success is checked: sends
                    // EnableEventsMessage(false) and closes the progress indicator. Only the
                    // result assignments are dispatched to the UI thread; the error notification
                    // is shown directly from the callback.
                    Messenger.Default.Send(new EnableEventsMessage(false));
                    ProgressIndicatorHelper.CloseIndicator();
                    if (pSuccess)
                    {
                        DispatcherHelper.CheckBeginInvokeOnUI(() =>
                        {
                            ResultDsos = pDSOS;
                            ResultDzc = pDZC;
                            ResultContainerVisible = true;
                            Dirty();
                        });
                    }
                    else
                    {
                        SystemNotification.ShowError(Resources.CalibrationFailed);
                    }
                });
            }
        }

        /// <summary>
        /// Ignored unless a successful calibration is on display. For example, after a calibration
        /// returns DSOS 1.5 and DZC 0.2, those two floats are sent. On success the view is cleaned
        /// and the results are hidden; on failure they stay visible so the update can be retried.
        /// </summary>
        private void Update()
        {
            if (ResultContainerVisible)
            {
                IOCContainer.Get<MeterServiceManager>().SetZeroFlowCalibrationResults(ResultDsos, 
                                                                                      ResultDzc, 
                                                                                      delegate(ResponseStatus pStatus)
                {
                    if (pStatus == ResponseStatus.Success)
                    {
                        // ClearDirty runs directly in the service callback, while ResetResultsView
                        // is dispatched because it changes bound properties.
                        ClearDirty();
                        DispatcherHelper.CheckBeginInvokeOnUI(ResetResultsView);
                    }
                }, true);
            }
        }

        /// <summary>
        /// Only sends a message; whatever receives ShowGraphWindowMessage opens the window.
        /// </summary>
        private void OpenGraph()
        {
            Messenger.Default.Send(new ShowGraphWindowMessage());
        }

        #endregion Initialize Commands

        #endregion

        #region Self Validate

        /// <summary>
        /// Validation is delegated to ZeroFlowCalibrationViewModelValidator, which decides IsValid
        /// for StartCalibration.
        /// </summary>
        public override ValidationResult SelfValidate()
        {
            return ValidationHelper.Validate<ZeroFlowCalibrationViewModelValidator, ZeroFlowCalibrationViewModel>(this);
        }

        #endregion
    }
}

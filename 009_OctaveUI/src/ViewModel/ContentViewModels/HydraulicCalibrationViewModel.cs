/*
 * Shows the meter's current table 3 calibration points, lets the user pick a configuration file
 * holding a replacement table, and writes that table to the meter. At construction the current
 * size and points are read from MeterServiceManager on the UI thread. Browse then stages the
 * file's table in the New* properties, and UpdateTableValues sends those staged values through
 * SetTable3. On a Success status the staged values are cleared. A file that cannot be read is
 * logged and reported as an error notification instead of being thrown to the caller.
 */
using FluentValidation.Results;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using log4net;
using Microsoft.Win32;
using Octave.UI.IOC;
using Octave.UI.OctaveService;
using Octave.UI.Properties;
using Octave.UI.ViewModel.ContentViewModels.Builder;
using WaterMeter.Validation;
using Octave.UI.Validation;
using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Reflection;
using Octave.UI.Messages.WaterMeterMessages;
using Octave.UI.SystemNotifications;
using Octave.WaterMeter.Configuration;
using Octave.WaterMeter.MeterLogic.DataObjects;
using Octave.UI.Validation.ViewModelValidation;

namespace Octave.UI.ViewModel.ContentViewModels
{
    /// <summary>
    /// The view model for the basic Table3Point type; HydraulicCalibrationViewModel43 repeats the
    /// same flow for Table3ExtendedPoint.
    /// </summary>
    public sealed class HydraulicCalibrationViewModel : ContentViewModelBase
    {
        #region Member variables

        /// <summary>
        /// The logger is keyed to the declaring type and is written only by Browse, when reading a
        /// file throws.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// The current table as read from the meter; only LoadViewModelData fills these two fields.
        /// </summary>
        private uint m_totalPoints;
        private ObservableCollection<Table3Point> m_pointDataList;
        private string m_filePath;
        /// <summary>
        /// The staged table loaded from a file; UpdateTableValues resets it to false, 0 and null
        /// after a successful write.
        /// </summary>
        private bool m_newTable3ValueHidden;
        private uint m_newTotalPoints;
        private ObservableCollection<Table3Point> m_newPointDataList;

        #endregion

        /// <summary>
        /// Get the view type.
        /// </summary>
        /// <value>
        /// The type of the view.
        /// </value>
        public override ContentViewType ViewType
        {
            get { return ContentViewType.HydraulicCalibration; }
        }

        /// <summary>
        /// Get the bool value indicate if this content view model show its related edit controls
        /// </summary>
        /// <value>
        /// If the value is true, will show edit controls else  will be hidden.
        /// <para>If this is set to true, please set the <see cref="ShowLeftPanel"/></para>
        /// </value>
        public override bool ShowEditControls
        {
            get { return false; }
        }

        public override string HeaderTitle
        {
            get { return Resources.HydraulicCalibration; }
        }

        public override string HeaderImage
        {
            get { return @"../Images/BtnIcons58X50/advanced_icon.png"; }
        }

        /// <summary>
        /// CheckBeginInvokeOnUI runs the lambda at once when already on the UI thread and queues it
        /// otherwise, so a call from another thread returns before the properties are set.
        /// ClearDirty runs after the assignments so that the loaded values become the clean
        /// starting state.
        /// </summary>
        public override void LoadViewModelData()
        {
            base.LoadViewModelData();
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                var meterService = IOCContainer.Get<MeterServiceManager>();
                var data = meterService.GetCurrentWaterMeter();

                TotalPoints = data.Table3.Parameters.Size;
                // The ObservableCollection constructor copies the item sequence, so adding or
                // removing rows here leaves data.Table3.Points unchanged.
                PointDataList = new ObservableCollection<Table3Point>(data.Table3.Points);
                ClearDirty();
            });
        }

        /// <summary>
        /// Only forwards to the base class, so the displayed table refreshes only when
        /// LoadViewModelData runs again.
        /// </summary>
        public override void WaterMeterDataUpdatedMessage(WaterMeterDataUpdatedMessage pMessage)
        {
            base.WaterMeterDataUpdatedMessage(pMessage);
        }

        #region public properties

        /// <summary>
        /// Each setter here raises PropertyChanged on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        public uint TotalPoints
        {
            get { return m_totalPoints; }
            set
            {
                m_totalPoints = value;
                RaisePropertyChanged(() => TotalPoints);
            }
        }

        public ObservableCollection<Table3Point> PointDataList
        {
            get { return m_pointDataList; }
            set
            {
                m_pointDataList = value;
                RaisePropertyChanged(() => PointDataList);
            }
        }

        public string FilePath
        {
            get { return m_filePath; }
            set
            {
                m_filePath = value;
                RaisePropertyChanged(() => FilePath);
            }
        }

        /// <summary>
        /// Set to true once a file's table has been staged, and back to false after it has been
        /// written.
        /// </summary>
        public bool NewTable3ValueHidden
        {
            get { return m_newTable3ValueHidden; }
            set
            {
                m_newTable3ValueHidden = value;
                RaisePropertyChanged(() => NewTable3ValueHidden);
            }
        }

        public uint NewTotalPoints
        {
            get { return m_newTotalPoints; }
            set
            {
                m_newTotalPoints = value;
                RaisePropertyChanged(() => NewTotalPoints);
            }
        }

        public ObservableCollection<Table3Point> NewPointDataList
        {
            get { return m_newPointDataList; }
            set
            {
                m_newPointDataList = value;
                RaisePropertyChanged(() => NewPointDataList);
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Both commands are created without a can-execute predicate, so the bound controls stay
        /// enabled.
        /// </summary>
        public RelayCommand UpdateTableValuesCommand { get; private set; }
        public RelayCommand BrowseCommand { get; private set; }

        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="HydraulicCalibrationViewModel"/> class.
        /// </summary>
        public HydraulicCalibrationViewModel()
        {
            // The commands are created before the data load, which may run synchronously when the
            // view model is built on the UI thread.
            InitializeViewModel();
            InitializeCommands();
            LoadViewModelData();
        }
        #endregion

        #region Methods

        private void InitializeViewModel()
        {
            NewTable3ValueHidden = false;
        }

        /// <summary>
        /// A null result leaves the staged values as they were. Exceptions from the loader are not
        /// caught here and reach the catch block in Browse.
        /// </summary>
        private void LoadNewTable3(string pFilePath)
        {
            Table3 table3 = ConfigurationFile.LoadTable3Data(pFilePath);
            if (table3 == null) return;

            NewTable3ValueHidden = true;

            NewTotalPoints = table3.Parameters.Size;
            NewPointDataList = new ObservableCollection<Table3Point>(table3.Points);

        }
        #endregion

        #region Implement commands

        private void InitializeCommands()
        {
            BrowseCommand = new RelayCommand(Browse);
            UpdateTableValuesCommand = new RelayCommand(UpdateTableValues);
        }

        /// <summary>
        /// Sends the staged size and points. Only a Success status is handled; any other status
        /// keeps the staged values, so the command can be run again. The property resets go through
        /// the dispatcher because the callback may run off the UI thread.
        /// </summary>
        private void UpdateTableValues()
        {
            var meterService = IOCContainer.Get<MeterServiceManager>();
            meterService.SetTable3(NewTotalPoints, NewPointDataList, delegate (Octave.Communication.OctaveComm.Adapter.Responses.ResponseStatus pStatus)
            {
                if (pStatus == Octave.Communication.OctaveComm.Adapter.Responses.ResponseStatus.Success)
                {
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                        {
                            FilePath = string.Empty;
                            NewTable3ValueHidden = false;
                            NewTotalPoints = 0;
                            NewPointDataList = null;
                            ClearDirty();
                        });

                    // This call sits outside the dispatched lambda, so the notice can appear
                    // before the staged values are cleared.
                    SystemNotification.ShowInfo(Resources.UpdatedTableData);
                }
            }, true);
        }

        /// <summary>
        /// Example: picking a valid .ini file sets FilePath, stages its table and calls Dirty. If
        /// loading throws, FilePath keeps the new path while the staged values from any earlier
        /// load remain.
        /// </summary>
        private void Browse()
        {
            OpenFileDialog dlg = new OpenFileDialog
            {
                DefaultExt = ".txt",
                Filter = "Configuration files (*.ini;*.txt)|*.ini;*.txt|All files (*.*)|*.*"
            };

            var result = dlg.ShowDialog();
            if (result == true)
            {
                FilePath = dlg.FileName;

                try
                {
                    //load config file
                    LoadNewTable3(FilePath);
                    // This call is reached whenever LoadNewTable3 returns normally, including when
                    // the loader returned null and nothing was staged.
                    Dirty();
                }
                catch (Exception ex)
                {
                    // The exception details go only to the log; the user sees only the
                    // UnableReadTabledata resource text.
                    Log.Error(ex.Message, ex);
                    SystemNotification.ShowError(Resources.UnableReadTabledata);
                }
            }
        }
        #endregion

        #region Validation

        /// <summary>
        /// Performs validation of this instance and returns a result
        /// </summary>
        public override ValidationResult SelfValidate()
        {
            // Delegates to the HydraulicCalibrationViewModelValidator rules through
            // ValidationHelper.
            return ValidationHelper.Validate<HydraulicCalibrationViewModelValidator, HydraulicCalibrationViewModel>(this);
        }
        #endregion
    }
}

/*
 * Follows the same view, browse and write flow as HydraulicCalibrationViewModel, but for the
 * extended table. Current values come from Table3Ex on the meter data, files are parsed with
 * LoadTable3ExData, and writes go through SetTable3Ex. The current table and the staged file table
 * sit side by side in separate property pairs. After a Success response, the staged pair, FilePath
 * and the staged flag are reset on the UI thread. Read failures in Browse are logged and shown as
 * an error notification.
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
using Octave.UI.Validation;
using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Reflection;
using Octave.UI.Messages.WaterMeterMessages;
using Octave.UI.SystemNotifications;
using Octave.WaterMeter.Configuration;
using Octave.WaterMeter.MeterLogic.DataObjects;


namespace Octave.UI.ViewModel.ContentViewModels
{
    /// <summary>
    /// Unlike the sealed basic variant, this class can be inherited from.
    /// </summary>
    public class HydraulicCalibrationViewModel43 : ContentViewModelBase
    {
        #region Member variables

        /// <summary>
        /// This logger is used only by the catch block in Browse.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private uint m_totalPoints;
        /// <summary>
        /// Holds the current extended points, copied from data.Table3Ex.Points by
        /// LoadViewModelData.
        /// </summary>
        private ObservableCollection<Table3ExtendedPoint> m_pointDataList;
        private string m_filePath;
        /// <summary>
        /// These three fields stay false, 0 and null until a file is loaded, and return to those
        /// values after a successful write.
        /// </summary>
        private bool m_newTable3ValueHidden;
        private uint m_newTotalPoints;
        private ObservableCollection<Table3ExtendedPoint> m_newPointDataList;

        #endregion

        /// <summary>
        /// Get the view type.
        /// </summary>
        /// <value>
        /// The type of the view.
        /// </value>
        public override ContentViewType ViewType
        {
            get { return ContentViewType.HydraulicCalibration43; }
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
        /// When called off the UI thread, the lambda is queued and this method returns before
        /// TotalPoints and PointDataList change. ClearDirty follows the assignments so the loaded
        /// values count as unchanged.
        /// </summary>
        public override void LoadViewModelData()
        {
            base.LoadViewModelData();
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                var meterService = IOCContainer.Get<MeterServiceManager>();
                var data = meterService.GetCurrentWaterMeter();

                TotalPoints = data.Table3Ex.Parameters.Size;
                // A new collection is built from the points, so row additions or removals in the
                // grid do not touch the meter data's sequence.
                PointDataList = new ObservableCollection<Table3ExtendedPoint>(data.Table3Ex.Points);
                ClearDirty();
            });
        }

        /// <summary>
        /// Adds nothing to the base handling; a meter update does not reload the extended table
        /// here.
        /// </summary>
        public override void WaterMeterDataUpdatedMessage(WaterMeterDataUpdatedMessage pMessage)
        {
            base.WaterMeterDataUpdatedMessage(pMessage);
        }

        #region public properties

        /// <summary>
        /// The setters store the value and raise PropertyChanged unconditionally, with no equality
        /// check.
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

        public ObservableCollection<Table3ExtendedPoint> PointDataList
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
        /// Becomes true only after LoadNewTable3 receives a non-null table.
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

        public ObservableCollection<Table3ExtendedPoint> NewPointDataList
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
        /// No can-execute predicate is given, so neither command disables itself, whether or not a
        /// table has been staged.
        /// </summary>
        public RelayCommand UpdateTableValuesCommand { get; private set; }
        public RelayCommand BrowseCommand { get; private set; }

        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="HydraulicCalibrationViewModel43"/> class.
        /// </summary>
        public HydraulicCalibrationViewModel43()
        {
            // Initialization order: staged flag, then commands, then the data load, which may
            // complete within the constructor when it runs on the UI thread.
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
        /// When the loader returns null, this returns early and keeps any previously staged table.
        /// Exceptions from the loader propagate to Browse.
        /// </summary>
        private void LoadNewTable3(string pFilePath)
        {
            Table3Ex table3 = ConfigurationFile.LoadTable3ExData(pFilePath);
            if (table3 == null) return;

            NewTable3ValueHidden = true;

            NewTotalPoints = table3.Parameters.Size;
            NewPointDataList = new ObservableCollection<Table3ExtendedPoint>(table3.Points);

        }
        #endregion

        #region Implement commands

        private void InitializeCommands()
        {
            BrowseCommand = new RelayCommand(Browse);
            UpdateTableValuesCommand = new RelayCommand(UpdateTableValues);
        }

        /// <summary>
        /// Only ResponseStatus.Success triggers the reset and the info notice; other statuses keep
        /// the staged table for another attempt.
        /// </summary>
        private void UpdateTableValues()
        {
            var meterService = IOCContainer.Get<MeterServiceManager>();
            meterService.SetTable3Ex(NewTotalPoints, NewPointDataList, delegate (Octave.Communication.OctaveComm.Adapter.Responses.ResponseStatus pStatus)
            {
                if (pStatus == Octave.Communication.OctaveComm.Adapter.Responses.ResponseStatus.Success)
                {
                    // The bound properties are reset through the dispatcher because the response
                    // callback may arrive on another thread.
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        FilePath = string.Empty;
                        NewTable3ValueHidden = false;
                        NewTotalPoints = 0;
                        NewPointDataList = null;
                        ClearDirty();
                    });

                    // Runs directly in the callback, not inside the dispatched lambda, so it may
                    // run before the reset.
                    SystemNotification.ShowInfo(Resources.UpdatedTableData);
                }
            }, true);
        }

        /// <summary>
        /// A cancelled dialog returns false or null and changes nothing. The chosen path is stored
        /// before loading, so it stays in FilePath even if the load throws.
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
                    // This call is reached after any normal return from LoadNewTable3, including
                    // the early return for a null table.
                    Dirty();
                }
                catch (Exception ex)
                {
                    // The log gets the exception message and stack trace; the user sees only a
                    // fixed resource message.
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
            return null;
        }
        #endregion
    }
}

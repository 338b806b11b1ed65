/*
 * Drives the reports screen. It fills read-only meter identity fields from the current water
 * meter. It lets the user record a data session and capture camera images, then exports all of it,
 * with free-text customer input, to disk or to Outlook. The private m_recorded flag links
 * recording and export: a finished recording sets it, whether the meter's end-limit event or a
 * user stop ends it, and a failed start clears it. Export includes the last recording output only
 * while the flag is true. Camera image files are deleted when the camera control opens and when
 * the view unloads.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Infra.Files;
using Octave.Infra.Images;
using Octave.UI.Messages;
using Octave.UI.Messages.RecordingIndicatorMessages;
using Octave.UI.Messages.WaterMeterMessages;
using Octave.UI.OctaveService;
using Octave.UI.Properties;
using Octave.UI.Report;
using Octave.UI.ViewModel.ContentViewModels.Builder;
using Octave.WaterMeter.MeterLogic.DataObjects;
using Octave.WaterMeter.Recording;
using FluentValidation.Results;
using Octave.UI.IOC;
using Octave.UI.SystemNotifications;
using Octave.UI.ProgressIndicator;
using Octave.UI.Validation;
using Octave.UI.Validation.ViewModelValidation;

namespace Octave.UI.ViewModel.ContentViewModels
{
    public sealed class ReportsViewModel : ContentViewModelBase
    {
        /// <summary>
        /// Set to true together with CameraCapturing by StartCameraControl.
        /// </summary>
        private bool m_cameraControlOpen;

        private bool m_cameraCapturing;

        /// <summary>
        /// Null until the camera control is first opened; the export methods treat null as an empty
        /// image list.
        /// </summary>
        private ObservableCollection<ImageData> m_images;

        /// <summary>
        /// Filled once with every EventType value for the view to offer. LoadViewModelData then
        /// sets SelectedEventType from the meter.
        /// </summary>
        private ObservableCollection<EventType> m_eventTypeValues;
        private EventType m_selectedEventType;
        /// <summary>
        /// Seeded from the RecordingStopsAfter setting and copied into the RecordingConfiguration
        /// when a recording starts, so an edit affects only recordings started afterwards.
        /// </summary>
        private int m_duration;

        /// <summary>
        /// Resolved once in InitializeViewModel; StartRecording, SaveReport and SendReport all use
        /// this cached instance.
        /// </summary>
        private RecordingManager m_recordingManager;

        /// <summary>
        /// Cleared when a recording starts or fails to start, and set to a timestamped text when
        /// one finishes.
        /// </summary>
        private string m_recordingFinishedMessage;

        private bool m_durationFieldVisible;

        #region Report fields

        private string m_meterID;
        private string m_hardwareID;
        private uint m_calibrationDate;
        private string m_version;
        private string m_asicVersion;
        private uint m_checksum;
        private string m_compDate;
        private double m_pipeLength;
        private double m_pipeDiameter;
        private string m_customerInput;
        /// <summary>
        /// True after a recording finishes and false after a failed start. Starting a new recording
        /// leaves it unchanged. The export methods load the last recording output only while it is
        /// true.
        /// </summary>
        private bool m_recorded;

        #endregion

        public override ContentViewType ViewType { get { return ContentViewType.Reports; } }

        public override bool ShowEditControls { get { return false; } }

        public override string HeaderTitle
        {
            get { return Resources.Reports; }
        }

        public override string HeaderImage
        {
            get { return "../Images/BtnIcons58X50/report_icon.png"; }
        }

        /// <summary>
        /// The meter is read inside CheckBeginInvokeOnUI so that the property change notifications
        /// are raised on the UI thread. On the UI thread the delegate runs at once; on any other
        /// thread it is queued, and the fields fill asynchronously.
        /// </summary>
        public override void LoadViewModelData()
        {
            base.LoadViewModelData();

            DispatcherHelper.CheckBeginInvokeOnUI(delegate
            {
                var waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();

                SelectedEventType = waterMeter.MeterEventType.EventType;

                #region Report fields

                MeterID = waterMeter.DeviceID.FirstMeterID;
                HardwareID = waterMeter.DeviceID.PcbID;
                CalibrationDate = waterMeter.DeviceID.CalibrationDate;
                // Version and AsicVersion are kept as their ToString text, while CalibrationDate
                // and Checksum keep their raw uint values.
                Version = waterMeter.FWSoftwareVersion.Device.ToString();
                AsicVersion = waterMeter.AsicVersion.ToString();
                Checksum = waterMeter.FWSoftwareVersion.Checksum;
                CompDate = waterMeter.FWSoftwareVersion.CompilationDate;
                PipeLength = waterMeter.Geometry.Length;
                PipeDiameter = waterMeter.Geometry.Diameter;

                #endregion
            });
        }

        public override void WaterMeterDataUpdatedMessage(WaterMeterDataUpdatedMessage pMessage)
        {
            base.WaterMeterDataUpdatedMessage(pMessage);
        }

        /// <summary>
        /// Handles only the EndLimitRec event. It closes the recording indicator and marks the
        /// recording finished, which is the same end state a user stop produces.
        /// </summary>
        public override void WaterMeterEventReceivedMessage(WaterMeterEventReceivedMessage pMessage)
        {
            base.WaterMeterEventReceivedMessage(pMessage);

            if (pMessage.Event.EventObjectType == EventObjectType.EndLimitRec)
            {
                Messenger.Default.Send(new CloseRecordingIndicatorMessage());

                RecordingFinished();
            }
        }

        /// <summary>
        /// Removes the camera image files on unload so images captured here are not left behind.
        /// StartCameraControl also clears them.
        /// </summary>
        public override void ViewModelWillUnload()
        {
            base.ViewModelWillUnload();

            ImageFilesHelper.DeleteCameraImages();
        }
        
        public override bool WaitCursorOnLoad
        {
            get { return true; }
        }

        #region Properties

        public bool CameraControlOpen
        {
            get { return m_cameraControlOpen; }
            set { m_cameraControlOpen = value; RaisePropertyChanged(() => CameraControlOpen); }
        }

        public bool CameraCapturing
        {
            get { return m_cameraCapturing; }
            set { m_cameraCapturing = value; RaisePropertyChanged(() => CameraCapturing); }
        }

        public ObservableCollection<ImageData> Images
        {
            get { return m_images; }
            set { m_images = value; RaisePropertyChanged(() => Images); }
        }

        public ObservableCollection<EventType> EventTypeValues
        {
            get { return m_eventTypeValues;}
            set { m_eventTypeValues = value; RaisePropertyChanged(() => EventTypeValues);}
        }

        public EventType SelectedEventType
        {
            get { return m_selectedEventType;}
            set { m_selectedEventType = value; RaisePropertyChanged(() => SelectedEventType);}
        }

        public int Duration
        {
            get { return m_duration; }
            set { m_duration = value; RaisePropertyChanged(() => Duration); }
        }

        public string RecordingFinishedMessage
        {
            get { return m_recordingFinishedMessage; }
            set
            {
                m_recordingFinishedMessage = value; RaisePropertyChanged(() => RecordingFinishedMessage);
            }
        }

        public bool DurationFieldVisible
        {
            get { return m_durationFieldVisible; }
            set { m_durationFieldVisible = value; RaisePropertyChanged(() => DurationFieldVisible); }
        }

        #region Report properties

        public string MeterID
        {
            get { return m_meterID; }
            set { m_meterID = value; RaisePropertyChanged(() => MeterID); }
        }
        public string HardwareID
        {
            get { return m_hardwareID; }
            set { m_hardwareID = value; RaisePropertyChanged(() => HardwareID); }
        }
        public uint CalibrationDate
        {
            get { return m_calibrationDate; }
            set { m_calibrationDate = value; RaisePropertyChanged(() => CalibrationDate); }
        }
        public string Version
        {
            get { return m_version; }
            set { m_version = value; RaisePropertyChanged(() => Version); }
        }
        public string AsicVersion
        {
            get { return m_asicVersion; }
            set { m_asicVersion = value; RaisePropertyChanged(() => AsicVersion); }
        }
        public uint Checksum
        {
            get { return m_checksum; }
            set { m_checksum = value; RaisePropertyChanged(() => Checksum); }
        }
        public string CompDate
        {
            get { return m_compDate; }
            set { m_compDate = value; RaisePropertyChanged(() => CompDate); }
        }
        public double PipeLength
        {
            get { return m_pipeLength; }
            set { m_pipeLength = value; RaisePropertyChanged(() => PipeLength); }
        }
        public double PipeDiameter
        {
            get { return m_pipeDiameter; }
            set { m_pipeDiameter = value; RaisePropertyChanged(() => PipeDiameter); }
        }
        public string CustomerInput
        {
            get { return m_customerInput; }
            set { m_customerInput = value; RaisePropertyChanged(() => CustomerInput); }
        }

        #endregion

        #endregion

        #region Commands

        public RelayCommand StartCameraControlCommand { get; private set; }
        public RelayCommand CameraControlCloseCommand { get; private set; }
        public RelayCommand StartRecordingCommand { get; private set; }
        public RelayCommand SaveReportCommand { get; private set; }
        public RelayCommand SendReportCommand { get; private set; }

        #endregion

        #region Constructor(s)

        /// <summary>
        /// Order matters here. InitializeViewModel resolves the recording manager and seeds
        /// Duration and the event list before the commands that use them exist. LoadViewModelData
        /// then replaces SelectedEventType with the meter's current event type.
        /// </summary>
        public ReportsViewModel()
        {
            InitializeViewModel();

            InitializeCommands();

            LoadViewModelData();

            RegisterForMessages();
        }

        #endregion

        #region Private Methods
        
        private void RegisterForMessages()
        {
            // Registers this instance as recipient, so a user stop sent anywhere through the
            // default messenger reaches this view model.
            Messenger.Default.Register<UserStoppedRecordingMessage>(this, UserStoppedRecordingMessage);
        }

        private void UserStoppedRecordingMessage(UserStoppedRecordingMessage pMessage)
        {
            // Stops through a freshly resolved RecordingManager, then stamps the finish time and
            // sets m_recorded.
            IOCContainer.Get<RecordingManager>().StopRecording();

            RecordingFinished();
        }

        private void RecordingFinished()
        {
            // Produces the localized Recorded text, a colon, and the current local time in the
            // current culture's general date/long time pattern.
            RecordingFinishedMessage = string.Format("{0} : {1}", Resources.Recorded, DateTime.Now.ToString("G"));

            m_recorded = true;
        }

        private void RefreshImages()
        {
            // Replacing the collection rather than editing it raises one Images change, and the
            // view rebinds to whatever files the camera images folder holds now.
            Images = new ObservableCollection<ImageData>(ImageFilesHelper.LoadImagesDataFrom(FileSystem.CommonApplicationCameraImagesFolderPath));
        }
        
        /// <summary>
        /// Callback passed to RecordingManager.StartRecording. The work runs on the UI thread
        /// because the manager may call it from another thread. A failed start clears the recorded
        /// state, closes the indicator and shows the error.
        /// </summary>
        private void HandleFailedRecording(bool success)
        {
            if (success)
                return;
            DispatcherHelper.CheckBeginInvokeOnUI(delegate
                                                      {
                                                          RecordingFinishedMessage = string.Empty;

                                                          m_recorded = false;
                                                          
                                                          Messenger.Default.Send(new CloseRecordingIndicatorMessage());
                                                          
                                                          SystemNotification.ShowError(Resources.FailedStarRecording);
                                                      });
        }

        private void InitializeViewModel()
        {
            // Enum.GetValues returns the values sorted by their underlying numbers, and that is
            // the order the view shows.
            EventTypeValues =
                new ObservableCollection<EventType>(Enum.GetValues(typeof(EventType)).Cast<EventType>());
            
            Duration = Settings.Default.RecordingStopsAfter;

            m_recordingManager = IOCContainer.Get<RecordingManager>();

            // The duration field is shown only in Auto mode. Other modes ignore it when
            // deciding when to stop.
            DurationFieldVisible = Settings.Default.RecordingMode == RecordingMode.Auto;
        }

        private void InitializeCommands()
        {
            StartCameraControlCommand = new RelayCommand(StartCameraControl);

            CameraControlCloseCommand = new RelayCommand(CameraControlClose);

            StartRecordingCommand = new RelayCommand(StartRecording);

            SaveReportCommand = new RelayCommand(SaveReport);

            SendReportCommand = new RelayCommand(SendReport);
        }

        /// <summary>
        /// SaveReport and SendReport differ only in ExportType, Disk here and Outlook below. The
        /// indicator is shown first and is closed by the callback given to Export, whatever result
        /// that callback receives.
        /// </summary>
        private void SaveReport()
        {
            ProgressIndicatorHelper.ShowIndicator(Resources.Reports, Resources.Exporting);

            // The last recording output is loaded from the configured output folder only when
            // m_recorded is true; otherwise the exporter receives null.
            var output = m_recorded ? m_recordingManager.LoadLastRecordingOutput(Settings.Default.RecordingOutputFolderPath) : null;

            // Images falls back to an empty collection when the camera control was never opened,
            // and only each image's file path is handed to the exporter.
            ReportExporter.Export(IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter(), r => ProgressIndicatorHelper.CloseIndicator(), ExportType.Disk, CustomerInput, output, (Images ?? new ObservableCollection<ImageData>()).Select(p => p.FilePath).ToList());
        }

        private void SendReport()
        {
            ProgressIndicatorHelper.ShowIndicator(Resources.Reports, Resources.Exporting);

            var output = m_recorded ? m_recordingManager.LoadLastRecordingOutput(Settings.Default.RecordingOutputFolderPath) : null;

            ReportExporter.Export(IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter(), r => ProgressIndicatorHelper.CloseIndicator(), ExportType.Outlook, CustomerInput, output, (Images ?? new ObservableCollection<ImageData>()).Select(p => p.FilePath).ToList());
        }

        /// <summary>
        /// Builds the configuration from saved settings plus the user's Duration and the meter's
        /// current user level. It then shows the indicator and starts recording, with
        /// HandleFailedRecording as the result callback.
        /// </summary>
        private void StartRecording()
        {
            var recordingConfiguration = new RecordingConfiguration(Settings.Default.RecordingFolderMaxSize,
                                                                    Settings.Default.RecordingFileMaxSize,
                                                                    Settings.Default.RecordingOutputFolderPath,
                                                                    Settings.Default.RecordingFileBaseName,
                                                                    Duration,
                                                                    Settings.Default.RecordingMode,
                                                                    Settings.Default.RecordingType,
                                                                    Settings.Default.RecordingOutputStreamEvery,
                                                                    IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().SecurityManager.UserLevel);

            // The indicator is shown before StartRecording, so a failed start, which sends
            // CloseRecordingIndicatorMessage, has an open indicator to close. The first argument
            // tells the indicator whether the mode is Auto.
            Messenger.Default.Send(new ShowRecordingIndicatorMessage(recordingConfiguration.RecordingMode == RecordingMode.Auto, recordingConfiguration.RecordingInterval));

            m_recordingManager.StartRecording(recordingConfiguration, SelectedEventType, HandleFailedRecording);

            // Clears any earlier finish timestamp while the new recording runs.
            RecordingFinishedMessage = string.Empty;
        }

        private void CameraControlClose()
        {
        }

        private void StartCameraControl()
        {
            // Old camera files are deleted before the reload, so the image list holds only what
            // the folder contains after the delete.
            ImageFilesHelper.DeleteCameraImages();

            RefreshImages();

            CameraControlOpen = true;

            CameraCapturing = true;
        }

        #endregion

        #region IDataErrorInfo Interface Members

        /// <summary>
        /// Runs ReportsViewModelValidator against this instance and returns its FluentValidation
        /// result.
        /// </summary>
        public override ValidationResult SelfValidate()
        {
            return ValidationHelper.Validate<ReportsViewModelValidator, ReportsViewModel>(this);
        }

        #endregion
    }
}

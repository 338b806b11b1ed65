/*
 * Drives the main window of the meter tool: it tracks whether a meter is connected, which content
 * page is shown, which menu buttons are visible, which LCD preview is used, and whether recording
 * or the graph window is active. Page commands build a content view model through
 * ContentViewBuilder and assign it to CurrentContentViewModel, whose setter can refuse the change
 * when the old page has unsaved edits. Meter data, connection loss, events and graph-window
 * requests arrive as Messenger messages; the handlers read the current meter from the
 * MeterServiceManager in the IOC container and update the bound properties, moving to the UI
 * thread where the code requires it. The meter's events mode is shared with recording, both
 * calibrations and the graph window, so EnableEvents turns it off only when none of them still
 * needs it. The constructor creates the commands before it executes one of them to show the first
 * page.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using log4net;
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.Infra.Extensions;
using Octave.UI.Converters;
using Octave.UI.CustomControls.UserControls;
using Octave.UI.IOC;
using Octave.UI.Messages;
using Octave.UI.Messages.WaterMeterMessages;
using Octave.UI.OctaveService;
using Octave.UI.OctaveService.Delegates;
using Octave.UI.OctaveService.MeterDataFields;
using Octave.UI.Properties;
using Octave.UI.SystemNotifications;
using Octave.UI.ViewModel.ContentViewModels;
using Octave.UI.ViewModel.ContentViewModels.Builder;
using Octave.UI.ViewModel.CustomControlsViewModel.LCDDisplayControl;
using Octave.UI.ViewModel.MainViewModels.WelcomeView.Settings;
using Octave.UI.Validation;
using Octave.UI.Validation.ViewModelValidation;
using Octave.WaterMeter.AcamCalibration;
using Octave.WaterMeter.MeterLogic;
using Octave.WaterMeter.MeterLogic.DataObjects;
using Octave.WaterMeter.Recording;
using Octave.WaterMeter.Recording.Delegates;
using Octave.WaterMeter.Security;
using Octave.WaterMeter.ZeroFlowCalibration;
using System;
using System.Linq.Expressions;
using System.Windows;

namespace Octave.UI.ViewModel.MainViewModels.MainView
{
    /// <summary>
    /// View model behind the main user control. Most bindable properties raise PropertyChanged from
    /// their setters, but several getters read live state from container services, so their
    /// notifications have to be raised by hand wherever that state changes.
    /// </summary>
    public class MainViewUserControlViewModel : ApplicationViewModelBase
    {
        #region Fields
        private readonly static ILog Log = LogManager.GetLogger(typeof(MainViewUserControlViewModel));

        #region ContentViewModel

        /// <summary>
        /// Backing field for the visible page. It stays null until the constructor runs its first
        /// page command.
        /// </summary>
        private ContentViewModelBase m_currentContentViewModel;

        /// <summary>
        /// Every page command assigns a freshly built view model here, so this setter is the single
        /// place where pages are switched.
        /// </summary>
        public ContentViewModelBase CurrentContentViewModel
        {
            get { return m_currentContentViewModel; }
            set
            {
                // If the old page is dirty and the user declines the question, the method returns
                // early: the old page stays, it is not unloaded, and no notification is raised, so
                // the freshly built page is simply dropped.
                if(m_currentContentViewModel != null)
                {
                    if (m_currentContentViewModel.IsDirty)
                    {
                        // Raised before the modal question so that the toggle buttons, which may
                        // already show the clicked button as checked, go back to the page that is
                        // still in place while the dialog is open.
                        UpdateButtons();
                        if (!SystemNotification.ShowQuestion(Resources.ChangesLost))
                            return;
                    }
                    // The old page is unloaded on every accepted switch, including a switch to
                    // another instance of the same page type.
                    m_currentContentViewModel.ViewModelWillUnload();
                }

                // ViewModelWillLoad runs only when an earlier page exists and its type differs.
                // The first page set by the constructor gets no load call, and neither does a
                // rebuild of the same type: pressing Logs while Logs is shown unloads the old Logs
                // page without loading the new one.
                if (m_currentContentViewModel != null && value.GetType() != m_currentContentViewModel.GetType())
                    value.ViewModelWillLoad();

                // The button states and both header properties depend on the new page, so all of
                // them are refreshed after the field changes.
                m_currentContentViewModel = value;
                UpdateButtons();
                RaisePropertyChanged(() => CurrentContentViewModel);
                RaisePropertyChanged(() => CurrentContentHeaderTitle);
                RaisePropertyChanged(() => CurrentContentHeaderImage);
            }
        }

        #endregion

        #region LCD Display Control Views

        /// <summary>
        /// LCD preview shown next to the content. The constructor picks the Octave variant for
        /// Octave meters, and UpdateSonataLCDDisplayControl picks it for every other meter.
        /// </summary>
        private LCDDisplayControlViewModelBase m_currentLCDDisplayViewModel;
        public LCDDisplayControlViewModelBase CurrentLCDDisplayViewModel
        {
            get { return m_currentLCDDisplayViewModel; }
            set
            {
                m_currentLCDDisplayViewModel = value;
                RaisePropertyChanged(() => CurrentLCDDisplayViewModel);
            }
        }

        /// <summary>
        /// Asks the container for a Sonata LCD view model when none is set yet, or when the screen
        /// type crosses to or from USA. For example, a change from USA to another type fetches it
        /// again, while a change between two non-USA types keeps the current one.
        /// </summary>
        private void UpdateSonataLCDDisplayControl(LCDType type)
        {
            if (CurrentLCDDisplayViewModel == null || (m_lastLCDType != type && (m_lastLCDType == LCDType.USA || type == LCDType.USA)))
                CurrentLCDDisplayViewModel = IOCContainer.Get<SonataLCDDisplayControlViewModel>();
            // Stored on every call, even when the view model is kept, so the next call compares
            // against the latest screen type.
            m_lastLCDType = type;
        }
        #endregion

        #region Contents States

        /// <summary>
        /// These checked-state properties read CurrentContentViewModel without a null check, so
        /// they need a page to be set. The constructor provides one before the view binds.
        /// </summary>
        public bool IsMeterInfoChecked { get { return CurrentContentViewModel.ViewType == ContentViewType.MeterInfo; } }
        /// <summary>
        /// This is keyed to the Logs page. The Reports page built by ShowReports matches none of
        /// these properties and so falls under IsAdvancedChecked.
        /// </summary>
        public bool IsReportChecked { get { return CurrentContentViewModel.ViewType == ContentViewType.Logs; } }
        public bool IsDisplayChecked { get { return CurrentContentViewModel.ViewType == ContentViewType.DisplaySettings; } }
        public bool IsMeasureThresholdChecked { get { return CurrentContentViewModel.ViewType == ContentViewType.MeasureThreshold; } }
        /// <summary>
        /// One button stands for all three output pages that ShowOutputSettings can choose between.
        /// </summary>
        public bool IsOutputChecked { get { return CurrentContentViewModel.ViewType == ContentViewType.OutputSettings || CurrentContentViewModel.ViewType == ContentViewType.SonataOutputSettings || CurrentContentViewModel.ViewType == ContentViewType.AllegroOutputSettings; } }
        public bool IsAlarmsThresholdChecked { get { return CurrentContentViewModel.ViewType == ContentViewType.AlarmThresholds; } }
        /// <summary>
        /// The catch-all: any page not matched above, such as Reset, ClockSettings or About, checks
        /// the Advanced button.
        /// </summary>
        public bool IsAdvancedChecked { get { return !IsMeterInfoChecked && !IsReportChecked && !IsDisplayChecked && !IsMeasureThresholdChecked && !IsOutputChecked && !IsAlarmsThresholdChecked; } }

        /// <summary>
        /// Computed on every read and never notified by this class. It is false for Sonata meters,
        /// for firmware with device version exactly 4.2 on any meter type, and when the security
        /// converter disables the PressureCfg field. Otherwise it is true.
        /// </summary>
        public bool PressureSensorConfigVisible
        {
            get
            {
                IWaterMeter waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
                if(waterMeter.MeterType == MeterType.Sonata || (waterMeter.FWSoftwareVersion.Device.Major == 4 && waterMeter.FWSoftwareVersion.Device.Minor == 2)
                    || !SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.PressureCfg))
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Re-raises all seven checked-state properties, because each is derived from
        /// CurrentContentViewModel and has no setter of its own.
        /// </summary>
        private void UpdateButtons()
        {
            RaisePropertyChanged(() => IsMeterInfoChecked);
            RaisePropertyChanged(() => IsReportChecked);
            RaisePropertyChanged(() => IsDisplayChecked);
            RaisePropertyChanged(() => IsMeasureThresholdChecked);
            RaisePropertyChanged(() => IsOutputChecked);
            RaisePropertyChanged(() => IsAlarmsThresholdChecked);
            RaisePropertyChanged(() => IsAdvancedChecked);

            AppExtensions.DoEvents();
        }
        #endregion

        #region CurrentContentHeader
        /// <summary>
        /// There are three cases. In connected mode it shows the page title, or empty when no page
        /// is set yet. In disconnected mode it shows the Disconnected text. In connecting mode,
        /// where both flags are false, it is empty.
        /// </summary>
        public string CurrentContentHeaderTitle
        {
            get
            {
                if (ShowMainContent)
                {
                    if (CurrentContentViewModel == null)
                        return string.Empty;
                    return CurrentContentViewModel.HeaderTitle;
                }
                if (ShowDisconnectedMessage)
                    return Resources.Disconnected;

                return string.Empty;
            }
        }

        /// <summary>
        /// Follows the same three cases as the title. The disconnected case uses a fixed icon path
        /// relative to the view.
        /// </summary>
        public string CurrentContentHeaderImage
        {
            get
            {
                if (ShowMainContent)
                {
                    if(CurrentContentViewModel == null)
                        return string.Empty;
                    return CurrentContentViewModel.HeaderImage;
                }
                if(ShowDisconnectedMessage)
                    return "../Images/BtnIcons58X50/output_icon.png";

                return string.Empty;
            }
        }
        #endregion

        #region Advanced Popup

        #region IsPopupOpen
        /// <summary>
        /// Opened by OpenAdvancedPopUp. Each page command closes it through ClosePopups, even when
        /// the page switch itself is refused.
        /// </summary>
        private bool m_isPopupOpen;

        public bool IsPopupOpen
        {
            get { return m_isPopupOpen; }
            set
            {
                m_isPopupOpen = value;
                RaisePropertyChanged(() => IsPopupOpen);
            }
        }
        #endregion

        #endregion

        #region MeterInformation

        #region MeterID
        /// <summary>
        /// Filled from DeviceID.FirstMeterID on every data-update message and cleared to empty in
        /// disconnected mode, as are the three fields below.
        /// </summary>
        private string m_meterID;

        public string MeterID
        {
            get { return m_meterID; }
            set
            {
                m_meterID = value;
                RaisePropertyChanged(() => MeterID);
            }
        }
        #endregion

        #region FWVersion
        /// <summary>
        /// Despite its name, this holds DeviceID.PcbID, not the firmware software version object.
        /// </summary>
        private string m_fwVersion;

        public string FWVersion
        {
            get { return m_fwVersion; }
            set
            {
                m_fwVersion = value;
                RaisePropertyChanged(() => FWVersion);
            }
        }
        #endregion

        #region MeterDate
        /// <summary>
        /// Formatted with the "d" short-date pattern of the current culture.
        /// </summary>
        private string m_meterDate;

        public string MeterDate
        {
            get { return m_meterDate; }
            set
            {
                m_meterDate = value;
                RaisePropertyChanged(() => MeterDate);
            }
        }
        #endregion

        #region MeterTime

        /// <summary>
        /// Formatted with the "t" short-time pattern of the current culture.
        /// </summary>
        private string m_meterTime;

        public string MeterTime
        {
            get { return m_meterTime; }
            set
            {
                m_meterTime = value;
                RaisePropertyChanged(() => MeterTime);
            }
        }
        #endregion

        #region MeterConnectedButton

        /// <summary>
        /// True only in connected mode. It is false both while connecting and when disconnected.
        /// </summary>
        private bool m_meterConnectedButton;

        public bool MeterConnectedButton
        {
            get { return m_meterConnectedButton; }
            set
            {
                m_meterConnectedButton = value;
                RaisePropertyChanged(() => MeterConnectedButton);
            }
        }
        #endregion

        #region MeterConnectionButtonContent
        /// <summary>
        /// Holds the Disconnect, Connect or Connecting resource text, set by the three mode
        /// methods.
        /// </summary>
        private string m_meterConnectionButtonContent;

        public string MeterConnectionButtonContent
        {
            get { return m_meterConnectionButtonContent; }
            set
            {
                m_meterConnectionButtonContent = value;
                RaisePropertyChanged(() => MeterConnectionButtonContent);
            }
        }
        #endregion

        /// <summary>
        /// Chooses the branch in ConnectDisconnect. It raises no change notification, so the view
        /// binds to MeterConnectedButton instead.
        /// </summary>
        public bool MeterConnected { get; private set; }

        #endregion

        #region ShowMainContent
        /// <summary>
        /// Together with ShowDisconnectedMessage this encodes three modes: connected is true/false,
        /// disconnected is false/true, and connecting is false/false.
        /// </summary>
        private bool m_showMainContent;

        public bool ShowMainContent
        {
            get { return m_showMainContent; }
            set
            {
                m_showMainContent = value;
                RaisePropertyChanged(() => ShowMainContent);
            }
        }
        #endregion

        #region ShowDisconnectedMessage
        private bool m_showDisconnectedMessage;
        public bool ShowDisconnectedMessage
        {
            get { return m_showDisconnectedMessage; }
            set
            {
                m_showDisconnectedMessage = value;
                RaisePropertyChanged(() => ShowDisconnectedMessage);
            }
        }
        #endregion

        #region CurrentMeterTypeImage
        /// <summary>
        /// Reads the meter on every access. Octave meters and any unlisted type get the main logo,
        /// while Sonata and Allegro share the second logo.
        /// </summary>
        public string CurrentMeterTypeImage
        {
            get
            {
                MeterServiceManager manager = IOCContainer.Get<MeterServiceManager>();
                IWaterMeter waterMeter = manager.GetCurrentWaterMeter();

                switch(waterMeter.MeterType)
                {
                    case MeterType.Octave:
                        return "../Images/main_logo.png";
                    case MeterType.Sonata:
                    case MeterType.Allegro:
                        return "../Images/sonata_logo.png";
                    default:
                        return "../Images/main_logo.png";
                }
            }
        }
        #endregion

        #region RecordingFinishedMessage
        /// <summary>
        /// Cleared when a recording starts or fails to start. When a recording finishes it is set
        /// to the Recorded text followed by the local time.
        /// </summary>
        private string m_recordingFinishedMessage;

        public string RecordingFinishedMessage
        {
            get { return m_recordingFinishedMessage; }
            set
            {
                m_recordingFinishedMessage = value;
                RaisePropertyChanged(() => RecordingFinishedMessage);
            }
        }
        #endregion

        #region RecordingButtonImage
        /// <summary>
        /// Reflects RecordingManager.Recording at read time. Because that state lives in another
        /// object, the view updates only when HandleStartRecording or RecordingFinished raise this
        /// property.
        /// </summary>
        public string RecordingButtonImage
        {
            get
            {
                RecordingManager recorderManager = IOCContainer.Get<RecordingManager>();
                if (!recorderManager.Recording)
                    return "/Images/record_button_icon.png";

                return "/Images/stop_record_button_icon.png";
            }
        }
        #endregion

        #region RecordingPath
        /// <summary>
        /// Null while not recording, so a binding can treat the missing path as nothing to show.
        /// </summary>
        public string RecordingPath
        {
            get
            {
                RecordingManager recorderManager = IOCContainer.Get<RecordingManager>();

                if (recorderManager.Recording)
                    return Settings.Default.RecordingOutputFolderPath;

                return null;
            }
        }
        #endregion

        #region RecordingAction
        /// <summary>
        /// Button label that toggles between stop and record, following the same Recording flag and
        /// the same manual notifications.
        /// </summary>
        public string RecordingAction
        {
            get
            {
                RecordingManager recorderManager = IOCContainer.Get<RecordingManager>();

                if (recorderManager.Recording)
                    return Resources.StopRecording;

                return Resources.Record;
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// All commands are created in InitializeCommands and run with no can-execute check. They
        /// must exist before the constructor executes one of them.
        /// </summary>
        public RelayCommand ShowDisplaySettingsCommand{ get; private set; }
        public RelayCommand ShowMeasureThresholdCommand { get; private set; }
        public RelayCommand ShowAlarmThresholdsCommand { get; private set; }
        public RelayCommand ShowOutputSettingsCommand { get; private set; }
        public RelayCommand ShowReportsCommand { get; private set; }
        public RelayCommand ShowAboutCommand { get; private set; }
        public RelayCommand ShowClockSettingsCommand { get; private set; }
        public RelayCommand ShowConfigurationFileCommand { get; private set; }
        public RelayCommand ShowLogsCommand { get; private set; }
        public RelayCommand ShowHydraulicCalibrationCommand { get; private set; }
        public RelayCommand ShowLCDTestCommand { get; private set; }
        public RelayCommand ShowResetCommand { get; private set; }
        public RelayCommand ShowZeroFlowCalibrationCommand { get; private set; }
        public RelayCommand OpenAdvancedPopUpCommand { get; private set; }
        public RelayCommand ShowMeterInfoViewCommand { get; private set; }
        public RelayCommand ShowTotalizerDataViewCommand { get; private set; }
        public RelayCommand ShowMeasurementParametersViewCommand { get; private set; }
        public RelayCommand ShowSecuritySettingsViewCommand { get; private set; }
        public RelayCommand ConnectDisconnectCommand { get; private set; }
        public RelayCommand ShowAsicRegistersViewCommand { get; private set; }
        public RelayCommand ShowFlowSimulatorViewCommand { get; private set; }
        public RelayCommand ShowSpecialFunctionsCommand { get; private set; }
        public RelayCommand ShowApplicationSettingsCommand { get; private set; }
        public RelayCommand ShowPressureConfigViewCommand { get; private set; }
        public RelayCommand RecordingCommand { get; private set; }
        #endregion

        #region Visibilities
        #region MeasureThresholdButton
        /// <summary>
        /// These visibility flags start as false and are set in UpdateUserLevel. That runs only
        /// when meter data arrives, so the buttons stay hidden until the first data-update message.
        /// </summary>
        private bool m_measureThresholdButtonVisible;

        public bool MeasureThresholdButtonVisible
        {
            get { return m_measureThresholdButtonVisible; }
            set
            {
                m_measureThresholdButtonVisible = value;
                RaisePropertyChanged(() => MeasureThresholdButtonVisible);
            }
        }
        #endregion

        #region HydraulicCalibrationButton
        private bool m_hydraulicCalibrationButtonVisible;

        public bool HydraulicCalibrationButtonVisible
        {
            get { return m_hydraulicCalibrationButtonVisible; }
            set
            {
                m_hydraulicCalibrationButtonVisible = value;
                RaisePropertyChanged(() => HydraulicCalibrationButtonVisible);
            }
        }
        #endregion

        #region ZeroFlowCalibrationButton
        private bool m_zeroFlowCalibrationButtonVisible;

        public bool ZeroFlowCalibrationButtonVisible
        {
            get { return m_zeroFlowCalibrationButtonVisible; }
            set
            {
                m_zeroFlowCalibrationButtonVisible = value;
                RaisePropertyChanged(() => ZeroFlowCalibrationButtonVisible);
            }
        }
        #endregion

        #region ConfigurationButton
        private bool m_configurationButtonVisible;

        public bool ConfigurationButtonVisible
        {
            get { return m_configurationButtonVisible; }
            set
            {
                m_configurationButtonVisible = value;
                RaisePropertyChanged(() => ConfigurationButtonVisible);
            }
        }
        #endregion

        #region MeasurementParametersButton
        private bool m_measurementParametersButtonVisible;

        public bool MeasurementParametersButtonVisible
        {
            get { return m_measurementParametersButtonVisible; }
            set
            {
                m_measurementParametersButtonVisible = value;
                RaisePropertyChanged(() => MeasurementParametersButtonVisible);
            }
        }
        #endregion

        #region AsicRegistersButton
        private bool m_asicRegistersButtonVisible;

        public bool AsicRegistersButtonVisible
        {
            get { return m_asicRegistersButtonVisible; }
            set
            {
                m_asicRegistersButtonVisible = value;
                RaisePropertyChanged(() => AsicRegistersButtonVisible);
            }
        }
        #endregion

        #region FlowSimulatorButton
        private bool m_flowSimulatorButtonVisible;

        public bool FlowSimulatorButtonVisible
        {
            get { return m_flowSimulatorButtonVisible; }
            set
            {
                m_flowSimulatorButtonVisible = value;
                RaisePropertyChanged(() => FlowSimulatorButtonVisible);
            }
        }
        #endregion

        #region SecuritySettingsButton
        private bool m_securitySettingsButtonVisible;

        public bool SecuritySettingsButtonVisible
        {
            get { return m_securitySettingsButtonVisible; }
            set
            {
                m_securitySettingsButtonVisible = value;
                RaisePropertyChanged(() => SecuritySettingsButtonVisible);
            }
        }
        #endregion

        #region SpecialFunctions
        private bool m_specialFunctionsButtonVisible;
        public bool SpecialFunctionsButtonVisible
        {
            get { return m_specialFunctionsButtonVisible; }
            set
            {
                m_specialFunctionsButtonVisible = value;
                RaisePropertyChanged(() => SpecialFunctionsButtonVisible);
            }
        }
        #endregion

        #region MemoryButton
        private bool m_memoryButtonVisible;
        public bool MemoryButtonVisible
        {
            get { return m_memoryButtonVisible; }
            set
            {
                m_memoryButtonVisible = value;
                RaisePropertyChanged(() => MemoryButtonVisible);
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Last screen type passed to UpdateSonataLCDDisplayControl. It starts at the enum's
        /// default value.
        /// </summary>
        private LCDType m_lastLCDType;
        /// <summary>
        /// The single graph window, or null when none is open. EnableEvents also reads it to keep
        /// meter events on while the window is open.
        /// </summary>
        private GraphWindow m_graphWindow;

        #endregion // Fields

        #region Constructor
        /// <summary>
        /// The order matters. SetConnectedMode runs first, while no page exists, so the header
        /// getters return empty. Messages are registered next, and commands are created before
        /// ShowOutputSettingsCommand or ShowDisplaySettingsCommand is executed to load the first
        /// page: distributors start on display settings, and every other level starts on output
        /// settings.
        /// </summary>
        public MainViewUserControlViewModel()
        {
            InitializeViewModel();
            RegisterForMessages();
            InitializeCommands();
            IWaterMeter waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
            //Load Initial Content View
            if (waterMeter.SecurityManager.UserLevel != UserLevel.Distributor)
            {
                ShowOutputSettingsCommand.Execute(null);
            }
            else
            {
                ShowDisplaySettingsCommand.Execute(null);
            }

            // Octave meters get the Octave LCD view model here and nowhere else. Every other type
            // goes through the USA-aware Sonata selection.
            if (waterMeter.MeterType == MeterType.Octave)
                CurrentLCDDisplayViewModel = IOCContainer.Get<OctaveLCDDisplayControlViewModel>();
            else
                UpdateSonataLCDDisplayControl(waterMeter.ScreenType.Type);
        }

        #endregion // Constructor

        #region InitializeViewModel

        /// <summary>
        /// Initialize all the elements in the view startup definitions
        /// </summary>
        private void InitializeViewModel()
        {
            SetConnectedMode();
        }

        /// <summary>
        /// Distributors see only Special Functions and the Flow Simulator. Every other level sees
        /// all the other buttons, with ASIC registers depending on the meter, and the Flow
        /// Simulator is hidden.
        /// </summary>
        private void UpdateUserLevel()
        {
            IWaterMeter waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
            if (waterMeter.SecurityManager.UserLevel == UserLevel.Distributor)
            {
                AsicRegistersButtonVisible =
                    ConfigurationButtonVisible =
                        HydraulicCalibrationButtonVisible =
                            MeasureThresholdButtonVisible =
                                MeasurementParametersButtonVisible =
                                    SecuritySettingsButtonVisible =
                                        ZeroFlowCalibrationButtonVisible =
                                            MemoryButtonVisible = false;

                SpecialFunctionsButtonVisible = FlowSimulatorButtonVisible = true;
            }
            else
            {
                // The ASIC register page is offered for every Octave meter, and for a Sonata meter
                // only when it carries a DFLOW ASIC. Allegro never gets it.
                AsicRegistersButtonVisible = waterMeter.MeterType == MeterType.Octave || waterMeter.MeterType == MeterType.Sonata && waterMeter.AsicType == AsicType.DFLOW;

                ConfigurationButtonVisible =
                    HydraulicCalibrationButtonVisible =
                        MeasureThresholdButtonVisible =
                            MeasurementParametersButtonVisible =
                                SecuritySettingsButtonVisible =
                                    ZeroFlowCalibrationButtonVisible =
                                        SpecialFunctionsButtonVisible =
                                            MemoryButtonVisible = true;

                FlowSimulatorButtonVisible = false;
            }
        }

        /// <summary>
        /// The mode setters raise only their own names, so the header title and image, which read
        /// ShowMainContent and ShowDisconnectedMessage, are raised explicitly in each mode method.
        /// </summary>
        private void SetConnectedMode()
        {
            MeterConnectedButton = true;
            MeterConnected = true;
            ShowMainContent = true;
            ShowDisconnectedMessage = false;
            MeterConnectionButtonContent = Resources.Disconnect;
            RaisePropertyChanged(() => CurrentContentHeaderTitle);
            RaisePropertyChanged(() => CurrentContentHeaderImage);
        }

        /// <summary>
        /// Also clears the four meter information strings, so no stale values from a previous meter
        /// remain on screen.
        /// </summary>
        private void SetDisconnectedMode()
        {
            MeterID = string.Empty;
            FWVersion = string.Empty;
            MeterDate = string.Empty;
            MeterTime = string.Empty;
            MeterConnectedButton = false;
            MeterConnected = false;
            ShowMainContent = false;
            ShowDisconnectedMessage = true;
            MeterConnectionButtonContent = Resources.Connect;
            RaisePropertyChanged(() => CurrentContentHeaderTitle);
            RaisePropertyChanged(() => CurrentContentHeaderImage);
        }

        /// <summary>
        /// Hides both the main content and the disconnected message and disables the connected
        /// button while a connection attempt is running.
        /// </summary>
        private void SetConnectingMode()
        {
            MeterConnectedButton = false;
            MeterConnected = false;
            ShowMainContent = false;
            ShowDisconnectedMessage = false;
            MeterConnectionButtonContent = Resources.Connecting;
            RaisePropertyChanged(() => CurrentContentHeaderTitle);
            RaisePropertyChanged(() => CurrentContentHeaderImage);
        }

        private void ClosePopups()
        {
            IsPopupOpen = false;
        }
        #endregion // InitializeViewModel
        #region RegisterForMessages

        /// <summary>
        /// Messenger.Default uses this instance as the recipient and calls the handlers on the
        /// sender's thread. That is why the handlers that touch the UI go through DispatcherHelper.
        /// </summary>
        private void RegisterForMessages()
        {
            Messenger.Default.Register<WaterMeterDataUpdatedMessage>(this, WaterMeterDataUpdatedMessage);
            Messenger.Default.Register<WaterMeterLostConnectionMessage>(this, WaterMeterLostConnectionMessage);
            Messenger.Default.Register<CheckEnablePasswordMessage>(this, CheckEnablePasswordMessage);
            Messenger.Default.Register<WaterMeterEventReceivedMessage>(this, WaterMeterEventReceivedMessage);
            Messenger.Default.Register<ShowGraphWindowMessage>(this, ShowGraphWindowMessage);
            Messenger.Default.Register<ClosedGraphWindowMessage>(this, ClosedGraphWindowMessage);
            Messenger.Default.Register<EnableEventsMessage>(this, EnableEventsMessage);
            Messenger.Default.Register<WaterMeterDisconnectingMessage>(this, WaterMeterDisconnecting);
        }

        /// <summary>
        /// The same disconnect sequence as the Disconnect button: if the disconnect succeeds, the
        /// view shows disconnected mode, and if it fails, connected mode is restored.
        /// </summary>
        private void WaterMeterLostConnectionMessage(WaterMeterLostConnectionMessage pObj)
        {
            MeterServiceManager manager = IOCContainer.Get<MeterServiceManager>();
            manager.Disconnect(pStatus =>
                               {
                                   if (pStatus == ResponseStatus.Success)
                                       SetDisconnectedMode();
                                   else
                                       SetConnectedMode();
                               }, true);
        }

        /// <summary>
        /// Marshalled to the UI thread because the setters raise bound notifications. The LCD
        /// preview is re-checked only for Sonata meters, and UpdateUserLevel runs last, after the
        /// meter fields are refreshed.
        /// </summary>
        private void WaterMeterDataUpdatedMessage(WaterMeterDataUpdatedMessage pMessage)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
                                                  {
                                                      MeterServiceManager manager = IOCContainer.Get<MeterServiceManager>();
                                                      IWaterMeter waterMeter = manager.GetCurrentWaterMeter();

                                                      MeterID = waterMeter.DeviceID.FirstMeterID;
                                                      FWVersion = waterMeter.DeviceID.PcbID;
                                                      MeterDate = waterMeter.RTCDateTime.SystemDateTime.ToString("d");
                                                      MeterTime = waterMeter.RTCDateTime.SystemDateTime.ToString("t");
                                                      if (waterMeter.MeterType == MeterType.Sonata)
                                                          UpdateSonataLCDDisplayControl(waterMeter.ScreenType.Type);

                                                      UpdateUserLevel();
                                                  });
        }

        /// <summary>
        /// Compares the entered password with a fixed literal. On a match it reports true, closes
        /// the password view and opens the flow simulator. Otherwise it reports false and sends
        /// nothing, so the password view stays open.
        /// </summary>
        private void CheckEnablePasswordMessage(CheckEnablePasswordMessage pMessage)
        {
            if (pMessage.Password == "<flow-simulator-password>")
            {
                pMessage.Result(true);
                Messenger.Default.Send(new CloseEnablePasswordViewMessage(true));
                Messenger.Default.Send(new ShowFlowSimulationViewMessage());
            }
            else
                pMessage.Result(false);
        }

        /// <summary>
        /// Only the EndLimitRec event is handled here. It ends a recording that stopped on its own
        /// limit, while a manual stop goes through Recording.
        /// </summary>
        public void WaterMeterEventReceivedMessage(WaterMeterEventReceivedMessage pMessage)
        {
            if (pMessage.Event.EventObjectType == EventObjectType.EndLimitRec)
                RecordingFinished();
        }

        /// <summary>
        /// The first request turns events on and creates the window, owned by the main window so it
        /// stays in front of it. Later requests reuse the open window and only restore it from a
        /// minimised or maximised state.
        /// </summary>
        public void ShowGraphWindowMessage(ShowGraphWindowMessage pMessage)
        {
            if(m_graphWindow == null)
            {
                Messenger.Default.Send(new EnableEventsMessage(true));
                m_graphWindow = new GraphWindow {Owner = System.Windows.Application.Current.MainWindow};
                m_graphWindow.Show();
            }
            m_graphWindow.WindowState = WindowState.Normal;
        }

        /// <summary>
        /// The reference is cleared before EnableEvents(false), because that method keeps events on
        /// while m_graphWindow is not null.
        /// </summary>
        public void ClosedGraphWindowMessage(ClosedGraphWindowMessage pMessage)
        {
            m_graphWindow = null;
            EnableEvents(false);
        }

        /// <summary>
        /// Closes the graph window on the UI thread before the meter disconnects and drops the
        /// reference so that a later request opens a new window.
        /// </summary>
        private void WaterMeterDisconnecting(WaterMeterDisconnectingMessage pMessage)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
                                                  {
                                                      if (m_graphWindow != null)
                                                      {
                                                          m_graphWindow.Close();
                                                          m_graphWindow = null;
                                                      }
                                                  });
        }

        /// <summary>
        /// This class also receives the EnableEventsMessage instances it sends itself. For example,
        /// ShowGraphWindowMessage sends Enable true, which comes back here and turns events on.
        /// </summary>
        public void EnableEventsMessage(EnableEventsMessage pMessage)
        {
            EnableEvents(pMessage.Enable);
        }

        /// <summary>
        /// Turning events on is unconditional. Turning them off is refused while a recording, a
        /// zero-flow calibration, an ACAM calibration or the graph window still needs them: if a
        /// recording ends while the graph is open, events stay on. Both calls pass no completion
        /// callback.
        /// </summary>
        private void EnableEvents(bool enable)
        {
            if(enable)
            {
                IOCContainer.Get<MeterServiceManager>().SetEventsMode(new EventsMode { Mode = EventsModeType.On }, null);
            }
            else
            {
                if (IOCContainer.Get<RecordingManager>().Recording ||
                    IOCContainer.Get<ZeroFlowCalibrationManager>().InCalibration ||
                    IOCContainer.Get<AcamCalibrationManager>().InCalibration ||
                    m_graphWindow != null)
                {
                    return;
                }
                IOCContainer.Get<MeterServiceManager>().SetEventsMode(new EventsMode{ Mode = EventsModeType.Off }, null);
            }
            
        }

        #endregion // RegisterForMessages
        #region InitializeCommands
        private void InitializeCommands()
        {
            ShowDisplaySettingsCommand = new RelayCommand(ShowDisplaySettings);
            ShowMeasureThresholdCommand = new RelayCommand(ShowMeasureThreshold);
            ShowAlarmThresholdsCommand = new RelayCommand(ShowAlarmThresholds);
            ShowOutputSettingsCommand = new RelayCommand(ShowOutputSettings);
            ShowReportsCommand = new RelayCommand(ShowReports);
            ShowAboutCommand = new RelayCommand(ShowAbout);
            ShowClockSettingsCommand = new RelayCommand(ShowClockSettings);
            ShowConfigurationFileCommand = new RelayCommand(ShowConfigurationFile);
            ShowHydraulicCalibrationCommand = new RelayCommand(ShowHydraulicCalibration);
            ShowLCDTestCommand = new RelayCommand(ShowLCDTest);
            ShowResetCommand = new RelayCommand(ShowReset);
            ShowZeroFlowCalibrationCommand = new RelayCommand(ShowZeroFlowCalibration);
            OpenAdvancedPopUpCommand = new RelayCommand(OpenAdvancedPopUp);
            ShowMeterInfoViewCommand = new RelayCommand(ShowMeterInfoView);
            ShowTotalizerDataViewCommand = new RelayCommand(ShowTotalizerDataView);
            ShowMeasurementParametersViewCommand = new RelayCommand(ShowMeasurementParametersView);
            ShowSecuritySettingsViewCommand = new RelayCommand(ShowSecuritySettingsView);
            ConnectDisconnectCommand = new RelayCommand(ConnectDisconnect);
            ShowAsicRegistersViewCommand = new RelayCommand(ShowAsicRegistersView);
            ShowFlowSimulatorViewCommand = new RelayCommand(FlowSimulatorView);
            ShowLogsCommand = new RelayCommand(ShowLogs);
            ShowSpecialFunctionsCommand = new RelayCommand(ShowSpecialFunctions);
            ShowApplicationSettingsCommand = new RelayCommand(ShowApplocationSettings);
            ShowPressureConfigViewCommand = new RelayCommand(ShowPressureConfiguration);
            RecordingCommand = new RelayCommand(Recording);
        }

        /// <summary>
        /// The ASIC register view is opened by a message rather than as a content page, so
        /// CurrentContentViewModel and the button states stay unchanged.
        /// </summary>
        private void ShowAsicRegistersView()
        {
            Messenger.Default.Send(new ShowAsicRegistersViewMessage());
            ClosePopups();
        }

        /// <summary>
        /// Opens only the password prompt. The flow simulator itself is opened by
        /// CheckEnablePasswordMessage once the password matches.
        /// </summary>
        private void FlowSimulatorView()
        {
            Messenger.Default.Send(new ShowEnablePasswordViewMessage());
            ClosePopups();
        }

        /// <summary>
        /// MeterConnected picks the direction. When disconnecting, a failed disconnect returns the
        /// view to connected mode. When connecting, connecting mode is set first so the content
        /// hides during the attempt.
        /// </summary>
        private void ConnectDisconnect()
        {
            MeterServiceManager manager = IOCContainer.Get<MeterServiceManager>();
            if (MeterConnected)
            {
                manager.Disconnect(pStatus =>
                {
                    if (pStatus == ResponseStatus.Success)
                        SetDisconnectedMode();
                    else
                        SetConnectedMode();
                }, true);
            }
            else
            {
                SetConnectingMode();
                // Reconnects with the User of the current meter object. On failure the view falls
                // back to disconnected mode and shows an error built from the failed step and its
                // status.
                manager.ConnectAndAcquireMeterData(manager.GetCurrentWaterMeter().User,
                    (pType, pStatus, pMeter) =>
                    {
                        if (pStatus == ResponseStatus.Success)
                        {
                            SetConnectedMode();
                        }
                        else
                        {
                            SetDisconnectedMode();
                            SystemNotification.ShowError(pType, pStatus);
                        }
                    }, true);
            }
        }

        /// <summary>
        /// Each page command builds a new page and assigns it. The assignment may be refused by the
        /// dirty-page question, and the popup is closed in either case.
        /// </summary>
        private void ShowSecuritySettingsView()
        {
            CurrentContentViewModel = ContentViewBuilder.Build(ContentViewType.SecuritySettings);
            ClosePopups();
        }


        private void ShowMeasurementParametersView()
        {
            CurrentContentViewModel = ContentViewBuilder.Build(ContentViewType.MeasurementParameters);
            ClosePopups();
        }

        private void ShowTotalizerDataView()
        {
            CurrentContentViewModel = ContentViewBuilder.Build(ContentViewType.TotalizerData);
            ClosePopups();
        }


        private void ShowMeterInfoView()
        {
            CurrentContentViewModel = ContentViewBuilder.Build(ContentViewType.MeterInfo);
            ClosePopups();
        }


        /// <summary>
        /// Only opens the menu. The chosen entry's own command closes it again.
        /// </summary>
        private void OpenAdvancedPopUp()
        {
            IsPopupOpen = true;
        }

        private void ShowMeasureThreshold()
        {
            CurrentContentViewModel = ContentViewBuilder.Build(ContentViewType.MeasureThreshold);
            ClosePopups();
        }

        /// <summary>
        /// The Reports page type is none of the types tested by the checked-state properties, so
        /// this page checks the Advanced button.
        /// </summary>
        private void ShowReports()
        {
            CurrentContentViewModel = ContentViewBuilder.Build(ContentViewType.Reports);
            ClosePopups();
        }

        private void ShowDisplaySettings()
        {
            CurrentContentViewModel = ContentViewBuilder.Build(ContentViewType.DisplaySettings);
            ClosePopups();
        }

        private void ShowAlarmThresholds()
        {
            CurrentContentViewModel = ContentViewBuilder.Build(ContentViewType.AlarmThresholds);
            ClosePopups();
        }

        /// <summary>
        /// Octave meters get the general output page. For other meters the device major version
        /// decides: 6 selects the Allegro page, and any other value, such as 5, selects the Sonata
        /// page.
        /// </summary>
        private void ShowOutputSettings()
        {
            IWaterMeter waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();

            ContentViewType type;

            if (waterMeter.MeterType == MeterType.Octave)
                type = ContentViewType.OutputSettings;
            else
                type = waterMeter.FWSoftwareVersion.Device.Major == 6 ? ContentViewType.AllegroOutputSettings : ContentViewType.SonataOutputSettings;

            CurrentContentViewModel = ContentViewBuilder.Build(type);

            ClosePopups();
        }


        private void ShowAbout()
        {
            CurrentContentViewModel = ContentViewBuilder.Build(ContentViewType.About);
            ClosePopups();
        }

        private void ShowClockSettings()
        {
            CurrentContentViewModel = ContentViewBuilder.Build(ContentViewType.ClockSettings);
            ClosePopups();
        }

        private void ShowConfigurationFile()
        {
            CurrentContentViewModel = ContentViewBuilder.Build(ContentViewType.ConfigurationFile);
            ClosePopups();
        }

        private void ShowLogs()
        {
            CurrentContentViewModel = ContentViewBuilder.Build(ContentViewType.Logs);
            ClosePopups();
        }

        private void ShowSpecialFunctions()
        {
            CurrentContentViewModel = ContentViewBuilder.Build(ContentViewType.SpecialFunctions);
            ClosePopups();
        }

        private void ShowHydraulicCalibration()
        {
            IWaterMeter waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
            // The 4.3 calibration page is chosen for firmware 4.3 or newer. The minor version is
            // compared only when the major version is 4, so 4.3, 5.0 and 5.3 all qualify.
            // Non-Octave meters always get the older page.
            if (waterMeter.MeterType == MeterType.Octave && (waterMeter.FWSoftwareVersion.Device.Major > 4 ||
                (waterMeter.FWSoftwareVersion.Device.Major == 4 && waterMeter.FWSoftwareVersion.Device.Minor >= 3)))
            {
                CurrentContentViewModel = ContentViewBuilder.Build(ContentViewType.HydraulicCalibration43);
            }
            else
            {
                CurrentContentViewModel = ContentViewBuilder.Build(ContentViewType.HydraulicCalibration);
            }
            ClosePopups();
        }


        private void ShowLCDTest()
        {
            CurrentContentViewModel = ContentViewBuilder.Build(ContentViewType.LCDTest);
            ClosePopups();
        }

        private void ShowReset()
        {
            CurrentContentViewModel = ContentViewBuilder.Build(ContentViewType.Reset);
            ClosePopups();
        }

        private void ShowZeroFlowCalibration()
        {
            CurrentContentViewModel = ContentViewBuilder.Build(ContentViewType.ZeroFlowCalibration);
            ClosePopups();
        }

        /// <summary>
        /// ExternalMode is set only after the assignment succeeds. If the dirty-page question is
        /// declined, the current page is usually not a settings page, so the cast yields null and
        /// the flag is skipped.
        /// </summary>
        private void ShowApplocationSettings()
        {
            CurrentContentViewModel = ContentViewBuilder.Build(ContentViewType.ApplicationSettings);
            SettingsUserControlViewModel contentViewModel = CurrentContentViewModel as SettingsUserControlViewModel;
            if (contentViewModel != null)
                contentViewModel.ExternalMode = false;
            ClosePopups();
        }

        private void ShowPressureConfiguration()
        {
            CurrentContentViewModel = ContentViewBuilder.Build(ContentViewType.PressureConfiguration);
            ClosePopups();
        }

        /// <summary>
        /// Toggles recording. A stop is followed by RecordingFinished so the events mode and the
        /// button texts are updated at once, without waiting for an end event from the meter.
        /// </summary>
        private void Recording()
        {
            RecordingManager recorderManager = IOCContainer.Get<RecordingManager>();
            if (recorderManager.Recording)
            {
                recorderManager.StopRecording();
                RecordingFinished();
            }
            else
            {
                StartRecording();
            }
        }

        /// <summary>
        /// The recording configuration is taken from the saved user settings plus the current user
        /// level, and the recording uses EventType.Short. The finished message is cleared right
        /// after the start call, before HandleStartRecording reports the result.
        /// </summary>
        private void StartRecording()
        {
            RecordingConfiguration configuration = new RecordingConfiguration(
                Settings.Default.RecordingFolderMaxSize,
                Settings.Default.RecordingFileMaxSize,
                Settings.Default.RecordingOutputFolderPath,
                Settings.Default.RecordingFileBaseName,
                Settings.Default.RecordingStopsAfter,
                Settings.Default.RecordingMode,
                Settings.Default.RecordingType,
                Settings.Default.RecordingOutputStreamEvery,
                IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().SecurityManager.UserLevel
            );

            RecordingManager recorderManager = IOCContainer.Get<RecordingManager>();
            recorderManager.StartRecording(configuration, EventType.Short, HandleStartRecording);
            RecordingFinishedMessage = string.Empty;
        }

        /// <summary>
        /// May be called off the UI thread, so it marshals first. It re-raises the three recording
        /// properties, which read the manager's state, and on failure clears the message again and
        /// shows an error.
        /// </summary>
        private void HandleStartRecording(bool success)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
                                                  {
                                                      RaisePropertyChanged(() => RecordingButtonImage);
                                                      RaisePropertyChanged(() => RecordingPath);
                                                      RaisePropertyChanged(() => RecordingAction);
                                                      if (!success)
                                                      {
                                                          RecordingFinishedMessage = string.Empty;
                                                          SystemNotification.ShowError(
                                                              Resources.FailedStarRecording);
                                                      }
                                                  });
        }

        /// <summary>
        /// Sends the event-off request through the messenger, so EnableEvents(false) decides
        /// whether events can really be turned off. The timestamp uses the "G" pattern, which gives
        /// the short date and long time of the current culture.
        /// </summary>
        private void RecordingFinished()
        {
            Messenger.Default.Send(new EnableEventsMessage(false));
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
                   {
                       RecordingFinishedMessage = string.Format("{0} : {1}", Resources.Recorded, DateTime.Now.ToString("G"));
                       RaisePropertyChanged(() => RecordingButtonImage);
                       RaisePropertyChanged(() => RecordingPath);
                       RaisePropertyChanged(() => RecordingAction);
                   });
        }
        #endregion

        #region Validation

        /// <summary>
        /// Delegates validation to MainViewUserControlViewModelValidator through the shared
        /// ValidationHelper.
        /// </summary>
        public override FluentValidation.Results.ValidationResult SelfValidate()
        {
            return ValidationHelper.Validate<MainViewUserControlViewModelValidator, MainViewUserControlViewModel>(this);
        }

        #endregion
    }
}

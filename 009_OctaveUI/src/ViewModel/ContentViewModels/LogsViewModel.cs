/*
 * Backs the meter log settings screen. It copies the current water meter's LogParamConfig into
 * bindable properties, writes them back on save, and runs log clearing and log file download
 * through LogsDownloadManager. LoadViewModelData copies log modes, durations and alarm flag bits
 * into the properties on the UI thread and then clears the dirty state, because every settings
 * setter marks the view dirty. SaveChanges reverses that mapping, compares the result with a
 * snapshot, and pushes settings to the meter only when something changed. The Is…Visible and
 * …Enabled properties gate alarms by meter type, firmware version and security level. Download
 * choices, time mode and the target folder are view-only state, and the folder is remembered in
 * application settings.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FluentValidation.Results;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Threading;
using log4net;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.Communication.Service.Operations.MeterLogs;
using Octave.Infra.Extensions;
using WaterMeter.Validation.Limits;
using Octave.UI.Converters;
using Octave.UI.IOC;
using Octave.UI.Messages.WaterMeterMessages;
using Octave.UI.OctaveService;
using Octave.UI.OctaveService.MeterDataFields;
using Octave.UI.ProgressIndicator;
using Octave.UI.Properties;
using Octave.UI.SystemNotifications;
using Octave.UI.Validation.ViewModelValidation;
using Octave.UI.ViewModel.ContentViewModels.Builder;
using Octave.WaterMeter.MeterLogic;
using Octave.WaterMeter.MeterLogic.DataObjects;
using Octave.WaterMeter.MeterLogs;
using Octave.WaterMeter.MeterLogs.Deledgates;

namespace Octave.UI.ViewModel.ContentViewModels
{
    /// <summary>
    /// Content view for the Logs page. ViewType, HeaderTitle and HeaderImage tell the hosting shell
    /// how to present it.
    /// </summary>
    public sealed class LogsViewModel : ContentViewModelBase
    {
        #region Members
        /// <summary>
        /// Logger named after this class through reflection. It is used only by the error paths of
        /// Browse and DownloadLogs.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Folder that downloaded logs go to. It is seeded from Settings.Default.MeterLogsPath and
        /// written back there by DownloadLogs once the folder exists.
        /// </summary>
        private string m_filePath;
        private ObservableCollection<LogMode> m_logModes;
        private LogMode m_selectedFirstLogMode;
        /// <summary>
        /// Duration for the first log. Its allowed range is held separately in
        /// m_firstLogDurationLimit.
        /// </summary>
        private ushort m_firstLogDuration;
        private Limit<ushort> m_firstLogDurationLimit;
        private LogMode m_selectedSecondLogMode;
        private ushort m_secondLogDuration;
        private Limit<ushort> m_secondLogDurationLimit;
        /// <summary>
        /// Each alarm boolean from here on mirrors one bit of LogFlowAlarm.Enable or
        /// LogSysAlarm.Enable. LoadViewModelData reads these bits with HasFlag and SaveChanges
        /// writes them with SetFlag.
        /// </summary>
        private bool m_measurementFailSelected;
        private bool m_lowBatterySelected;
        private bool m_watchdogSelected;
        private bool m_criticalChangeSelected;
        private bool m_tamperDetectionSelected;
        private bool m_serviceRequiredSelected;
        private bool m_unitsChangedSelected;
        private bool m_leakageSelected;
        private bool m_waterBurstSelected;
        private bool m_reverseFlowSelected;
        private bool m_dryPipeSelected;
        private bool m_flowAlarmCutoffSelected;
        /// <summary>
        /// These four flags choose which log sections DownloadLogs requests. They are never sent to
        /// the meter as configuration.
        /// </summary>
        private bool m_firstLogDownload;
        private bool m_secondLogDownload;
        private bool m_flowEventsDownload;
        private bool m_systemEventsDownload;
        /// <summary>
        /// Single backing field for both LocalTime and RtcTime, so the two properties always read
        /// as opposites.
        /// </summary>
        private bool m_localTime;
        /// <summary>
        /// Mapped to LogSysAlarmMask.CC_Counter, and loaded and saved only for Allegro meters.
        /// </summary>
        private bool m_CCcounterSelected;
        private bool m_FreezeAlarmSelected;
        /// <summary>
        /// The three pressure-sensor flags are loaded and saved only for Octave meters whose
        /// firmware is at OctaveVersion_4_3 or later.
        /// </summary>
        private bool m_PSCommunicationErrorSelected;
        private bool m_PSLowPressureSelected;
        private bool m_PSHighPressureSelected;

        #endregion

        #region Properties
        public override ContentViewType ViewType => ContentViewType.Logs;

        public override string HeaderTitle => Resources.Logs;

        public override string HeaderImage => "../Images/BtnIcons58X50/report_icon.png";

        public RelayCommand BrowseCommand { get; private set; }

        public RelayCommand ClearLogsCommand { get; private set; }

        public RelayCommand DownloadLogsCommand { get; private set; }

        #region Pressure

        /// <summary>
        /// Shows the pressure alarms only on Octave meters at OctaveVersion_4_3 or later. This
        /// matches the condition SaveChanges uses before writing the pressure bits.
        /// </summary>
        public bool IsPressureAlarmVisible => CurrentMeter.MeterType == MeterType.Octave && DeviceVersion >= DeviceVersion.OctaveVersion_4_3;

        #endregion

        #region CC counter alarm

        /// <summary>
        /// True only for Allegro meters, which are the only ones whose CC counter bit is read or
        /// written.
        /// </summary>
        public bool IsCCcounterAlaramVisible => CurrentMeter.MeterType == MeterType.Allegro;
        public bool CCcounterSelected
        {
            get
            {
                return m_CCcounterSelected;
            }
            set
            {
                m_CCcounterSelected = value;
                // Dirty() runs before the change notification so the view is already dirty when
                // bindings react. Loading data also passes through here, which is why
                // LoadViewModelData ends with ClearDirty.
                Dirty();
                RaisePropertyChanged(() => CCcounterSelected);
            }
        }

        #endregion

        #region Flow_Alarm
        /// <summary>
        /// True for every meter type except Octave. It is a separate rule from ReverseFlowEnabled
        /// further down, which requires Sonata plus a security check.
        /// </summary>
        public bool IsReverseFlowEnabled => CurrentMeter.MeterType != MeterType.Octave;

        /// <summary>
        /// Requires both security permission for LogFlowAlarms and a meter that is not Allegro.
        /// Either condition alone returns false.
        /// </summary>
        public bool IsFlowEnabled
        {
            get
            {
                return SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.LogFlowAlarms)
                    && CurrentMeter.MeterType != MeterType.Allegro;
            }
        }
        #endregion

        #region Freeze_alarm

        public bool IsFreezeAlarmVisible => CurrentMeter.MeterType == MeterType.Sonata || CurrentMeter.MeterType == MeterType.Allegro;
        /// <summary>
        /// For example, an Allegro meter gives true regardless of version, a Sonata below
        /// SonataVersion_5_3 gives false, and a Sonata at 5.3 or later gives true.
        /// </summary>
        public bool IsFreezeAlarmEnabled => CurrentMeter.MeterType != MeterType.Sonata || (CurrentMeter.MeterType == MeterType.Sonata && DeviceVersion >= DeviceVersion.SonataVersion_5_3);

        public bool FreezeAlarmSelected
        {
            get { return m_FreezeAlarmSelected; }
            set
            {
                m_FreezeAlarmSelected = value;
                Dirty();
                RaisePropertyChanged(() => FreezeAlarmSelected);
            }
        }
        #endregion

        #region DryPipe_Alarm
        /// <summary>
        /// True for any Allegro meter, and for a Sonata only from SonataVersion_5_3.
        /// </summary>
        public bool IsDryPipeEnabled => CurrentMeter.MeterType == MeterType.Allegro || (CurrentMeter.MeterType == MeterType.Sonata && DeviceVersion >= DeviceVersion.SonataVersion_5_3);

        public bool IsFlowRateAlaramEnable => CurrentMeter.MeterType != MeterType.Allegro;

        /// <summary>
        /// Reads the version from CurrentMeter.FWSoftwareVersion.Device rather than the
        /// DeviceVersion property the other checks use. It is true only for Sonata firmware older
        /// than SonataVersion_5_1.
        /// </summary>
        public bool IsCriticalChangeEnabled => CurrentMeter.MeterType == MeterType.Sonata && CurrentMeter.FWSoftwareVersion.Device < DeviceVersion.SonataVersion_5_1;

        #endregion
        /// <summary>
        /// The path is not meter configuration, so the setter does not call Dirty. It raises
        /// DownloadEnabled as well because that property is derived from the path.
        /// </summary>
        public string FilePath
        {
            get { return m_filePath; }
            set
            {
                m_filePath = value;

                RaisePropertyChanged(() => FilePath);
                RaisePropertyChanged(() => DownloadEnabled);
            }
        }

        #region 1st_2nd log

        /// <summary>
        /// Choice list shared by both log mode selectors. InitializeViewModel fills it with every
        /// LogMode value.
        /// </summary>
        public ObservableCollection<LogMode> LogModes
        {
            get { return m_logModes; }
            set
            {
                m_logModes = value;

                RaisePropertyChanged(() => LogModes);
            }
        }

        public LogMode SelectedFirstLogMode
        {
            get { return m_selectedFirstLogMode; }
            set
            {
                m_selectedFirstLogMode = value;
                Dirty();
                RaisePropertyChanged(() => SelectedFirstLogMode);
            }
        }

        /// <summary>
        /// The setter stores any ushort. The 1 to 59 range in FirstLogDurationLimit is not enforced
        /// here.
        /// </summary>
        public ushort FirstLogDuration
        {
            get { return m_firstLogDuration; }
            set
            {
                m_firstLogDuration = value;
                Dirty();
                RaisePropertyChanged(() => FirstLogDuration);
            }
        }

        /// <summary>
        /// Limits are UI metadata, so changing them does not mark the view dirty.
        /// </summary>
        public Limit<ushort> FirstLogDurationLimit
        {
            get { return m_firstLogDurationLimit; }
            set
            {
                m_firstLogDurationLimit = value;
                RaisePropertyChanged(() => FirstLogDurationLimit);
            }
        }

        public LogMode SelectedSecondLogMode
        {
            get { return m_selectedSecondLogMode; }
            set
            {
                m_selectedSecondLogMode = value;
                Dirty();
                RaisePropertyChanged(() => SelectedSecondLogMode);
            }
        }

        /// <summary>
        /// Its limit is 1 to 65535, which covers every non-zero ushort.
        /// </summary>
        public ushort SecondLogDuration
        {
            get { return m_secondLogDuration; }
            set
            {
                m_secondLogDuration = value;
                Dirty();
                RaisePropertyChanged(() => SecondLogDuration);
            }
        }

        public Limit<ushort> SecondLogDurationLimit
        {
            get { return m_secondLogDurationLimit; }
            set
            {
                m_secondLogDurationLimit = value;
                RaisePropertyChanged(() => SecondLogDurationLimit);
            }
        }

        #endregion

        public bool MeasurementFailSelected
        {
            get { return m_measurementFailSelected; }
            set
            {
                m_measurementFailSelected = value;
                Dirty();
                RaisePropertyChanged(() => MeasurementFailSelected);
            }
        }

        public bool LowBatterySelected
        {
            get { return m_lowBatterySelected; }
            set
            {
                m_lowBatterySelected = value;
                Dirty();
                RaisePropertyChanged(() => LowBatterySelected);
            }
        }

        public bool WatchdogSelected
        {
            get { return m_watchdogSelected; }
            set
            {
                m_watchdogSelected = value;
                Dirty();
                RaisePropertyChanged(() => WatchdogSelected);
            }
        }

        public bool CriticalChangeSelected
        {
            get { return m_criticalChangeSelected; }
            set
            {
                m_criticalChangeSelected = value;
                Dirty();
                RaisePropertyChanged(() => CriticalChangeSelected);
            }
        }

        public bool TamperDetectionSelected
        {
            get { return m_tamperDetectionSelected; }
            set
            {
                m_tamperDetectionSelected = value;
                Dirty();
                RaisePropertyChanged(() => TamperDetectionSelected);
            }
        }

        #region PSCommunicationError
        public bool PSCommunicationErrorSelected
        {
            get { return m_PSCommunicationErrorSelected; }
            set
            {
                m_PSCommunicationErrorSelected = value;
                Dirty();
                RaisePropertyChanged(() => PSCommunicationErrorSelected);
            }
        }
        /// <summary>
        /// Reads the meter from the IOC container instead of CurrentMeter. It needs Octave firmware
        /// at OctaveVersion_4_3 or later and the LogSystemAlarms security level.
        /// </summary>
        public bool IsPSCommunicationErrorEnabled => IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().MeterType == MeterType.Octave && DeviceVersion >= DeviceVersion.OctaveVersion_4_3 && SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.LogSystemAlarms);
        #endregion

        #region Pressyre_Alarms
        public bool PSLowPressureSelected
        {
            get { return m_PSLowPressureSelected; }
            set
            {
                m_PSLowPressureSelected = value;
                Dirty();
                RaisePropertyChanged(() => PSLowPressureSelected);
            }
        }
        public bool PSHighPressureSelected
        {
            get { return m_PSHighPressureSelected; }
            set
            {
                m_PSHighPressureSelected = value;
                Dirty();
                RaisePropertyChanged(() => PSHighPressureSelected);
            }
        }

        #endregion

        public bool ServiceRequiredSelected
        {
            get { return m_serviceRequiredSelected; }
            set
            {
                m_serviceRequiredSelected = value;
                Dirty();
                RaisePropertyChanged(() => ServiceRequiredSelected);
            }
        }

        public bool UnitsChangedSelected
        {
            get { return m_unitsChangedSelected; }
            set
            {
                m_unitsChangedSelected = value;
                Dirty();
                RaisePropertyChanged(() => UnitsChangedSelected);
            }
        }

        public bool LeakageSelected
        {
            get { return m_leakageSelected; }
            set
            {
                m_leakageSelected = value;
                Dirty();
                RaisePropertyChanged(() => LeakageSelected);
            }
        }

        public bool WaterBurstSelected
        {
            get { return m_waterBurstSelected; }
            set
            {
                m_waterBurstSelected = value;
                Dirty();
                RaisePropertyChanged(() => WaterBurstSelected);
            }
        }

        public bool ReverseFlowSelected
        {
            get { return m_reverseFlowSelected; }
            set
            {
                m_reverseFlowSelected = value;
                Dirty();
                RaisePropertyChanged(() => ReverseFlowSelected);
            }
        }

        public bool DryPipeSelected
        {
            get { return m_dryPipeSelected; }
            set
            {
                m_dryPipeSelected = value;
                Dirty();
                RaisePropertyChanged(() => DryPipeSelected);
            }
        }

        public bool FlowAlarmCutoffSelected
        {
            get { return m_flowAlarmCutoffSelected; }
            set
            {
                m_flowAlarmCutoffSelected = value;
                Dirty();
                RaisePropertyChanged(() => FlowAlarmCutoffSelected);
            }
        }

        /// <summary>
        /// The constructor sets this to true only for Octave meters. The other three download flags
        /// start as true for every meter type.
        /// </summary>
        public bool FirstLogDownload
        {
            get { return m_firstLogDownload; }
            set
            {
                m_firstLogDownload = value;
                RaisePropertyChanged(() => FirstLogDownload);
            }
        }

        public bool SecondLogDownload
        {
            get { return m_secondLogDownload; }
            set
            {
                m_secondLogDownload = value;
                RaisePropertyChanged(() => SecondLogDownload);
            }
        }

        public bool FlowEventsDownload
        {
            get { return m_flowEventsDownload; }
            set
            {
                m_flowEventsDownload = value;
                RaisePropertyChanged(() => FlowEventsDownload);
            }
        }

        public bool SystemEventsDownload
        {
            get { return m_systemEventsDownload; }
            set
            {
                m_systemEventsDownload = value;
                RaisePropertyChanged(() => SystemEventsDownload);
            }
        }



        public bool LocalTime
        {
            get { return m_localTime; }
            set
            {
                m_localTime = value;
                RaisePropertyChanged(() => LocalTime);
            }
        }

        /// <summary>
        /// Inverse view of m_localTime. Setting it raises only the RtcTime notification, not the
        /// LocalTime one.
        /// </summary>
        public bool RtcTime
        {
            get { return !m_localTime; }
            set
            {
                m_localTime = !value;
                RaisePropertyChanged(() => RtcTime);
            }
        }

        /// <summary>
        /// Always false, whatever the meter type or security level.
        /// </summary>
        public bool TamperDetectionEnabled => false;

        /// <summary>
        /// Needs a Sonata meter and the LogSystemAlarms security level. Unlike
        /// IsCriticalChangeEnabled, it does not check the firmware version.
        /// </summary>
        public bool CriticalChangedEnabled => IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().MeterType == MeterType.Sonata && SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.LogSystemAlarms);


        public bool ReverseFlowEnabled => IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().MeterType == MeterType.Sonata && SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.LogSystemAlarms);

        /// <summary>
        /// Needs a Sonata or Allegro meter plus the LogSystemAlarms security level. The first
        /// meter-type test goes through the IOC container and the second through CurrentMeter.
        /// </summary>
        public bool PipeBurstEnabled => (IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().MeterType == MeterType.Sonata
            || CurrentMeter.MeterType == MeterType.Allegro) && SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.LogSystemAlarms);





        /// <summary>
        /// Needs an Octave meter and the FirstLogEnable security level.
        /// </summary>
        public bool FirstLogsEnabled => IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().MeterType == MeterType.Octave && SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.FirstLogEnable);

        /// <summary>
        /// True as soon as the path has at least one character. It does not check whether the
        /// folder exists, because DownloadLogs creates it when needed.
        /// </summary>
        public bool DownloadEnabled => FilePath.Length > 0;
        #endregion

        #region Constructor

        /// <summary>
        /// Commands are built first, then the mode list and path, then the meter values are loaded.
        /// The view-only download options and limits are set last, and their setters do not call
        /// Dirty.
        /// </summary>
        public LogsViewModel()
        {
            InitializeCommands();
            InitializeViewModel();
            LoadViewModelData();
            FilePath = Settings.Default.MeterLogsPath;
            FirstLogDownload = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().MeterType == MeterType.Octave;
            SecondLogDownload = true;
            FlowEventsDownload = true;
            SystemEventsDownload = true;
            // False selects meter (RTC) time, so DownloadLogs uses LogTime.Meter unless the user
            // switches.
            LocalTime = false;
            // The first log duration is limited to 1 to 59, and the second to 1 to 65535. The
            // empty string is passed as the limit's third argument.
            FirstLogDurationLimit = new Limit<ushort>(1, 59, string.Empty);
            SecondLogDurationLimit = new Limit<ushort>(1, 65535, string.Empty);
        }
		#endregion Constructor

		#region Methods
		private void InitializeCommands()
        {
            // In MvvmLight the second argument is keepTargetAlive. Passing false means the command
            // itself does not keep the handler's target alive.
            BrowseCommand = new RelayCommand(Browse, false);
            ClearLogsCommand = new RelayCommand(ClearLogs, false);
            DownloadLogsCommand = new RelayCommand(DownloadLogs, false);
        }

        /// <summary>
        /// After the base revert, it asks MeterServiceManager for the log parameter settings again,
        /// passing a null first argument and true.
        /// </summary>
        public override void RevertChanges()
        {
            base.RevertChanges();
            IOCContainer.Get<MeterServiceManager>().GetLogParamConfigSettings(null, true);
        }

        /// <summary>
        /// Applies the bound values onto the live meter's LogParamConfig and sends them only if the
        /// result differs from the state before the edit.
        /// </summary>
        public override void SaveChanges()
        {
            base.SaveChanges();

            // base.SaveChanges runs before the validity check. When validation fails, the meter's
            // config object is left untouched.
            if (!IsValid) return;
            var waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
            // Snapshot taken before any field is overwritten, so NotEquals can compare the edited
            // config with the values that were there before.
            var oldSettings = new LogParamConfig(waterMeter.LogParamConfig);

            waterMeter.LogParamConfig.FirstLog.Mode = SelectedFirstLogMode;
            waterMeter.LogParamConfig.FirstLog.Duration = FirstLogDuration;

            waterMeter.LogParamConfig.SecondLog.Mode = SelectedSecondLogMode;
            waterMeter.LogParamConfig.SecondLog.Duration = SecondLogDuration;

            // SetFlag returns the updated mask, so each result is assigned back to Enable. For
            // example, with Leakage and Dry set and LeakageSelected false, Enable keeps only Dry.
            waterMeter.LogParamConfig.LogFlowAlarm.Enable = waterMeter.LogParamConfig.LogFlowAlarm.Enable.SetFlag(LogFlowAlarmMask.Leakage, LeakageSelected);
            waterMeter.LogParamConfig.LogFlowAlarm.Enable = waterMeter.LogParamConfig.LogFlowAlarm.Enable.SetFlag(LogFlowAlarmMask.ReverseFlow, ReverseFlowSelected);
            waterMeter.LogParamConfig.LogFlowAlarm.Enable = waterMeter.LogParamConfig.LogFlowAlarm.Enable.SetFlag(LogFlowAlarmMask.Dry, DryPipeSelected);
            waterMeter.LogParamConfig.LogFlowAlarm.Enable = waterMeter.LogParamConfig.LogFlowAlarm.Enable.SetFlag(LogFlowAlarmMask.FlowAlarm, FlowAlarmCutoffSelected);
            waterMeter.LogParamConfig.LogFlowAlarm.Enable = waterMeter.LogParamConfig.LogFlowAlarm.Enable.SetFlag(LogFlowAlarmMask.PipeBurst, WaterBurstSelected);

            waterMeter.LogParamConfig.LogFlowAlarm.Enable = waterMeter.LogParamConfig.LogFlowAlarm.Enable.SetFlag(LogFlowAlarmMask.Freeze, FreezeAlarmSelected);

            waterMeter.LogParamConfig.LogSysAlarm.Enable = waterMeter.LogParamConfig.LogSysAlarm.Enable.SetFlag(LogSysAlarmMask.Battery, LowBatterySelected);
            waterMeter.LogParamConfig.LogSysAlarm.Enable = waterMeter.LogParamConfig.LogSysAlarm.Enable.SetFlag(LogSysAlarmMask.CriticalCnfg, CriticalChangeSelected);
            waterMeter.LogParamConfig.LogSysAlarm.Enable = waterMeter.LogParamConfig.LogSysAlarm.Enable.SetFlag(LogSysAlarmMask.MeasFail, MeasurementFailSelected);
            waterMeter.LogParamConfig.LogSysAlarm.Enable = waterMeter.LogParamConfig.LogSysAlarm.Enable.SetFlag(LogSysAlarmMask.ServiceRequired, ServiceRequiredSelected);
            waterMeter.LogParamConfig.LogSysAlarm.Enable = waterMeter.LogParamConfig.LogSysAlarm.Enable.SetFlag(LogSysAlarmMask.Tamper, TamperDetectionSelected);
            waterMeter.LogParamConfig.LogSysAlarm.Enable = waterMeter.LogParamConfig.LogSysAlarm.Enable.SetFlag(LogSysAlarmMask.UnitsChange, UnitsChangedSelected);
            waterMeter.LogParamConfig.LogSysAlarm.Enable = waterMeter.LogParamConfig.LogSysAlarm.Enable.SetFlag(LogSysAlarmMask.WatchDog, WatchdogSelected);

            // The pressure bits are written only on Octave firmware at OctaveVersion_4_3 or later.
            // On other meters they keep their current values, whatever the pressure properties
            // hold.
            if (waterMeter.MeterType == MeterType.Octave && waterMeter.FWSoftwareVersion.Device >= DeviceVersion.OctaveVersion_4_3)
            {
                waterMeter.LogParamConfig.LogSysAlarm.Enable = waterMeter.LogParamConfig.LogSysAlarm.Enable.SetFlag(LogSysAlarmMask.PressureCommError, PSCommunicationErrorSelected);

                waterMeter.LogParamConfig.LogFlowAlarm.Enable = waterMeter.LogParamConfig.LogFlowAlarm.Enable.SetFlag(LogFlowAlarmMask.LowPressure, PSLowPressureSelected);
                waterMeter.LogParamConfig.LogFlowAlarm.Enable = waterMeter.LogParamConfig.LogFlowAlarm.Enable.SetFlag(LogFlowAlarmMask.HighPressure, PSHighPressureSelected);
            }

            // Only Allegro meters get the CC counter bit updated. For other types,
            // CCcounterSelected is ignored.
            if (waterMeter.MeterType == MeterType.Allegro)
            {
                waterMeter.LogParamConfig.LogSysAlarm.Enable = waterMeter.LogParamConfig.LogSysAlarm.Enable.SetFlag(LogSysAlarmMask.CC_Counter, CCcounterSelected);
            }

            // Settings are sent to the meter only when a field actually changed. When nothing
            // changed, RaiseFieldNotDirty is raised instead.
            if (LogParamConfig.NotEquals(waterMeter.LogParamConfig, oldSettings))
            {
                IOCContainer.Get<MeterServiceManager>().SetLogParamConfigSettings(true);
            }
            else
            {
                RaiseFieldNotDirty();
            }
        }

        /// <summary>
        /// Copies the meter's log configuration into the bound properties, the mirror image of
        /// SaveChanges.
        /// </summary>
        public override void LoadViewModelData()
        {
            base.LoadViewModelData();

            // In MvvmLight, CheckBeginInvokeOnUI runs the action immediately when already on the
            // UI thread and queues it otherwise. This keeps the property change notifications on
            // the UI thread.
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                var waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();

                SelectedFirstLogMode = waterMeter.LogParamConfig.FirstLog.Mode;
                FirstLogDuration = waterMeter.LogParamConfig.FirstLog.Duration;

                SelectedSecondLogMode = waterMeter.LogParamConfig.SecondLog.Mode;
                SecondLogDuration = waterMeter.LogParamConfig.SecondLog.Duration;

                // Each checkbox is true exactly when its mask bit is set in the stored Enable
                // value.
                LeakageSelected = waterMeter.LogParamConfig.LogFlowAlarm.Enable.HasFlag(LogFlowAlarmMask.Leakage);
                ReverseFlowSelected = waterMeter.LogParamConfig.LogFlowAlarm.Enable.HasFlag(LogFlowAlarmMask.ReverseFlow);
                DryPipeSelected = waterMeter.LogParamConfig.LogFlowAlarm.Enable.HasFlag(LogFlowAlarmMask.Dry);
                FlowAlarmCutoffSelected = waterMeter.LogParamConfig.LogFlowAlarm.Enable.HasFlag(LogFlowAlarmMask.FlowAlarm);
                WaterBurstSelected = waterMeter.LogParamConfig.LogFlowAlarm.Enable.HasFlag(LogFlowAlarmMask.PipeBurst);

                FreezeAlarmSelected = waterMeter.LogParamConfig.LogFlowAlarm.Enable.HasFlag(LogFlowAlarmMask.Freeze);

                LowBatterySelected = waterMeter.LogParamConfig.LogSysAlarm.Enable.HasFlag(LogSysAlarmMask.Battery);
                CriticalChangeSelected = waterMeter.LogParamConfig.LogSysAlarm.Enable.HasFlag(LogSysAlarmMask.CriticalCnfg);
                MeasurementFailSelected = waterMeter.LogParamConfig.LogSysAlarm.Enable.HasFlag(LogSysAlarmMask.MeasFail);
                ServiceRequiredSelected = waterMeter.LogParamConfig.LogSysAlarm.Enable.HasFlag(LogSysAlarmMask.ServiceRequired);
                TamperDetectionSelected = waterMeter.LogParamConfig.LogSysAlarm.Enable.HasFlag(LogSysAlarmMask.Tamper);
                UnitsChangedSelected = waterMeter.LogParamConfig.LogSysAlarm.Enable.HasFlag(LogSysAlarmMask.UnitsChange);
                WatchdogSelected = waterMeter.LogParamConfig.LogSysAlarm.Enable.HasFlag(LogSysAlarmMask.WatchDog);

                // On meters outside this condition, the pressure properties are not assigned and
                // keep whatever values they already held.
                if (waterMeter.MeterType == MeterType.Octave && waterMeter.FWSoftwareVersion.Device >= DeviceVersion.OctaveVersion_4_3)
                {
                    PSCommunicationErrorSelected = waterMeter.LogParamConfig.LogSysAlarm.Enable.HasFlag(LogSysAlarmMask.PressureCommError);


                    PSLowPressureSelected = waterMeter.LogParamConfig.LogFlowAlarm.Enable.HasFlag(LogFlowAlarmMask.LowPressure);
                    PSHighPressureSelected = waterMeter.LogParamConfig.LogFlowAlarm.Enable.HasFlag(LogFlowAlarmMask.HighPressure);
                }
                // The CC counter state is read only for Allegro meters.
                if (waterMeter.MeterType == MeterType.Allegro)
                {
                    CCcounterSelected = waterMeter.LogParamConfig.LogSysAlarm.Enable.HasFlag(LogSysAlarmMask.CC_Counter);
                }

                if (waterMeter.MeterType == MeterType.Allegro)
                {
                    CCcounterSelected = waterMeter.LogParamConfig.LogSysAlarm.Enable.HasFlag(LogSysAlarmMask.CC_Counter);
                }
                // Must come last. Every setter above called Dirty, so without this step a freshly
                // loaded page would show as modified.
                ClearDirty();
            });
        }


        /// <summary>
        /// Adds nothing to the base handling of meter data updates.
        /// </summary>
        public override void WaterMeterDataUpdatedMessage(WaterMeterDataUpdatedMessage pMessage)
        {
            base.WaterMeterDataUpdatedMessage(pMessage);
        }


        /// <summary>
        /// Opens a folder picker that starts at the current path. Any exception is logged and shown
        /// to the user instead of being rethrown.
        /// </summary>
        private void Browse()
        {
            try
            {
                var folderBrowserDialog =
                    new FolderBrowserDialog
                    {
                        SelectedPath = FilePath
                    };

                // Only an OK result changes the path. Cancelling leaves FilePath as it was.
                if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                {
                    FilePath = folderBrowserDialog.SelectedPath;
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                SystemNotification.ShowError(e.Message);
            }
        }

        /// <summary>
        /// Asks for confirmation, then asks LogsDownloadManager to clear the logs and reports the
        /// outcome in its callback.
        /// </summary>
        private void ClearLogs()
        {
            if (!SystemNotification.ShowQuestion(Resources.ClearLogsQuestion))
            {
                return;
            }

            // The callback reports success when ResponseStatus is Success. Any other status is
            // shown as an error together with the response type and status.
            IOCContainer.Get<LogsDownloadManager>().ClearLogs(pResult =>
                {
                    if (pResult.ResponseStatus == ResponseStatus.Success)
                    {
                        SystemNotification.ShowInfo(Resources.ClearLogsSuccess);
                    }
                    else
                    {
                        SystemNotification.ShowError(pResult.ResponseType, pResult.ResponseStatus);
                    }
                }
            );
        }

        /// <summary>
        /// Prepares the target folder, remembers it, configures LogsDownloadManager for format,
        /// time, precision and file name, and then starts the download with progress reporting.
        /// </summary>
        private void DownloadLogs()
        {
            // The indicator is opened before anything can fail, so each exit path must close it.
            // Both the folder error path and the completion callback do so.
            ProgressIndicatorHelper.ShowIndicator(Resources.DownloadLogs, Resources.Downloading);

            // The folder is created if missing so a path typed or remembered from an earlier
            // session still works; Directory.CreateDirectory throws on an invalid path, which is
            // reported and ends the download.
            try
            {
                if (!Directory.Exists(FilePath))
                {
                    Directory.CreateDirectory(FilePath);
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                ProgressIndicatorHelper.CloseIndicator();
                SystemNotification.ShowError(e.Message);
                return;
            }
            // The path is saved as soon as the folder is usable, before the download result is
            // known. A failed download still leaves it remembered.
            Settings.Default.MeterLogsPath = FilePath;
            Settings.Default.Save();

            var waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
            var logDownloadManager = IOCContainer.Get<LogsDownloadManager>();

            // The comparison is an exact match on the string "GPM". Every other flow unit produces
            // the European format.
            logDownloadManager.LogFormat = DisplayUnitsConverter.CurrentFlowUnit() == "GPM"
                ? LogFormat.American
                : LogFormat.European;
            // Follows the time-mode radio pair: LocalTime gives local time, otherwise the meter's
            // own clock.
            logDownloadManager.LogTime = LocalTime ? LogTime.Local : LogTime.Meter;
            logDownloadManager.LogPrecision = waterMeter.DisplayProperties.Precision;
            // The file name uses the meter's FirstMeterID and the current time, so each download
            // writes a new file in the chosen folder.
            logDownloadManager.PathFile = MakeLogsFileName(FilePath, waterMeter.DeviceID.FirstMeterID);

            // The four booleans select the sections to fetch.
            // ProgressIndicatorHelper.ReportProgress receives progress, and the last delegate
            // receives the final status.
            logDownloadManager.DownloadLogs(FirstLogDownload, SecondLogDownload, FlowEventsDownload, SystemEventsDownload,
                ProgressIndicatorHelper.ReportProgress,
                (_, extendedStatus) =>
                {
                    // Only the second callback argument is used. It is cast to
                    // OperationExtendedStatus to choose the message.
                    var operationExtendedStatus = (OperationExtendedStatus)extendedStatus;
                    // The indicator is closed before any message box, so the result is not hidden
                    // behind the progress display.
                    ProgressIndicatorHelper.CloseIndicator();
                    // The completion callback receives a raw status; Failure is treated as the
                    // total-failure case, separate from FINISHED. Any other status counts as
                    // partial success, so adding new enum members will land in the
                    // partial-success branch unless handled here.
                    if (operationExtendedStatus == OperationExtendedStatus.Failure)
                    {
                        SystemNotification.ShowError(Resources.DownloadLogsFailed);
                    }
                    else if (operationExtendedStatus == OperationExtendedStatus.Success)
                    {
                        SystemNotification.ShowInfo(Resources.DownloadLogsSuccess);
                    }
                    else
                    {
                        SystemNotification.ShowInfo(Resources.DownloadLogsPartialSuccess);
                    }
                }
            );
        }

        /// <summary>
        /// Sets the initial path from settings and fills LogModes with every LogMode value in enum
        /// declaration order.
        /// </summary>
        private void InitializeViewModel()
        {
            FilePath = Settings.Default.MeterLogsPath;
            LogModes = new ObservableCollection<LogMode>(Enum.GetValues(typeof(LogMode)).Cast<LogMode>());

        }

        /// <summary>
        /// Builds a time-stamped file name without zero padding. For example, meter name "M1" at
        /// 9:05:07 starts as "M1_LOGS_9_5_7_" followed by day, month and year. An empty name gives
        /// a result that starts directly with "LOGS_".
        /// </summary>
        private string MakeLogsFileName(string pFolder, string pMeterName)
        {
            var fileName = pMeterName;
            if (fileName != string.Empty)
            {
                fileName += "_";
            }
            fileName = string.Format("{0}LOGS_{1}_{2}_{3}_{4}_{5}_{6}.txt",
                fileName, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second, DateTime.Now.Day,
                DateTime.Now.Month, DateTime.Now.Year);
            // Path.Combine joins the folder and file name, inserting a separator when the folder
            // does not end with one.
            return System.IO.Path.Combine(pFolder, fileName);
        }

        /// <summary>
        /// Validation is handed to LogsViewModelValidator through ValidationHelper, with this
        /// instance passed as the object to check.
        /// </summary>
        public override ValidationResult SelfValidate()
        {
            return Validation.ValidationHelper.Validate<LogsViewModelValidator, LogsViewModel>(this);
        }


        #endregion
    }
}

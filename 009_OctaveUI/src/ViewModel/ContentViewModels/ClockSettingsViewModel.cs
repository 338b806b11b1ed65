/*
 * Edits a meter's clock, daylight-saving, holiday and communication-timeout settings. On
 * construction and on each data update, LoadViewModelData copies the current meter's values into
 * bindable properties on the UI thread. It then clears the dirty flag that their setters raise.
 * The meter type, its display units and the user's security level decide which holiday modes are
 * offered and which controls are shown or enabled. SaveChanges writes the edited values into the
 * current meter's own objects, compares each with a copy taken first, and passes the three change
 * flags to the service manager.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using FluentValidation.Results;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using WaterMeter.Validation.Limits;
using Octave.UI.Extensions;
using Octave.UI.IOC;
using Octave.UI.Messages.WaterMeterMessages;
using Octave.UI.OctaveService;
using Octave.UI.Validation;
using Octave.UI.Validation.ViewModelValidation;
using Octave.UI.ViewModel.ContentViewModels.Builder;
using Octave.WaterMeter.MeterLogic;
using Octave.WaterMeter.MeterLogic.Converters;
using Octave.WaterMeter.MeterLogic.DataObjects;
using Octave.UI.SystemNotifications;
using Octave.UI.Properties;
using Octave.UI.Converters;
using Octave.UI.OctaveService.MeterDataFields;
using Octave.WaterMeter.Security;

namespace Octave.UI.ViewModel.ContentViewModels
{
    public sealed class ClockSettingsViewModel : ContentViewModelBase
    {
        private DateTime m_time;
        /// <summary>
        /// Only the hour and minute of this value are used on save, because the date part comes
        /// from Date; both are loaded from the same meter timestamp.
        /// </summary>
        public DateTime Time
        {
            get { return m_time; }
            set
            {
                m_time = value;
                Dirty();
                RaisePropertyChanged(() => Time);
            }
        }

        private DateTime m_date;
        public DateTime Date
        {
            get { return m_date; }
            set
            {
                m_date = value;
                Dirty();
                RaisePropertyChanged(() => Date);
            }
        }

        private bool m_enableCommunication;
        public bool EnableCommunication
        {
            get { return m_enableCommunication; }
            set
            {
                m_enableCommunication = value;
                Dirty();
                RaisePropertyChanged(() => EnableCommunication);
            }
        }

        private ObservableCollection<HolidayMode> m_holidayModes;
        /// <summary>
        /// Not marked dirty, like the limit and daylight list setters, because the list is rebuilt
        /// on each load rather than edited by the user.
        /// </summary>
        public ObservableCollection<HolidayMode> HolidayModes
        {
            get { return m_holidayModes; }
            set
            {
                m_holidayModes = value;
                RaisePropertyChanged(() => HolidayModes);
            }
        }

        private HolidayMode m_holidayMode;
        /// <summary>
        /// Also raises HolidayParametersEnabled, since that property depends on the selected mode
        /// being neither Off nor Halperin.
        /// </summary>
        public HolidayMode HolidayMode
        {
            get { return m_holidayMode; }
            set
            {
                m_holidayMode = value;
                Dirty();
                RaisePropertyChanged(() => HolidayMode);
                RaisePropertyChanged(() => HolidayParametersEnabled);
            }
        }

        private byte m_communicationTimeout;
        public byte CommTimeout
        {
            get { return m_communicationTimeout; }
            set
            {
                m_communicationTimeout = value;
                Dirty();
                RaisePropertyChanged(() => CommTimeout);
            }
        }

        private Limit<byte> m_communicationTimeoutLimit;
        public Limit<byte> CommunicationTimeoutLimit
        {
            get { return m_communicationTimeoutLimit; }
            set
            {
                m_communicationTimeoutLimit = value;
                RaisePropertyChanged(() => CommunicationTimeoutLimit);
            }
        }

        private ObservableCollection<DayLightMode> m_dayLightModes;
        public ObservableCollection<DayLightMode> DayLightModes
        {
            get { return m_dayLightModes; }
            set
            {
                m_dayLightModes = value;
                RaisePropertyChanged(() => DayLightModes);
            }
        }

        private DayLightMode m_dayLightMode;
        public DayLightMode DayLightMode
        {
            get { return m_dayLightMode; }
            set
            {
                m_dayLightMode = value;
                Dirty();
                RaisePropertyChanged(() => DayLightMode);
            }
        }

        private byte m_holInterval;
        public byte HolidayInterval
        {
            get { return m_holInterval; }
            set
            {
                m_holInterval = value;
                Dirty();
                RaisePropertyChanged(() => HolidayInterval);
            }
        }

        private Limit<byte> m_holIntervalLimit;
        public Limit<byte> HolidayIntervalLimit
        {
            get { return m_holIntervalLimit; }
            set
            {
                m_holIntervalLimit = value;
                RaisePropertyChanged(() => HolidayIntervalLimit);
            }
        }

        public override ContentViewType ViewType
        {
            get { return ContentViewType.ClockSettings; }
        }

        public bool HolidayModeEnabled
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// True only for meter types other than Sonata and Allegro, when the security level enables
        /// the Holiday field and the selected mode is neither Off nor Halperin. For example, an
        /// Octave meter with any other mode is enabled.
        /// </summary>
        public bool HolidayParametersEnabled
        {
            get
            {
                return (CurrentMeter.MeterType != MeterType.Sonata && 
                        CurrentMeter.MeterType != MeterType.Allegro &&
                        SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.Holiday) &&
                        HolidayMode != HolidayMode.Off &&
                        HolidayMode != HolidayMode.Halperin);
            }
        }

        /// <summary>
        /// HolidayCommVisible and ShabatVisible share one test, Sonata or Allegro, while
        /// CommunicationVisible and TimeIntervalVisible below are for Sonata only. No setter in
        /// this class raises these, so the view sees a new value only when it reads them again.
        /// </summary>
        public bool HolidayCommVisible
        {
            get
            {
                return (CurrentMeter.MeterType == MeterType.Sonata ||
                        CurrentMeter.MeterType == MeterType.Allegro);
            }
        }

        public bool ShabatVisible
        {
            get
            {
                return (CurrentMeter.MeterType == MeterType.Sonata || CurrentMeter.MeterType == MeterType.Allegro);
            }
        }

        public bool CommunicationVisible
        {
            get
            {
                return (CurrentMeter.MeterType == MeterType.Sonata);
            }
        }

        public bool TimeIntervalVisible
        {
            get
            {
                return (CurrentMeter.MeterType == MeterType.Sonata);
            }
        }

        /// <summary>
        /// Hidden only for the Distributor user level, which is read from the current meter's
        /// security manager on every access.
        /// </summary>
        public bool CommTimeoutVisible
        {
            get { return IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().SecurityManager.UserLevel != UserLevel.Distributor; }
        }

        /// <summary>
        /// Uses the holiday mode stored on the meter, not the HolidayMode selection above, so
        /// choosing Off in the list does not enable the clock fields until the meter's own value
        /// changes. Octave meters skip the holiday test.
        /// </summary>
        public bool RTCParametersEnabled
        {
            get { return SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.RTCDate) &&
                        (IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().Holiday.Mode == HolidayMode.Off 
                         || CurrentMeter.MeterType == MeterType.Octave); }
        }

        /// <summary>
        /// The resource text followed by today's date in the current culture's short format.
        /// </summary>
        public string TodayContent
        {
            get { return Resources.Today + ": " + DateTime.Today.ToShortDateString(); }
        }

        public RelayCommand TodayCommand { get; private set; }

        public override string HeaderTitle
        {
            get { return Resources.ClockSettings; }
        }

        public override string HeaderImage
        {
            get { return "../Images/BtnIcons58X50/advanced_icon.png"; }
        }

        /// <summary>
        /// The base constructor has already registered for messages and created the shared
        /// commands. InitializeViewModel runs first so the daylight list and limits are in place
        /// before any values are assigned.
        /// </summary>
        public ClockSettingsViewModel()
        {
            InitializeViewModel();
            LoadViewModelData();
            InitializeCommands();
        }

        private void InitializeCommands()
        {
            TodayCommand = new RelayCommand(SetToday);
        }

        private void InitializeViewModel()
        {
            DayLightModes = new ObservableCollection<DayLightMode>(Enum.GetValues(typeof(DayLightMode)).Cast<DayLightMode>());
            // The holiday interval is bounded to 1..23, while the timeout limit spans the whole
            // byte range 0..255.
            HolidayIntervalLimit = new Limit<byte>(1, 23, String.Empty);
            CommunicationTimeoutLimit = new Limit<byte>(0, 255, String.Empty);
        }

        public override void RevertChanges()
        {
            base.RevertChanges();
            // Fields are not reset locally. They change again only when LoadViewModelData runs,
            // which the base class does on each WaterMeterDataUpdatedMessage.
            IOCContainer.Get<MeterServiceManager>().GetClockSettings(null, true);
        }

        public override void SaveChanges()
        {
            base.SaveChanges();
            // base.SaveChanges does nothing in the base class. If validation fails, nothing is
            // written here, and the base OnSaveChanges shows the error.
            if (IsValid)
            {
                IWaterMeter lCurWaterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
                // The date comes from Date and the hour and minute from Time; seconds are set to
                // zero when the minute differs from the meter's, so 14:37:52 on the fifteenth becomes
                // 14:37:00 on that day, otherwise the meter's time is kept as it is.
                DateTime vNewRTC = new DateTime(Date.Year, Date.Month, Date.Day, Time.Hour, Time.Minute, 0);
                DateTime vOldSystemRTC = lCurWaterMeter.RTCDateTime.SystemDateTime;
                // Example: the meter reads 09:05:42 and the user changed nothing. The new value
                // 09:05:00 equals the truncated meter time, so the full 09:05:42 is kept and the
                // RTC is left unchanged.
                if (new DateTime(vOldSystemRTC.Year, vOldSystemRTC.Month, vOldSystemRTC.Day, vOldSystemRTC.Hour, vOldSystemRTC.Minute, 0) == vNewRTC)
                    vNewRTC = vOldSystemRTC;
                // Ask user if he really wants to change the RTC field
                if (lCurWaterMeter.MeterType == MeterType.Allegro)
                {
                    // Allegro prompts only when the clock or daylight mode really differs.
                    // Declining returns before any meter object is touched, so the holiday and
                    // timeout edits are not saved either.
                    if (lCurWaterMeter.RTCDateTime.SystemDateTime != vNewRTC || lCurWaterMeter.RTCDateTime.RTCTime.DayLight != DayLightMode)
                    {
                        if (!SystemNotification.ShowQuestion(Resources.LogsErasedQuestion))
                            return;
                    }
                }

                // Check if RTC change
                RTCDateTime vOldRTCDateTime = new RTCDateTime(lCurWaterMeter.RTCDateTime);
                // The copy taken just above keeps the old values, because these two lines change
                // the meter's own RTC object in place. NotEquals then compares the edited object
                // with that copy.
                lCurWaterMeter.RTCDateTime.SystemDateTime = vNewRTC;
                lCurWaterMeter.RTCDateTime.RTCTime.DayLight = DayLightMode;
                bool vRTCChanged = RTCDateTime.NotEquals(lCurWaterMeter.RTCDateTime, vOldRTCDateTime); 

                // Check if Holiday change
                Holiday vOldHoliday = new Holiday(lCurWaterMeter.Holiday);
                // Same pattern for the holiday and, below, the timeout settings: copy, overwrite
                // in place, then compare to get each flag for SetClockSettings.
                lCurWaterMeter.Holiday.Mode = HolidayMode;
                lCurWaterMeter.Holiday.Enable = EnableCommunication;
                lCurWaterMeter.Holiday.Interval = HolidayInterval;
                bool vHolidayChanged = Holiday.NotEquals(lCurWaterMeter.Holiday, vOldHoliday); 

                 // Check if Communication Timeout change
                CommunicationTimeout vOldCommTimout = new CommunicationTimeout(lCurWaterMeter.CommunicationTimeout);
                lCurWaterMeter.CommunicationTimeout.TimeInterval = CommTimeout;
                bool vCommTimeoutChanged = CommunicationTimeout.NotEquals(lCurWaterMeter.CommunicationTimeout, vOldCommTimout);

                // Set Clock Settings
                IOCContainer.Get<MeterServiceManager>().SetClockSettings(vRTCChanged, vHolidayChanged, vCommTimeoutChanged, true);
            }
        }

        public override void LoadViewModelData()
        {
            base.LoadViewModelData();

            // The assignments run on the UI thread because the setters raise property changes.
            // When called from another thread they are queued and run after this method returns.
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                IWaterMeter vCurWaterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();

                // Starts from every HolidayMode value and removes those the meter cannot take.
                // Halperin is always removed and Zomet is always removed on Sonata. Glat goes on
                // Sonata unless units are M3, and Glat and Zomet go on Allegro unless units are
                // M3. An Allegro meter in M3 keeps both, and other meter types lose only Halperin.
                HolidayModes = new ObservableCollection<HolidayMode>(Enum.GetValues(typeof(HolidayMode)).Cast<HolidayMode>());
                HolidayModes.Remove(HolidayMode.Halperin);//VIB don't take this parameter
                if (vCurWaterMeter.MeterType == MeterType.Sonata)
                {
                    if (UnitsConverter.VolumeUnitsFromDisplayUnits(vCurWaterMeter.DisplayProperties.Units) != ModulVolumeUnit.M3)
                    {
                        HolidayModes.Remove(HolidayMode.Glat);
                    }
                    HolidayModes.Remove(HolidayMode.Zomet);
                }
                if (vCurWaterMeter.MeterType == MeterType.Allegro)
                {
                    if(UnitsConverter.VolumeUnitsFromDisplayUnits(vCurWaterMeter.DisplayProperties.Units) != ModulVolumeUnit.M3)
                    {
                        HolidayModes.Remove(HolidayMode.Glat);
                        HolidayModes.Remove(HolidayMode.Zomet);
                    }
                }

                Time = vCurWaterMeter.RTCDateTime.SystemDateTime;
                Date = vCurWaterMeter.RTCDateTime.SystemDateTime;
                HolidayMode = vCurWaterMeter.Holiday.Mode;
                EnableCommunication = vCurWaterMeter.Holiday.Enable;
                HolidayInterval = vCurWaterMeter.Holiday.Interval;
                CommTimeout = vCurWaterMeter.CommunicationTimeout.TimeInterval;
                DayLightMode = vCurWaterMeter.RTCDateTime.RTCTime.DayLight;
                // Must come last: every setter above calls Dirty, so clearing earlier would leave
                // the page marked as edited right after a load.
                ClearDirty();
            });

        }

        public override void WaterMeterDataUpdatedMessage(WaterMeterDataUpdatedMessage pMessage)
        {
            base.WaterMeterDataUpdatedMessage(pMessage);
        }

        private void SetToday()
        {
            // Sets only the date part. Time keeps its hour and minute, which SaveChanges combines
            // with this date.
            Date = DateTime.Today;
            RaisePropertyChanged(() => Date);
        }

        public override ValidationResult SelfValidate()
        {
            // The rules come from ClockSettingsViewModelValidator, applied through
            // ValidationHelper to this instance.
            return ValidationHelper.Validate<ClockSettingsViewModelValidator, ClockSettingsViewModel>(this);
        }
    }
}

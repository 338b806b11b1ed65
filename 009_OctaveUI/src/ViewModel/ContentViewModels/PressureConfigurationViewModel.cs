/*
 * Backs an editing screen for a water meter's pressure sensor settings: sensor type, read mode,
 * read period, value type, and six daily reading times, each with its own enable mode. The
 * constructor fills the option lists from enums, works out the read-period bounds from the user
 * level and the meter's log configuration, and then copies the current meter's pressure settings
 * into the properties. Each editable setter calls Dirty and raises change notifications, including
 * for the read-only flags that depend on it. SaveChanges runs only when the model is valid and the
 * meter is an Octave. It first normalises the reading times: it forces one enabled slot in
 * time-based mode, disables duplicate slots and sorts the enabled times by time of day. It then
 * writes everything into the meter's configuration and calls SetPressureSettings. RevertChanges
 * calls GetPressureSettings instead.
 */
using FluentValidation.Results;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Threading;
using WaterMeter.Validation.Limits;
using Octave.UI.IOC;
using Octave.UI.OctaveService;
using Octave.UI.Properties;
using Octave.UI.Validation.ViewModelValidation;
using Octave.UI.ViewModel.ContentViewModels.Builder;
using Octave.WaterMeter.MeterLogic;
using Octave.WaterMeter.MeterLogic.DataObjects;
using Octave.WaterMeter.Security;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Octave.UI.Validation;
using Octave.UI.Messages.WaterMeterMessages;

namespace Octave.UI.ViewModel.ContentViewModels
{
    /// <summary>
    /// View model bound to the pressure configuration content view. All the data it edits is read
    /// from, and written back to, the PressureSensorConfig of the meter that MeterServiceManager
    /// reports as current.
    /// </summary>
    public sealed class PressureConfigurationViewModel : ContentViewModelBase
    {
        #region Fields
        /// <summary>
        /// Backing fields for the single-choice settings, each paired with the list of every enum
        /// value offered for it.
        /// </summary>
        private PressureSensorType m_sensorType;
        private ObservableCollection<PressureSensorType> m_sensorTypeValues;

        private PressureReadMode m_readMode;
        private ObservableCollection<PressureReadMode> m_readModeValues;

        private ushort m_readPeriod;
        private Limit<ushort> m_readPeriodLimit;

        private PressureValueType m_valueType;
        private ObservableCollection<PressureValueType> m_valueTypeValues;

        private uint m_activationQuantity;
        private Limit<uint> m_activationQuantityLimit;

        /// <summary>
        /// Alarm selection flags behind the x-prefixed properties. The load and save paths in this
        /// class neither read nor write them.
        /// </summary>
        private bool m_lowPressureSelected;
        private bool m_highPressureSelected;
        private bool m_CommunicationErrorSelected;

        #region Administrator And Distributor consts
        /// <summary>
        /// Lower bounds for the read period, chosen by user level in InitLimits. Distributors get
        /// 20 and every other level gets 5. The values are on the same scale as the upper bound,
        /// which InitLimits computes in seconds.
        /// </summary>
        private const ushort DistributorShortestIntervalForSampling = 20;
        private const ushort AdministratorShortestIntervalForSampling = 5;

        /// <summary>
        /// Divisor applied to a log duration in seconds to get the longest allowed read period, so
        /// the period can be at most a third of the log duration.
        /// </summary>
        private const ushort IntervalTimeToleranceForSampling = 3;
        /// <summary>
        /// Upper bound used when neither log is enabled, or when the log modes match none of the
        /// cases in InitLimits. 21600 seconds is six hours.
        /// </summary>
        private const ushort DefaultIntervalTimeForSampling = 21600;
        #endregion
        #endregion

        #region ViewType
        public override ContentViewType ViewType
        {
            get
            {
                return ContentViewType.PressureConfiguration;
            }
        }
        #endregion

        #region Ctor + Init
        /// <summary>
        /// The order of these calls matters. The option lists must exist before values are loaded,
        /// and the limits are set before loading so the loaded read period can be checked against
        /// them.
        /// </summary>
        public PressureConfigurationViewModel()
        {
            this.InitializeViewModel();
            this.InitLimits();
            this.LoadViewModelData();
        }
        /// <summary>
        /// Builds ReadPeriodLimit from the current meter's user level and the modes and durations
        /// of its two logs, and gives ActivationQuantity the full uint range.
        /// </summary>
        private void InitLimits()
        {
            var currentWaterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
            var userLevel = currentWaterMeter.SecurityManager.UserLevel;

            var firstLogMode = currentWaterMeter.LogParamConfig.FirstLog.Mode;
            var secondLogMode = currentWaterMeter.LogParamConfig.SecondLog.Mode;

            // The longest time starts at the default, so any combination of log modes that the
            // checks below do not match keeps 21600.
            ushort shortestTimeForRead;
            ushort longestTimeForRead = DefaultIntervalTimeForSampling;

            // Only the Distributor level gets the stricter minimum of 20. Every other user level
            // gets 5.
            if (userLevel == UserLevel.Distributor)
            {
                shortestTimeForRead = DistributorShortestIntervalForSampling;
            }
            else
            {
                shortestTimeForRead = AdministratorShortestIntervalForSampling;
            }

            // Only the first log is enabled. Its duration is taken as minutes, so a duration of 60
            // gives 3600 seconds / 3 = 1200 as the longest read period.
            if (firstLogMode == LogMode.Enable && secondLogMode == LogMode.Disable)
            {
                longestTimeForRead = (ushort)((TimeSpan.FromMinutes((double)currentWaterMeter.LogParamConfig.FirstLog.Duration).TotalSeconds) / IntervalTimeToleranceForSampling);
            }
            else if (firstLogMode == LogMode.Disable && secondLogMode == LogMode.Enable)
            {
                // Only the second log is enabled. Its duration is taken as hours, so a duration of
                // 2 gives 7200 seconds / 3 = 2400.
                longestTimeForRead = (ushort)((TimeSpan.FromHours((double)currentWaterMeter.LogParamConfig.SecondLog.Duration).TotalSeconds) / IntervalTimeToleranceForSampling);
            }
            // This chain is separate from the one above, but it covers the other two combinations.
            // If both logs are disabled the default is kept. If both are enabled the first log's
            // minute-based duration wins, as in the first-log-only case.
            if (firstLogMode == LogMode.Disable && secondLogMode == LogMode.Disable)
            {
                longestTimeForRead = DefaultIntervalTimeForSampling;
            }
            else if (firstLogMode == LogMode.Enable && secondLogMode == LogMode.Enable)
            {
                longestTimeForRead = (ushort)((TimeSpan.FromMinutes((double)currentWaterMeter.LogParamConfig.FirstLog.Duration).TotalSeconds) / IntervalTimeToleranceForSampling);
            }

            // The bounds are published through the property, which raises change notifications for
            // views or validators bound to ReadPeriodLimit.
            this.ReadPeriodLimit = new Limit<ushort>(shortestTimeForRead, longestTimeForRead, "");
            // ActivationQuantity may take any uint value, from 0 up to UInt32.MaxValue.
            this.ActivationQuantityLimit = new Limit<uint>(0, UInt32.MaxValue, "");

        }
        /// <summary>
        /// Fills every drop-down source with all values of its enum, in the order Enum.GetValues
        /// returns them.
        /// </summary>
        private void InitializeViewModel()
        {
            this.PressureSensorReadTimeModeValues = new ObservableCollection<PressureSensorReadTimeMode>(Enum.GetValues(typeof(PressureSensorReadTimeMode)).Cast<PressureSensorReadTimeMode>());
            this.SensorTypeValues = new ObservableCollection<PressureSensorType>(Enum.GetValues(typeof(PressureSensorType)).Cast<PressureSensorType>());
            this.ReadModeValues = new ObservableCollection<PressureReadMode>(Enum.GetValues(typeof(PressureReadMode)).Cast<PressureReadMode>());
            this.ValueTypeValues = new ObservableCollection<PressureValueType>(Enum.GetValues(typeof(PressureValueType)).Cast<PressureValueType>());
        }
        #endregion

        #region Updates
        /// <summary>
        /// All six reading-time modes share this notifier, so changing any one mode re-raises every
        /// "enabled" flag rather than only its own.
        /// </summary>
        private void UpdatePressureSensorReadByTimeEnabled()
        {
            this.RaisePropertyChanged(() => this.FirstTimePressureSensorReadByTimeEnabled);
            this.RaisePropertyChanged(() => this.SecondTimePressureSensorReadByTimeEnabled);
            this.RaisePropertyChanged(() => this.ThirdTimePressureSensorReadByTimeEnabled);
            this.RaisePropertyChanged(() => this.FourthTimePressureSensorReadByTimeEnabled);
            this.RaisePropertyChanged(() => this.FifthTimePressureSensorReadByTimeEnabled);
            this.RaisePropertyChanged(() => this.SixthTimePressureSensorReadByTimeEnabled);
        }
        #endregion

        #region Properties

        #region Pressure Reading Method
        /// <summary>
        /// The editable setters below all follow one pattern: store the value, call Dirty, then
        /// raise the property's own change notification. Load code that uses these setters must
        /// therefore call ClearDirty afterwards.
        /// </summary>
        public PressureSensorType SensorTypeSelected
        {
            get { return m_sensorType; }
            set
            {
                m_sensorType = value;
                this.Dirty();
                this.RaisePropertyChanged(() => this.SensorTypeSelected);
            }
        }
        public ObservableCollection<PressureSensorType> SensorTypeValues
        {
            get { return m_sensorTypeValues; }
            set
            {
                m_sensorTypeValues = value;
                this.RaisePropertyChanged(() => this.SensorTypeValues);
            }
        }

        /// <summary>
        /// IsReadPeriodEnable and ShowRtcProperties are both computed from this value, so their
        /// notifications are raised here as well. Without them, bound controls would not update
        /// when the read mode changes.
        /// </summary>
        public PressureReadMode ReadModeSelected
        {
            get { return m_readMode; }
            set
            {
                m_readMode = value;
                this.Dirty();
                this.RaisePropertyChanged(() => this.ReadModeSelected);
                this.RaisePropertyChanged(() => this.IsReadPeriodEnable);
                this.RaisePropertyChanged(() => this.ShowRtcProperties);
            }
        }
        /// <summary>
        /// Both this flag and ShowRtcProperties are true only for the ByTime read mode, so the read
        /// period and the reading-time controls appear or disappear together.
        /// </summary>
        public bool IsReadPeriodEnable
        {
            get { return this.ReadModeSelected == Octave.WaterMeter.MeterLogic.DataObjects.PressureReadMode.ByTime; }
        }
        public bool ShowRtcProperties
        {
            get { return this.ReadModeSelected == Octave.WaterMeter.MeterLogic.DataObjects.PressureReadMode.ByTime; }
        }
        public ObservableCollection<PressureReadMode> ReadModeValues
        {
            get { return m_readModeValues; }
            set
            {
                m_readModeValues = value;
                this.RaisePropertyChanged(() => this.ReadModeValues);
            }
        }

        /// <summary>
        /// The setter does not check the value against ReadPeriodLimit. Any range check happens
        /// through validation, not here.
        /// </summary>
        public ushort ReadModePeriod
        {
            get { return m_readPeriod; }
            set
            {
                m_readPeriod = value;
                this.Dirty();
                this.RaisePropertyChanged(() => this.ReadModePeriod);
            }
        }
        /// <summary>
        /// Set by InitLimits when the view model is built. It is not recomputed when the log
        /// configuration changes later.
        /// </summary>
        public Limit<ushort> ReadPeriodLimit
        {
            get { return m_readPeriodLimit; }
            set
            {
                m_readPeriodLimit = value;
                this.RaisePropertyChanged(() => this.ReadPeriodLimit);
            }
        }

        public PressureValueType ValueTypeSelected
        {
            get { return m_valueType; }
            set
            {
                m_valueType = value;
                this.Dirty();
                this.RaisePropertyChanged(() => this.ValueTypeSelected);
            }
        }
        public ObservableCollection<PressureValueType> ValueTypeValues
        {
            get { return m_valueTypeValues; }
            set
            {
                m_valueTypeValues = value;
                this.RaisePropertyChanged(() => this.ValueTypeValues);
            }
        }
        #endregion

        #region Activation Quantity
        /// <summary>
        /// Edited with the bounds in ActivationQuantityLimit. LoadViewModelData and SaveChanges in
        /// this class do not read or write this property.
        /// </summary>
        public uint ActivationQuantity
        {
            get { return m_activationQuantity; }
            set
            {
                m_activationQuantity = value;
                this.Dirty();
                this.RaisePropertyChanged(() => this.ActivationQuantity);
            }
        }
        public Limit<uint> ActivationQuantityLimit
        {
            get { return m_activationQuantityLimit; }
            set
            {
                m_activationQuantityLimit = value;
                this.RaisePropertyChanged(() => this.ActivationQuantityLimit);
            }
        }
        #endregion

        #region Alarms
        /// <summary>
        /// The three alarm flags share the setter pattern above. Changing any of them calls Dirty.
        /// </summary>
        public bool xLowPressureSelected
        {
            get { return m_lowPressureSelected; }
            set
            {
                m_lowPressureSelected = value;
                this.Dirty();
                this.RaisePropertyChanged(() => this.xLowPressureSelected);
            }
        }

        public bool xHighPressureSelected
        {
            get { return m_highPressureSelected; }
            set
            {
                m_highPressureSelected = value;
                this.Dirty();
                this.RaisePropertyChanged(() => this.xHighPressureSelected);
            }
        }

        public bool xCommunicationErrorSelected
        {
            get { return m_CommunicationErrorSelected; }
            set
            {
                m_CommunicationErrorSelected = value;
                this.Dirty();
                this.RaisePropertyChanged(() => this.xCommunicationErrorSelected);
            }
        }

        #endregion

        #region Pressure Sensor Read Times

        /// <summary>
        /// Six reading-time slots follow. Each one has a DateTime, a PressureSensorReadTimeMode and
        /// a derived flag that is true when that mode is Enable.
        /// </summary>
        private DateTime m_PressureSensorFirstTime;
        public DateTime PressureSensorFirstTime
        {
            get
            {
                return m_PressureSensorFirstTime;
            }
            set
            {
                m_PressureSensorFirstTime = value;
                Dirty();
                RaisePropertyChanged(() => PressureSensorFirstTime);
            }
        }

        /// <summary>
        /// Changing a slot's mode raises notifications for all six enabled flags through
        /// UpdatePressureSensorReadByTimeEnabled.
        /// </summary>
        private PressureSensorReadTimeMode m_FirstPressureSensorReadTimeMode;
        public PressureSensorReadTimeMode PressureSensorFirstTimeReadTimeMode
        {
            get
            {
                return m_FirstPressureSensorReadTimeMode;
            }
            set
            {
                m_FirstPressureSensorReadTimeMode = value;
                Dirty();
                RaisePropertyChanged(() => PressureSensorFirstTimeReadTimeMode);
                UpdatePressureSensorReadByTimeEnabled();
            }
        }
        /// <summary>
        /// Used to enable the time picker for slot one only while its mode is Enable. The matching
        /// flags for slots two to six follow the same rule.
        /// </summary>
        public bool FirstTimePressureSensorReadByTimeEnabled
        {
            get
            {
                return PressureSensorFirstTimeReadTimeMode == PressureSensorReadTimeMode.Enable;
            }
        }

        private DateTime m_PressureSensorSecondTime;
        public DateTime PressureSensorSecondTime
        {
            get
            {
                return m_PressureSensorSecondTime;
            }
            set
            {
                m_PressureSensorSecondTime = value;
                Dirty();
                RaisePropertyChanged(() => PressureSensorSecondTime);
            }
        }

        private PressureSensorReadTimeMode m_PressureSensorSecondTimeReadTimeMode;
        public PressureSensorReadTimeMode PressureSensorSecondTimeReadTimeMode
        {
            get
            {
                return m_PressureSensorSecondTimeReadTimeMode;
            }
            set
            {
                m_PressureSensorSecondTimeReadTimeMode = value;
                Dirty();
                RaisePropertyChanged(() => PressureSensorSecondTimeReadTimeMode);
                UpdatePressureSensorReadByTimeEnabled();
            }
        }
        public bool SecondTimePressureSensorReadByTimeEnabled
        {
            get
            {
                return PressureSensorSecondTimeReadTimeMode == PressureSensorReadTimeMode.Enable;
            }
        }

        private DateTime m_PressureSensorThirdTime;
        public DateTime PressureSensorThirdTime
        {
            get
            {
                return m_PressureSensorThirdTime;
            }
            set
            {
                m_PressureSensorThirdTime = value;
                Dirty();
                RaisePropertyChanged(() => PressureSensorThirdTime);
            }
        }

        private PressureSensorReadTimeMode m_PressureSensorThirdTimeReadTimeMode;
        public PressureSensorReadTimeMode PressureSensorThirdTimeReadTimeMode
        {
            get
            {
                return m_PressureSensorThirdTimeReadTimeMode;
            }
            set
            {
                m_PressureSensorThirdTimeReadTimeMode = value;
                Dirty();
                RaisePropertyChanged(() => PressureSensorThirdTimeReadTimeMode);
                UpdatePressureSensorReadByTimeEnabled();
            }
        }
        public bool ThirdTimePressureSensorReadByTimeEnabled
        {
            get
            {
                return PressureSensorThirdTimeReadTimeMode == PressureSensorReadTimeMode.Enable;
            }
        }

        private DateTime m_PressureSensorFourthTime;
        public DateTime PressureSensorFourthTime
        {
            get
            {
                return m_PressureSensorFourthTime;
            }
            set
            {
                m_PressureSensorFourthTime = value;
                Dirty();
                RaisePropertyChanged(() => PressureSensorFourthTime);
            }
        }

        private PressureSensorReadTimeMode m_PressureSensorFourthTimeReadTimeMode;
        public PressureSensorReadTimeMode PressureSensorFourthTimeReadTimeMode
        {
            get
            {
                return m_PressureSensorFourthTimeReadTimeMode;
            }
            set
            {
                m_PressureSensorFourthTimeReadTimeMode = value;
                Dirty();
                RaisePropertyChanged(() => PressureSensorFourthTimeReadTimeMode);
                UpdatePressureSensorReadByTimeEnabled();
            }
        }
        public bool FourthTimePressureSensorReadByTimeEnabled
        {
            get
            {
                return PressureSensorFourthTimeReadTimeMode == PressureSensorReadTimeMode.Enable;
            }
        }

        private DateTime m_PressureSensorFifthTime;
        public DateTime PressureSensorFifthTime
        {
            get
            {
                return m_PressureSensorFifthTime;
            }
            set
            {
                m_PressureSensorFifthTime = value;
                Dirty();
                RaisePropertyChanged(() => PressureSensorFifthTime);
            }
        }

        private PressureSensorReadTimeMode m_PressureSensorFifthTimeReadTimeMode;
        public PressureSensorReadTimeMode PressureSensorFifthTimeReadTimeMode
        {
            get
            {
                return m_PressureSensorFifthTimeReadTimeMode;
            }
            set
            {
                m_PressureSensorFifthTimeReadTimeMode = value;
                Dirty();
                RaisePropertyChanged(() => PressureSensorFifthTimeReadTimeMode);
                UpdatePressureSensorReadByTimeEnabled();
            }
        }
        public bool FifthTimePressureSensorReadByTimeEnabled
        {
            get
            {
                return PressureSensorFifthTimeReadTimeMode == PressureSensorReadTimeMode.Enable;
            }
        }

        private DateTime m_PressureSensorSixthTime;
        public DateTime PressureSensorSixthTime
        {
            get
            {
                return m_PressureSensorSixthTime;
            }
            set
            {
                m_PressureSensorSixthTime = value;
                Dirty();
                RaisePropertyChanged(() => PressureSensorSixthTime);
            }
        }

        private PressureSensorReadTimeMode m_PressureSensorSisxthTimeReadTimeMode;
        public PressureSensorReadTimeMode PressureSensorSixthTimeReadTimeMode
        {
            get
            {
                return m_PressureSensorSisxthTimeReadTimeMode;
            }
            set
            {
                m_PressureSensorSisxthTimeReadTimeMode = value;
                Dirty();
                RaisePropertyChanged(() => PressureSensorSixthTimeReadTimeMode);
                UpdatePressureSensorReadByTimeEnabled();
            }
        }
        public bool SixthTimePressureSensorReadByTimeEnabled
        {
            get
            {
                return PressureSensorSixthTimeReadTimeMode == PressureSensorReadTimeMode.Enable;
            }
        }

        /// <summary>
        /// Choices offered for each slot's mode. InitializeViewModel fills the list with every
        /// PressureSensorReadTimeMode value.
        /// </summary>
        private ObservableCollection<PressureSensorReadTimeMode> m_PressureSensorReadTimeModeValues;
        public ObservableCollection<PressureSensorReadTimeMode> PressureSensorReadTimeModeValues
        {
            get { return m_PressureSensorReadTimeModeValues; }
            set
            {
                m_PressureSensorReadTimeModeValues = value;
                this.RaisePropertyChanged(() => this.PressureSensorReadTimeModeValues);
            }
        }
        #endregion

        #endregion

        #region Transaction Methods
        /// <summary>
        /// The base revert runs first. After that, only Octave meters have their pressure settings
        /// requested again from the meter service, and the view model's own fields are not reset
        /// here.
        /// </summary>
        public override void RevertChanges()
        {
            base.RevertChanges();

            var meterServiceManager = IOCContainer.Get<MeterServiceManager>();
            // For other meter types the pressure settings are not touched at all.
            if (meterServiceManager.GetCurrentWaterMeter().MeterType == MeterType.Octave)
            {
                meterServiceManager.GetPressureSettings(null, true);
            }
        }
        /// <summary>
        /// Writes the edited values into the current meter's PressureSensorConfig and then calls
        /// SetPressureSettings. Nothing is written unless IsValid is true and the meter is an
        /// Octave.
        /// </summary>
        public override void SaveChanges()
        {
            // The base save runs before the validity check, so it still happens when this model is
            // invalid.
            base.SaveChanges();

            // If this is false, the meter's configuration keeps its previous values and
            // SetPressureSettings is not called.
            if (this.IsValid)
            {
                var wm = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
                if (wm.MeterType == MeterType.Octave)
                {
                    wm.PressureSensorConfig.ValueType = this.ValueTypeSelected;
                    wm.PressureSensorConfig.ReadMode = this.ReadModeSelected;
                    wm.PressureSensorConfig.ReadPeriod = this.ReadModePeriod;
                    wm.PressureSensorConfig.SensorType = this.SensorTypeSelected;

                    // In time-based mode at least one reading time must be enabled. If slots two
                    // to six are all disabled, slot one is switched on whatever its previous mode
                    // was. This goes through the setter, so it calls Dirty and raises the enabled
                    // flags.
                    if (ReadModeSelected == Octave.WaterMeter.MeterLogic.DataObjects.PressureReadMode.ByTime &&
                        PressureSensorSecondTimeReadTimeMode == PressureSensorReadTimeMode.Disable &&
                        PressureSensorThirdTimeReadTimeMode == PressureSensorReadTimeMode.Disable &&
                        PressureSensorFourthTimeReadTimeMode == PressureSensorReadTimeMode.Disable &&
                        PressureSensorFifthTimeReadTimeMode == PressureSensorReadTimeMode.Disable &&
                        PressureSensorSixthTimeReadTimeMode == PressureSensorReadTimeMode.Disable)
                    {
                        PressureSensorFirstTimeReadTimeMode = PressureSensorReadTimeMode.Enable;
                    }

                    // Duplicates are disabled on the view model's modes before the modes are
                    // copied. The copied modes are then read back by
                    // EnsureReadingTimeChronologicalOrder, so these three steps must stay in this
                    // order.
                    DisableRedundantTimers();
                    // The modes go into the meter configuration before the times, because
                    // EnsureReadingTimeChronologicalOrder decides which slots take part by reading
                    // the modes from that configuration.
                    wm.PressureSensorConfig.RtcParam.ReadingTime.FirstTimeMode = PressureSensorFirstTimeReadTimeMode;
                    wm.PressureSensorConfig.RtcParam.ReadingTime.SecondTimeMode = PressureSensorSecondTimeReadTimeMode;
                    wm.PressureSensorConfig.RtcParam.ReadingTime.ThirdTimeMode = PressureSensorThirdTimeReadTimeMode;
                    wm.PressureSensorConfig.RtcParam.ReadingTime.FourthTimeMode = PressureSensorFourthTimeReadTimeMode;
                    wm.PressureSensorConfig.RtcParam.ReadingTime.FifthTimeMode = PressureSensorFifthTimeReadTimeMode;
                    wm.PressureSensorConfig.RtcParam.ReadingTime.SixthTimeMode = PressureSensorSixthTimeReadTimeMode;

                    // Sorts the enabled slots' times by time of day in place on the view model, so
                    // the times copied next are already in order.
                    EnsureReadingTimeChronologicalOrder();

                    // The times are copied only after sorting. A disabled slot keeps whatever time
                    // it already had.
                    wm.PressureSensorConfig.RtcParam.ReadingTime.FirstTime = PressureSensorFirstTime;
                    wm.PressureSensorConfig.RtcParam.ReadingTime.SecondTime = PressureSensorSecondTime;
                    wm.PressureSensorConfig.RtcParam.ReadingTime.ThirdTime = PressureSensorThirdTime;
                    wm.PressureSensorConfig.RtcParam.ReadingTime.FourthTime = PressureSensorFourthTime;
                    wm.PressureSensorConfig.RtcParam.ReadingTime.FifthTime = PressureSensorFifthTime;
                    wm.PressureSensorConfig.RtcParam.ReadingTime.SixthTime = PressureSensorSixthTime;

                    // Called once after every field has been assigned, so the service receives the
                    // complete, normalised configuration.
                    IOCContainer.Get<MeterServiceManager>().SetPressureSettings(null, true);
                }
            }
        }
        /// <summary>
        /// Takes the times of the slots whose mode is Enable in the meter configuration, sorts them
        /// by time of day only, and hands them back to those same slots in slot order. For example,
        /// with slot one at 14:00, slot two disabled and slot three at 08:00, the sorted list is
        /// 08:00 then 14:00. Slot one becomes 08:00 and slot three becomes 14:00. With no enabled
        /// slot the list is empty and nothing changes.
        /// </summary>
        private void EnsureReadingTimeChronologicalOrder()
        {
            PressureSensorReadingTime readingTimes = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().PressureSensorConfig.RtcParam.ReadingTime;
            List<DateTime> times = new List<DateTime>();

            // The modes are read from the meter configuration, not from this view model.
            // SaveChanges has just copied them across, so the two agree at this point.
            if (readingTimes.FirstTimeMode == PressureSensorReadTimeMode.Enable) times.Add(PressureSensorFirstTime);
            if (readingTimes.SecondTimeMode == PressureSensorReadTimeMode.Enable) times.Add(PressureSensorSecondTime);
            if (readingTimes.ThirdTimeMode == PressureSensorReadTimeMode.Enable) times.Add(PressureSensorThirdTime);
            if (readingTimes.FourthTimeMode == PressureSensorReadTimeMode.Enable) times.Add(PressureSensorFourthTime);
            if (readingTimes.FifthTimeMode == PressureSensorReadTimeMode.Enable) times.Add(PressureSensorFifthTime);
            if (readingTimes.SixthTimeMode == PressureSensorReadTimeMode.Enable) times.Add(PressureSensorSixthTime);

            // Only TimeOfDay is compared, so the date parts of the DateTime values play no part in
            // the order.
            times.Sort(new Comparison<DateTime>((x, y) => { return x.TimeOfDay.CompareTo(y.TimeOfDay); }));
            // Each enabled slot takes the earliest remaining time and removes it from the list.
            // The list holds exactly one entry per enabled slot, so every enabled slot receives a
            // time. Assigning through the setters calls Dirty.
            if (readingTimes.FirstTimeMode == PressureSensorReadTimeMode.Enable && times.Count > 0) { PressureSensorFirstTime = times[0]; times.RemoveAt(0); }
            if (readingTimes.SecondTimeMode == PressureSensorReadTimeMode.Enable && times.Count > 0) { PressureSensorSecondTime = times[0]; times.RemoveAt(0); }
            if (readingTimes.ThirdTimeMode == PressureSensorReadTimeMode.Enable && times.Count > 0) { PressureSensorThirdTime = times[0]; times.RemoveAt(0); }
            if (readingTimes.FourthTimeMode == PressureSensorReadTimeMode.Enable && times.Count > 0) { PressureSensorFourthTime = times[0]; times.RemoveAt(0); }
            if (readingTimes.FifthTimeMode == PressureSensorReadTimeMode.Enable && times.Count > 0) { PressureSensorFifthTime = times[0]; times.RemoveAt(0); }
            if (readingTimes.SixthTimeMode == PressureSensorReadTimeMode.Enable && times.Count > 0) { PressureSensorSixthTime = times[0]; times.RemoveAt(0); }
        }

        /// <summary>
        /// True when the two DateTime values are exactly equal and the earlier slot's mode is
        /// Enable. The comparison includes the date, not only the time of day. The later slot's own
        /// mode is not checked.
        /// </summary>
        private bool IsPressureSensorsEquals(DateTime time, DateTime pressureSensorTime, PressureSensorReadTimeMode pressureSensorMode)
        {
            return time == pressureSensorTime && pressureSensorMode == PressureSensorReadTimeMode.Enable;
        }

        /// <summary>
        /// Disables each slot from two to six whose time exactly equals the time of an enabled slot
        /// before it. The checks run in slot order, so a slot disabled earlier in this method no
        /// longer counts against later ones. For example, if slots one, two and three are all
        /// enabled at 06:00, slot two is disabled, and slot three is then disabled because it
        /// matches slot one. If slot one were disabled, only slot three would be disabled, because
        /// it matches the still-enabled slot two.
        /// </summary>
        private void DisableRedundantTimers()
        {
            // Slot one is never disabled here, because it has no earlier slot to match.
            if (IsPressureSensorsEquals(PressureSensorSecondTime, PressureSensorFirstTime, PressureSensorFirstTimeReadTimeMode))
            {
                PressureSensorSecondTimeReadTimeMode = PressureSensorReadTimeMode.Disable;
            }

            // Slot three is compared with slots one and two. Slot two's mode may already have been
            // changed by the check above.
            if (IsPressureSensorsEquals(PressureSensorThirdTime, PressureSensorFirstTime, PressureSensorFirstTimeReadTimeMode)
                || IsPressureSensorsEquals(PressureSensorThirdTime, PressureSensorSecondTime, PressureSensorSecondTimeReadTimeMode))
            {
                PressureSensorThirdTimeReadTimeMode = PressureSensorReadTimeMode.Disable;
            }

            if (IsPressureSensorsEquals(PressureSensorFourthTime, PressureSensorFirstTime, PressureSensorFirstTimeReadTimeMode)
                || IsPressureSensorsEquals(PressureSensorFourthTime, PressureSensorSecondTime, PressureSensorSecondTimeReadTimeMode)
                || IsPressureSensorsEquals(PressureSensorFourthTime, PressureSensorThirdTime, PressureSensorThirdTimeReadTimeMode))
            {
                PressureSensorFourthTimeReadTimeMode = PressureSensorReadTimeMode.Disable;
            }

            if (IsPressureSensorsEquals(PressureSensorFifthTime, PressureSensorFirstTime, PressureSensorFirstTimeReadTimeMode)
                || IsPressureSensorsEquals(PressureSensorFifthTime, PressureSensorSecondTime, PressureSensorSecondTimeReadTimeMode)
                || IsPressureSensorsEquals(PressureSensorFifthTime, PressureSensorThirdTime, PressureSensorThirdTimeReadTimeMode)
                || IsPressureSensorsEquals(PressureSensorFifthTime, PressureSensorFourthTime, PressureSensorFourthTimeReadTimeMode))
            {
                PressureSensorFifthTimeReadTimeMode = PressureSensorReadTimeMode.Disable;
            }

            if (IsPressureSensorsEquals(PressureSensorSixthTime, PressureSensorFirstTime, PressureSensorFirstTimeReadTimeMode)
                || IsPressureSensorsEquals(PressureSensorSixthTime, PressureSensorSecondTime, PressureSensorSecondTimeReadTimeMode)
                || IsPressureSensorsEquals(PressureSensorSixthTime, PressureSensorThirdTime, PressureSensorThirdTimeReadTimeMode)
                || IsPressureSensorsEquals(PressureSensorSixthTime, PressureSensorFourthTime, PressureSensorFourthTimeReadTimeMode)
                || IsPressureSensorsEquals(PressureSensorSixthTime, PressureSensorFifthTime, PressureSensorFifthTimeReadTimeMode))
            {
                PressureSensorSixthTimeReadTimeMode = PressureSensorReadTimeMode.Disable;
            }
        }
        /// <summary>
        /// Copies the current Octave meter's pressure settings into the properties and then clears
        /// the dirty state. For other meter types no values are loaded and ClearDirty is not
        /// called.
        /// </summary>
        public override void LoadViewModelData()
        {
            base.LoadViewModelData();

            // CheckBeginInvokeOnUI runs the delegate straight away when called on the UI thread,
            // and otherwise queues it on the dispatcher. When the constructor runs off the UI
            // thread, the properties may still hold their defaults for a while after construction.
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                var wm = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
                if (wm.MeterType == MeterType.Octave)
                {
                    this.ValueTypeSelected = wm.PressureSensorConfig.ValueType;
                    this.ReadModeSelected = wm.PressureSensorConfig.ReadMode;
                    this.ReadModePeriod = wm.PressureSensorConfig.ReadPeriod;
                    this.SensorTypeSelected = wm.PressureSensorConfig.SensorType;

                    // For each slot the mode is set before the time. The per-slot setters call
                    // Dirty, which ClearDirty resets below.
                    PressureSensorFirstTimeReadTimeMode = wm.PressureSensorConfig.RtcParam.ReadingTime.FirstTimeMode;
                    PressureSensorFirstTime = wm.PressureSensorConfig.RtcParam.ReadingTime.FirstTime;

                    PressureSensorSecondTimeReadTimeMode = wm.PressureSensorConfig.RtcParam.ReadingTime.SecondTimeMode;
                    PressureSensorSecondTime = wm.PressureSensorConfig.RtcParam.ReadingTime.SecondTime;

                    PressureSensorThirdTimeReadTimeMode = wm.PressureSensorConfig.RtcParam.ReadingTime.ThirdTimeMode;
                    PressureSensorThirdTime = wm.PressureSensorConfig.RtcParam.ReadingTime.ThirdTime;

                    PressureSensorFourthTimeReadTimeMode = wm.PressureSensorConfig.RtcParam.ReadingTime.FourthTimeMode;
                    PressureSensorFourthTime = wm.PressureSensorConfig.RtcParam.ReadingTime.FourthTime;

                    PressureSensorFifthTimeReadTimeMode = wm.PressureSensorConfig.RtcParam.ReadingTime.FifthTimeMode;
                    PressureSensorFifthTime = wm.PressureSensorConfig.RtcParam.ReadingTime.FifthTime;

                    PressureSensorSixthTimeReadTimeMode = wm.PressureSensorConfig.RtcParam.ReadingTime.SixthTimeMode;
                    PressureSensorSixthTime = wm.PressureSensorConfig.RtcParam.ReadingTime.SixthTime;

                    // Duplicate times loaded from the meter are disabled straight away, so the
                    // screen never shows two enabled slots with the same time.
                    DisableRedundantTimers();

                    // Runs last, so neither loading nor the duplicate clean-up leaves the view
                    // marked as changed.
                    this.ClearDirty();
                }
            });
        }
        /// <summary>
        /// Passes the message to the base class only. Pressure settings are not reloaded here when
        /// meter data changes.
        /// </summary>
        public override void WaterMeterDataUpdatedMessage(WaterMeterDataUpdatedMessage pMessage)
        {
            base.WaterMeterDataUpdatedMessage(pMessage);
        }
        #endregion

        #region Validation
        /// <summary>
        /// Delegates to PressureConfigViewModelValidator through ValidationHelper. The IsValid
        /// check in SaveChanges depends on the result of this validation.
        /// </summary>
        public override ValidationResult SelfValidate()
        {
            ValidationResult result = ValidationHelper.Validate<PressureConfigViewModelValidator, PressureConfigurationViewModel>(this);
            return result;
        }
        #endregion

        #region Header
        /// <summary>
        /// Header text shown for this view, taken from the application's resources.
        /// </summary>
        public override string HeaderTitle
        {
            get
            {
                return Resources.PressureSensorConfig;
            }
        }
        /// <summary>
        /// Relative path to the header icon image.
        /// </summary>
        public override string HeaderImage
        {
            get
            {
                return "../Images/BtnIcons58X50/advanced_icon.png";
            }
        }
        #endregion
    }
}

/*
 * Backs the special-functions screen for the current water meter. It copies the meter's
 * sleep-mode, test-mode and flow-stage settings into bindable properties, and exposes commands
 * that read sensors, run calibrations, reset alarms and flash a firmware image. LoadViewModelData
 * copies values from the meter object on the UI thread and then clears the dirty flag. SaveChanges
 * writes edits back onto the same object and sends them only when they differ. Octave meters use
 * the sleep-mode block and all other types use the test-mode block. Every meter call goes through
 * the MeterServiceManager taken from the IOC container.
 */
#region Using Directives

using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Threading;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.Infra.Extensions;
using WaterMeter.Validation.Limits;
using Octave.UI.IOC;
using Octave.UI.Messages.WaterMeterMessages;
using Octave.UI.OctaveService;
using Octave.UI.OctaveService.Delegates;
using Octave.UI.Properties;
using Octave.UI.SystemNotifications;
using Octave.UI.Validation;
using Octave.UI.ViewModel.ContentViewModels.Builder;
using Octave.WaterMeter.FirmWare;
using Octave.WaterMeter.FirmWare.Deledgates;
using Octave.WaterMeter.MeterLogic;
using Octave.WaterMeter.MeterLogic.DataObjects;
using Octave.WaterMeter.Security;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Octave.WaterMeter;
using Octave.UI.ProgressIndicator;

#endregion Using Directives

namespace Octave.UI.ViewModel.ContentViewModels
{
    /// <summary>
    /// Dirty, ClearDirty, IsValid, RaiseFieldNotDirty and DeviceVersion are used here but not
    /// declared in this class; the overrides below hook into the inherited load, save, revert and
    /// message flow.
    /// </summary>
    public sealed class SpecialFunctionsViewModel : ContentViewModelBase
    {
        public SpecialFunctionsViewModel()
            : base()
        {
            // The value lists are filled before LoadViewModelData, so the combo boxes already hold
            // the enum members when SleepMode and TestModeState receive their loaded values.
            InitializeViewModel();

            InitializeCommands();
            // Loading goes through the dispatcher. On the UI thread it runs at once; on any other
            // thread it is queued, so the properties may still hold defaults when the constructor
            // returns.
            LoadViewModelData();

            // Both limits span the full byte range, 0 to 255, with an empty message, so any byte
            // value passes these bounds.
            SleepModeDetectPeriodLimit = new Limit<byte>(byte.MinValue, byte.MaxValue, string.Empty);
            SleepModeMeasCycleLimit = new Limit<byte>(byte.MinValue, byte.MaxValue, string.Empty);
        }

        #region Properties

        public override ContentViewType ViewType { get { return ContentViewType.SpecialFunctions; } }

        public override string HeaderTitle { get { return Resources.SpecialFunctions; } }
        public override string HeaderImage { get { return "../Images/BtnIcons58X50/advanced_icon.png"; } }

        #region Accelerometer

        /// <summary>
        /// Nullable so the view shows nothing until the first successful ReadAccelerometer; a
        /// failed read leaves the previous value in place.
        /// </summary>
        private short? m_accelerometerX;
        public short? AccelerometerX
        {
            get { return m_accelerometerX; }
            set
            {
                m_accelerometerX = value;
                RaisePropertyChanged(() => AccelerometerX);
            }
        }

        #region Pressure

        /// <summary>
        /// Loaded from the meter's FlowStageTime and sent only by SetDflowStageTime. Its setter
        /// does not call Dirty, and SaveChanges never sends it.
        /// </summary>
        private ushort m_stage2Gain;
        public ushort Stage2Gain
        {
            get { return m_stage2Gain; }
            set
            {
                m_stage2Gain = value;
                RaisePropertyChanged(() => Stage2Gain);
            }
        }
        #endregion

        private short? m_accelerometerY;
        public short? AccelerometerY
        {
            get { return m_accelerometerY; }
            set
            {
                m_accelerometerY = value;
                RaisePropertyChanged(() => AccelerometerY);
            }
        }

        private short? m_accelerometerZ;
        public short? AccelerometerZ
        {
            get { return m_accelerometerZ; }
            set
            {
                m_accelerometerZ = value;
                RaisePropertyChanged(() => AccelerometerZ);
            }
        }

        /// <summary>
        /// Last state of the accelerometer state machine, filled by the same read as the three
        /// axes.
        /// </summary>
        private byte? m_accStateMachine;
        public byte? AccStateMachine
        {
            get { return m_accStateMachine; }
            set
            {
                m_accStateMachine = value;
                RaisePropertyChanged(() => AccStateMachine);
            }
        }

        #endregion Accelerometer

        #region Sleep Mode

        /// <summary>
        /// The editable settings call Dirty on every set, including the sets made while loading;
        /// LoadViewModelData clears the flag afterwards.
        /// </summary>
        private SleepModeEnable m_sleepMode;
        public SleepModeEnable SleepMode
        {
            get { return m_sleepMode; }
            set
            {
                m_sleepMode = value;
                Dirty();
                RaisePropertyChanged(() => SleepMode);
            }
        }

        /// <summary>
        /// Filled once from Enum.GetValues, so the order follows the enum's declared values.
        /// </summary>
        private ObservableCollection<SleepModeEnable> m_sleepModeValues;
        public ObservableCollection<SleepModeEnable> SleepModeValues
        {
            get { return m_sleepModeValues; }
            set
            {
                m_sleepModeValues = value;
                RaisePropertyChanged(() => SleepModeValues);
            }
        }

        private byte m_sleepModeDetectPeriod;
        public byte SleepModeDetectPeriod
        {
            get { return m_sleepModeDetectPeriod; }
            set
            {
                m_sleepModeDetectPeriod = value;
                Dirty();
                RaisePropertyChanged(() => SleepModeDetectPeriod);
            }
        }

        private Limit<byte> m_sleepModeDetectPeriodLimit;
        public Limit<byte> SleepModeDetectPeriodLimit
        {
            get { return m_sleepModeDetectPeriodLimit; }
            set
            {
                m_sleepModeDetectPeriodLimit = value;
                RaisePropertyChanged(() => SleepModeDetectPeriodLimit);
            }
        }

        private byte m_sleepModeMeasCycle;
        public byte SleepModeMeasCycle
        {
            get { return m_sleepModeMeasCycle; }
            set
            {
                m_sleepModeMeasCycle = value;
                Dirty();
                RaisePropertyChanged(() => SleepModeMeasCycle);
            }
        }

        private Limit<byte> m_sleepModeMeasCycleLimit;
        public Limit<byte> SleepModeMeasCycleLimit
        {
            get { return m_sleepModeMeasCycleLimit; }
            set
            {
                m_sleepModeMeasCycleLimit = value;
                RaisePropertyChanged(() => SleepModeMeasCycleLimit);
            }
        }

        #endregion Sleep Mode

        #region Pressure

        /// <summary>
        /// Null until ReadPressureValue succeeds; later failures keep the last good value.
        /// </summary>
        private float? m_pressureValue;
        public float? PressureValue
        {
            get { return m_pressureValue; }
            set
            {
                m_pressureValue = value;
                RaisePropertyChanged(() => PressureValue);
            }
        }

        #endregion Pressure

        #region Test Mode

        /// <summary>
        /// Used only for non-Octave meters; LoadViewModelData and SaveChanges ignore it when the
        /// meter type is Octave.
        /// </summary>
        private TestModeState m_testMode;
        public TestModeState TestModeState
        {
            get { return m_testMode; }
            set
            {
                m_testMode = value;
                Dirty();
                RaisePropertyChanged(() => TestModeState);
            }
        }

        private ObservableCollection<TestModeState> m_testModeValues;

        public ObservableCollection<TestModeState> TestModeValues
        {
            get { return m_testModeValues; }
            set
            {
                m_testModeValues = value;
                RaisePropertyChanged(() => TestModeValues);
            }
        }

        #endregion Test Mode

        #region Alarms

        /// <summary>
        /// Checkbox selections for ResetSpecificAlarms. Their setters do not call Dirty because
        /// they are not saved settings: they are only read to build the reset masks and are cleared
        /// after a successful reset.
        /// </summary>
        private bool m_alarmMeasurementFailSelected;
        private bool m_alarmLowBatterySelected;
        private bool m_alarmLeakageSelected;
        private bool m_alarmReverseFlowSelected;
        private bool m_alarmPipeBurstSelected;
        private bool m_alarmFlowRateSelected;
        private bool m_alarmCriticalChangeSelected;

        public bool AlarmMeasurementFailSelected
        {
            get { return m_alarmMeasurementFailSelected; }
            set
            {
                m_alarmMeasurementFailSelected = value;
                RaisePropertyChanged(() => AlarmMeasurementFailSelected);
            }
        }

        private bool m_alarmFreezeSelected;
        public bool AlarmFreezeSelected
        {
            get { return m_alarmFreezeSelected; }
            set
            {
                m_alarmFreezeSelected = value;
                RaisePropertyChanged(() => AlarmFreezeSelected);
            }
        }

        private bool m_alarmDrySelected;
        public bool AlarmDrySelected
        {
            get { return m_alarmDrySelected; }
            set
            {
                m_alarmDrySelected = value;
                RaisePropertyChanged(() => AlarmDrySelected);
            }
        }

        public bool AlarmLowBatterySelected
        {
            get { return m_alarmLowBatterySelected; }
            set
            {
                m_alarmLowBatterySelected = value;
                RaisePropertyChanged(() => AlarmLowBatterySelected);
            }
        }

        public bool AlarmLeakageSelected
        {
            get { return m_alarmLeakageSelected; }
            set
            {
                m_alarmLeakageSelected = value;
                RaisePropertyChanged(() => AlarmLeakageSelected);
            }
        }

        public bool AlarmReverseFlowSelected
        {
            get { return m_alarmReverseFlowSelected; }
            set
            {
                m_alarmReverseFlowSelected = value;
                RaisePropertyChanged(() => AlarmReverseFlowSelected);
            }
        }

        public bool AlarmPipeBurstSelected
        {
            get { return m_alarmPipeBurstSelected; }
            set
            {
                m_alarmPipeBurstSelected = value;
                RaisePropertyChanged(() => AlarmPipeBurstSelected);
            }
        }

        public bool AlarmFlowRateSelected
        {
            get { return m_alarmFlowRateSelected; }
            set
            {
                m_alarmFlowRateSelected = value;
                RaisePropertyChanged(() => AlarmFlowRateSelected);
            }
        }

        public bool AlarmCriticalChangeSelected
        {
            get { return m_alarmCriticalChangeSelected; }
            set
            {
                m_alarmCriticalChangeSelected = value;
                RaisePropertyChanged(() => AlarmCriticalChangeSelected);
            }
        }

        #endregion Alarms

        #region Visibility

        /// <summary>
        /// Fixed to false, so the sleep-mode section stays hidden for every meter type, even though
        /// SaveChanges still writes sleep-mode values for Octave meters.
        /// </summary>
        public bool SleepModeVisible
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Each visibility getter asks for the current meter at the moment it is read, with nothing
        /// cached; this one is true for Sonata and Allegro only.
        /// </summary>
        public bool TestModeVisible
        {
            get
            {
                IWaterMeter waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
                return waterMeter.MeterType == MeterType.Sonata || waterMeter.MeterType == MeterType.Allegro;
            }
        }

        /// <summary>
        /// Hidden only when the device version is exactly 4.2 and the meter is a Sonata or the user
        /// is a Distributor. Example: a Sonata at 4.2 gives false || false, so it is hidden. The
        /// same Sonata at 4.3 makes the second clause true and is shown. An Octave with a
        /// non-Distributor user is shown at any version.
        /// </summary>
        public bool PressureSensorVisible
        {
            get
            {
                IWaterMeter currentMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
                return (currentMeter.MeterType != MeterType.Sonata && currentMeter.SecurityManager.UserLevel != UserLevel.Distributor) ||
                       (DeviceVersion.Major != 4 || DeviceVersion.Minor != 2);
            }
        }

        public bool ResetAlarmsVisible
        {
            get
            {
                return true;
            }
        }

        public bool ResetFreezeAlarmVisible
        {
            get
            {
                IWaterMeter waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
                return waterMeter.MeterType == MeterType.Sonata;
            }
        }

        /// <summary>
        /// Offered for Sonata meters only, the same test as the freeze-alarm reset.
        /// </summary>
        public bool ResetSpecificAlarmsVisible
        {
            get
            {
                IWaterMeter waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
                return waterMeter.MeterType == MeterType.Sonata;
            }
        }

        /// <summary>
        /// Shown for any user level except Distributor, whatever the meter type.
        /// </summary>
        public bool AccelerometerVisible
        {
            get
            {
                IWaterMeter waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
                return (waterMeter.SecurityManager.UserLevel != UserLevel.Distributor);
            }
        }

        /// <summary>
        /// Needs both an Octave meter and a non-Distributor user.
        /// </summary>
        public bool Stage2CalibrationVisible
        {
            get
            {
                IWaterMeter waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
                return (waterMeter.MeterType == MeterType.Octave && waterMeter.SecurityManager.UserLevel != UserLevel.Distributor);
            }
        }
        #endregion Visibility

        #endregion Properties

        #region Commands

        public RelayCommand ReadAccelerometerCommand { get; private set; }
        public RelayCommand CalibrateAccelerometerCommand { get; private set; }
        public RelayCommand ResetAlarmsCommand { get; private set; }
        public RelayCommand ReadPressureValueCommand { get; private set; }
        public RelayCommand ResetSpecificAlarmsCommand { get; private set; }
        public RelayCommand Stage2CalibrationCommand { get; private set; }
        public RelayCommand BrowseForImageFileCommand { get; private set; }
        public RelayCommand UpdateFirmWareCommand { get; private set; }
        public RelayCommand SetDflowStageTimeCommand { get; private set; }
        #endregion Commands

        #region Initializations

        /// <summary>
        /// Each command maps one-to-one to a private handler and has no CanExecute predicate. The
        /// only enablement flag in this class is UpdateFirmWareEnabled, exposed as a property.
        /// </summary>
        private void InitializeCommands()
        {
            ReadAccelerometerCommand = new RelayCommand(ReadAccelerometer);
            CalibrateAccelerometerCommand = new RelayCommand(CalibrateAccelerometer);
            ResetAlarmsCommand = new RelayCommand(ResetAlarms);
            ReadPressureValueCommand = new RelayCommand(ReadPressureValue);
            ResetSpecificAlarmsCommand = new RelayCommand(ResetSpecificAlarms);
            Stage2CalibrationCommand = new RelayCommand(Stage2Calibration);
            BrowseForImageFileCommand = new RelayCommand(BrowseForImageFile);
            UpdateFirmWareCommand = new RelayCommand(UpdateFirmWare);
            SetDflowStageTimeCommand = new RelayCommand(SetDflowStageTime);
        }




        /// <summary>
        /// The value is stored first on the cached meter object, in a newly created FlowStageTime,
        /// and then sent to the device.
        /// </summary>
        private void SetDflowStageTime()
        {
            MeterServiceManager meterServiceManager = IOCContainer.Get<MeterServiceManager>();

            meterServiceManager.GetCurrentWaterMeter().FlowStageTime = new FlowStageTime { DflowStageTime = Stage2Gain };
            meterServiceManager.SetDflowStageTime(Stage2Gain, true);
        }

        /// <summary>
        /// Discards edits by asking the meter for its settings again instead of restoring a local
        /// snapshot. As in SaveChanges, Octave uses one request and every other type uses the
        /// Sonata one.
        /// </summary>
        public override void RevertChanges()
        {
            base.RevertChanges();

            MeterServiceManager meterServiceManager = IOCContainer.Get<MeterServiceManager>();
            if (meterServiceManager.GetCurrentWaterMeter().MeterType == MeterType.Octave)
            {
                meterServiceManager.GetSpecialFunctionsSettings(null, true);
            }
            else
            {
                meterServiceManager.GetSonataSpecialFunctionsSettings(null, true);
            }
        }

        public override void SaveChanges()
        {
            base.SaveChanges();

            // With invalid input nothing is written to the meter object or sent.
            if (IsValid)
            {
                MeterServiceManager meterServiceManager = IOCContainer.Get<MeterServiceManager>();
                IWaterMeter waterMeter = meterServiceManager.GetCurrentWaterMeter();

                if (waterMeter.MeterType == MeterType.Octave)
                {
                    // A config is built from the current one before its three fields are
                    // overwritten, to serve as the pre-edit reference for NotEquals. Example: if
                    // only DetectPeriod changed from 10 to 20, the two differ and the settings are
                    // sent. If the same values were re-entered, nothing is sent and the dirty
                    // state is dropped.
                    SleepModeConfig oldSleepModeConfig = new SleepModeConfig(waterMeter.SleepModeConfig);

                    // The new values go onto the shared meter object itself, so they stay there
                    // even when nothing is sent.
                    waterMeter.SleepModeConfig.Mode = SleepMode;
                    waterMeter.SleepModeConfig.DetectPeriod = SleepModeDetectPeriod;
                    waterMeter.SleepModeConfig.MeasureCycle = SleepModeMeasCycle;

                    if (SleepModeConfig.NotEquals(waterMeter.SleepModeConfig, oldSleepModeConfig))
                    {
                        meterServiceManager.SetSpecialFunctionsSettings(null, true);
                    }
                    else
                    {
                        // With no real change, the method reports through RaiseFieldNotDirty that
                        // nothing is pending, so the screen does not stay marked as modified.
                        RaiseFieldNotDirty();
                    }
                }
                else
                {
                    // Same pattern for every non-Octave meter, with only the test-mode state
                    // compared and sent.
                    TestMode oldTestMode = new TestMode(waterMeter.TestMode);

                    waterMeter.TestMode.State = TestModeState;

                    if (TestMode.NotEquals(waterMeter.TestMode, oldTestMode))
                    {
                        meterServiceManager.SetSonataSpecialFunctionsSettings(null, true);
                    }
                    else
                    {
                        RaiseFieldNotDirty();
                    }
                }
            }
        }

        /// <summary>
        /// Both lists hold every enum member in Enum.GetValues order. They are built once here and
        /// never refreshed.
        /// </summary>
        private void InitializeViewModel()
        {
            SleepModeValues = new ObservableCollection<SleepModeEnable>(((SleepModeEnable[])(Enum.GetValues(typeof(SleepModeEnable)))).Cast<SleepModeEnable>());
            TestModeValues = new ObservableCollection<TestModeState>(((TestModeState[])(Enum.GetValues(typeof(TestModeState)))).Cast<TestModeState>());
        }

        public override void LoadViewModelData()
        {
            base.LoadViewModelData();

            // The copy from the meter is marshalled to the UI thread because this method is also
            // reached from WaterMeterDataUpdatedMessage, on whatever thread delivers that message.
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                MeterServiceManager meterServiceManager = IOCContainer.Get<MeterServiceManager>();
                IWaterMeter waterMeter = meterServiceManager.GetCurrentWaterMeter();

                // When FlowStageTime is null, Stage2Gain keeps whatever it held before rather than
                // being reset.
                if (waterMeter.FlowStageTime != null)
                {
                    Stage2Gain = waterMeter.FlowStageTime.DflowStageTime;
                }

                // Only one settings block is loaded for each meter type, matching what SaveChanges
                // writes back.
                if (waterMeter.MeterType == MeterType.Octave)
                {
                    SleepMode = waterMeter.SleepModeConfig.Mode;
                    SleepModeDetectPeriod = waterMeter.SleepModeConfig.DetectPeriod;
                    SleepModeMeasCycle = waterMeter.SleepModeConfig.MeasureCycle;
                }
                else
                {
                    TestModeState = waterMeter.TestMode.State;
                }

                // The setters above call Dirty; clearing the flag last means a fresh load never
                // shows up as unsaved edits.
                ClearDirty();
            });
        }

        /// <summary>
        /// Any meter data update reloads the whole screen, which overwrites edits that were not
        /// saved yet.
        /// </summary>
        public override void WaterMeterDataUpdatedMessage(WaterMeterDataUpdatedMessage pMessage)
        {
            base.WaterMeterDataUpdatedMessage(pMessage);

            LoadViewModelData();
        }


        #endregion Initializations

        #region Meter interactions

        /// <summary>
        /// Asynchronous read. The callback moves to the UI thread and applies the four values only
        /// on Success; any other status leaves the previous readings shown.
        /// </summary>
        private void ReadAccelerometer()
        {
            IOCContainer.Get<MeterServiceManager>().GetAccelerometerParameters(
                (status, pAccelerometer) =>
                {
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        if (status == ResponseStatus.Success)
                        {
                            AccelerometerX = pAccelerometer.Data.AxisX;
                            AccelerometerY = pAccelerometer.Data.AxisY;
                            AccelerometerZ = pAccelerometer.Data.AxisZ;
                            AccStateMachine = pAccelerometer.LastState.LastState;
                        }
                    });
                }
            );
        }

        /// <summary>
        /// No result from this call is read anywhere in this class.
        /// </summary>
        private void CalibrateAccelerometer()
        {
            IOCContainer.Get<MeterServiceManager>().DoAccelerometerCalibration(true);
        }

        private void ResetAlarms()
        {
            IOCContainer.Get<MeterServiceManager>().ResetAlarms(true);
        }

        /// <summary>
        /// Both alarm structures start as new objects, and SetFlag is applied once per checkbox
        /// with its current value. Example: selecting only Leakage and Low Battery sets the Battery
        /// bit in SysAlarm and the Leakage bit in FlowAlarm.
        /// </summary>
        private void ResetSpecificAlarms()
        {
            ResetSpecificAlarms resetSpecificAlarms = new ResetSpecificAlarms();

            resetSpecificAlarms.SysAlarm = new LogSysAlarm();
            resetSpecificAlarms.SysAlarm.Enable = resetSpecificAlarms.SysAlarm.Enable.SetFlag(LogSysAlarmMask.CriticalCnfg, AlarmCriticalChangeSelected);
            resetSpecificAlarms.SysAlarm.Enable = resetSpecificAlarms.SysAlarm.Enable.SetFlag(LogSysAlarmMask.MeasFail, AlarmMeasurementFailSelected);
            resetSpecificAlarms.SysAlarm.Enable = resetSpecificAlarms.SysAlarm.Enable.SetFlag(LogSysAlarmMask.Battery, AlarmLowBatterySelected);

            resetSpecificAlarms.FlowAlarm = new LogFlowAlarm();
            resetSpecificAlarms.FlowAlarm.Enable = resetSpecificAlarms.FlowAlarm.Enable.SetFlag(LogFlowAlarmMask.Leakage, AlarmLeakageSelected);
            resetSpecificAlarms.FlowAlarm.Enable = resetSpecificAlarms.FlowAlarm.Enable.SetFlag(LogFlowAlarmMask.PipeBurst, AlarmPipeBurstSelected);
            resetSpecificAlarms.FlowAlarm.Enable = resetSpecificAlarms.FlowAlarm.Enable.SetFlag(LogFlowAlarmMask.ReverseFlow, AlarmReverseFlowSelected);
            resetSpecificAlarms.FlowAlarm.Enable = resetSpecificAlarms.FlowAlarm.Enable.SetFlag(LogFlowAlarmMask.FlowAlarm, AlarmFlowRateSelected);
            resetSpecificAlarms.FlowAlarm.Enable = resetSpecificAlarms.FlowAlarm.Enable.SetFlag(LogFlowAlarmMask.Freeze, AlarmFreezeSelected);
            resetSpecificAlarms.FlowAlarm.Enable = resetSpecificAlarms.FlowAlarm.Enable.SetFlag(LogFlowAlarmMask.Dry, AlarmDrySelected);

            // On Success all nine checkboxes are cleared, whether or not they were selected. On
            // any other status the selection stays for another attempt.
            IOCContainer.Get<MeterServiceManager>().ResetSpecificAlarms(resetSpecificAlarms,
                (status) =>
                {
                    if (status == ResponseStatus.Success)
                    {
                        AlarmCriticalChangeSelected = false;
                        AlarmMeasurementFailSelected = false;
                        AlarmLowBatterySelected = false;
                        AlarmLeakageSelected = false;
                        AlarmPipeBurstSelected = false;
                        AlarmReverseFlowSelected = false;
                        AlarmFlowRateSelected = false;
                        AlarmFreezeSelected = false;
                        AlarmDrySelected = false;
                    }
                }, true);
        }

        /// <summary>
        /// Same pattern as ReadAccelerometer: the value is applied on the UI thread, and only on
        /// Success.
        /// </summary>
        private void ReadPressureValue()
        {
            IOCContainer.Get<MeterServiceManager>().GetPressureValue(
                (status, pPressureValue) =>
                {
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        if (status == ResponseStatus.Success)
                        {
                            PressureValue = pPressureValue.Value;
                        }
                    });
                }
            );
        }

        private void Stage2Calibration()
        {
            IOCContainer.Get<MeterServiceManager>().Stage2Calibration(true);
        }

        #endregion Meter interactions

        /// <summary>
        /// The rules live in the named validator type; this override only passes the current
        /// instance to it.
        /// </summary>
        public override FluentValidation.Results.ValidationResult SelfValidate()
        {
            return ValidationHelper.Validate<Octave.UI.Validation.ViewModelValidation.SpecialFunctionsViewModelValidator, SpecialFunctionsViewModel>(this);
        }

        #region firmware
        /// <summary>
        /// Full path of the hex image chosen in BrowseForImageFile; UpdateFirmWare hands it to
        /// FirmWareUpdateManager.
        /// </summary>
        private string m_ImageFilePath;
        public string ImageFilePath
        {
            get
            {
                return m_ImageFilePath;
            }

            set
            {
                m_ImageFilePath = value;
                // A non-empty path turns updating on, but an empty or null path does not turn it
                // off again, so the flag stays true once any file has been picked.
                if (!String.IsNullOrEmpty(m_ImageFilePath))
                {
                    UpdateFirmWareEnabled = true;
                }

                RaisePropertyChanged(() => ImageFilePath);
            }
        }

        private bool m_UpdateFirmWareEnabled;
        public bool UpdateFirmWareEnabled
        {
            get
            {
                return m_UpdateFirmWareEnabled;
            }

            set
            {
                m_UpdateFirmWareEnabled = value;
                RaisePropertyChanged(() => UpdateFirmWareEnabled);
            }
        }
        /// <summary>
        /// A cancelled dialog leaves ImageFilePath unchanged. An exception while creating or
        /// showing the dialog is shown as an error notification and does not propagate.
        /// </summary>
        private void BrowseForImageFile()
        {
            try
            {
                using (OpenFileDialog openImageFileDialog = new OpenFileDialog())
                {
                    // Starts in the process working directory. RestoreDirectory puts that
                    // directory back after the dialog closes, so picking a file elsewhere does not
                    // change the working directory.
                    openImageFileDialog.InitialDirectory = Directory.GetCurrentDirectory();
                    openImageFileDialog.Filter = "hex files (*.hex)|*.hex";
                    openImageFileDialog.FilterIndex = 2;
                    openImageFileDialog.RestoreDirectory = true;
                    if (openImageFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        ImageFilePath = openImageFileDialog.FileName;
                    }
                }
            }
            catch (Exception exception)
            {
                SystemNotification.ShowError(exception.Message);
            }
        }

        /// <summary>
        /// The path is set on the shared FirmWareUpdateManager and the progress indicator is opened
        /// before the update starts. ReportProgress is passed as the progress callback, and the
        /// completion callback closes the indicator before reporting the outcome.
        /// </summary>
        private void UpdateFirmWare()
        {
            MeterServiceManager meterServiceManager = IOCContainer.Get<MeterServiceManager>();
            IWaterMeter meter = meterServiceManager.GetCurrentWaterMeter();
            FirmWareUpdateManager firmware = IOCContainer.Get<FirmWareUpdateManager>();
            firmware.Path = ImageFilePath;
            ProgressIndicatorHelper.ShowIndicator(Resources.UpdatingFirmware, Resources.UpdatingFirmware);           
            firmware.UpdateFirmWare(ProgressIndicatorHelper.ReportProgress, x =>
            {
                ProgressIndicatorHelper.CloseIndicator();
                // Only a value of true shows the success notice; anything else shows the failure
                // notice.
                if (x == true)
                {
                    SystemNotification.ShowInfo(Resources.FirmWareUpdateSucceeded);                   
                }
                else
                {
                    SystemNotification.ShowError(Resources.FirmWareUpdateFailed);
                }
            });
        }
        #endregion
    }
}

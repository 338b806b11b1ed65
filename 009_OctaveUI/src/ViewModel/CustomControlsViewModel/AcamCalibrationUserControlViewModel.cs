/*
 * Backs a calibration panel for meters whose ASIC type is ACAM. It shows the Fhl and trigger-level
 * settings of the current meter, live Am and Pwr readings, and the per-step results of a
 * calibration run. Meter data arrives through the MVVM Light messenger. Data-updated messages
 * reload TriggerLevel, FhlUp and FhlDown, while event messages either refresh the live readings or
 * feed calibration steps. Commands either write FhlUp and FhlDown into the meter's system
 * registers, or copy TriggerLevel into the meter's advanced configuration and start a run on the
 * shared AcamCalibrationManager, whose InCalibration flag drives IsCalibrating. Step events update
 * the result fields, and a completion or error event stops the run.
 */
using FluentValidation.Results;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;
using WaterMeter.Validation.Limits;
using Octave.UI.IOC;
using Octave.UI.Messages.WaterMeterMessages;
using Octave.UI.OctaveService;
using Octave.UI.SystemNotifications;
using Octave.UI.Validation;
using Octave.UI.Validation.ViewModelValidation;
using Octave.WaterMeter.AcamCalibration;
using Octave.WaterMeter.MeterLogic;
using Octave.WaterMeter.MeterLogic.DataObjects;
using System;

namespace Octave.UI.ViewModel.CustomControlsViewModel
{
    /// <summary>
    /// The Fhl set command and the start command act only while IsValid is true; the rules
    /// themselves come from SelfValidate at the end of the class.
    /// </summary>
    public class AcamCalibrationUserControlViewModel : ViewModelValidationBase
    {
        #region Properties
        public RelayCommand FhlGetCommand { get; private set; }
        public RelayCommand FhlSetCommand { get; private set; }
        public RelayCommand StartCalibrationCommand { get; private set; }
        public RelayCommand UserControlUnloadedCommand { get; private set; }
        public RelayCommand UserControlLoadedCommand { get; private set; }

        bool m_fieldDirty;
        public bool FieldDirty
        {
            get { return m_fieldDirty; }
            set
            {
                m_fieldDirty = value;
            }
        }
        #endregion

        #region Property
        /// <summary>
        /// Mirrors SystemRegisters[1] of the current meter; LoadViewModelData reads it in and
        /// FhlSet writes it back.
        /// </summary>
        uint m_fhlUp = 0;
        public uint FhlUp
        {
            get { return m_fhlUp; }
            set
            {
                m_fhlUp = value;
                RaisePropertyChanged(() => FhlUp);
            }
        }

        /// <summary>
        /// Mirrors SystemRegisters[2] of the current meter, paired with FhlUp in both loading and
        /// FhlSet.
        /// </summary>
        uint m_fhlDown = 0;
        public uint FhlDown
        {
            get { return m_fhlDown; }
            set
            {
                m_fhlDown = value;
                RaisePropertyChanged(() => FhlDown);
            }
        }

        /// <summary>
        /// Live values shown as the raw event value divided by 100. AmUp, AmDown, PwrUp and PwrDown
        /// take Agc1, Agc2, Agc3 and Agc4 of each ShortMSI or Full1HzMSI event.
        /// </summary>
        double m_amUp = 0;
        public double AmUp
        {
            get { return m_amUp; }
            set
            {
                m_amUp = value;
                RaisePropertyChanged(() => AmUp);
            }
        }

        double m_amDown = 0;
        public double AmDown
        {
            get { return m_amDown; }
            set
            {
                m_amDown = value;
                RaisePropertyChanged(() => AmDown);
            }
        }

        double m_pwrUp = 0;
        public double PwrUp
        {
            get { return m_pwrUp; }
            set
            {
                m_pwrUp = value;
                RaisePropertyChanged(() => PwrUp);
            }
        }

        double m_pwrDown = 0;
        public double PwrDown
        {
            get { return m_pwrDown; }
            set
            {
                m_pwrDown = value;
                RaisePropertyChanged(() => PwrDown);
            }
        }

        /// <summary>
        /// Editable copy of AcamAdvCnfg.TriggerLevel. It reaches the meter's configuration only
        /// when a calibration starts, and it is reloaded from the meter on data updates and on
        /// unload.
        /// </summary>
        byte m_triggerLevel = 0;
        public byte TriggerLevel
        {
            get { return m_triggerLevel; }
            set
            {
                m_triggerLevel = value;
                RaisePropertyChanged(() => TriggerLevel);
            }
        }

        /// <summary>
        /// The constructor sets this to the whole byte range, 0 to 255, with an empty string as the
        /// third argument.
        /// </summary>
        Limit<byte> m_triggerLevelLimit;
        public Limit<byte> TriggerLevelLimit
        {
            get { return m_triggerLevelLimit; }
            set
            {
                m_triggerLevelLimit = value;
                RaisePropertyChanged(() => TriggerLevelLimit);
            }
        }

        /// <summary>
        /// Per-step results of the current run, null until an event reports that step.
        /// ClearStepsCalibration nulls them at each start and on unload, so a new run never shows
        /// steps left over from the last one.
        /// </summary>
        double? m_amUp1 = null;
        public double? AmUp1
        {
            get { return m_amUp1; }
            set
            {
                m_amUp1 = value;
                RaisePropertyChanged(() => AmUp1);
            }
        }

        double? m_amDown1 = null;
        public double? AmDown1
        {
            get { return m_amDown1; }
            set
            {
                m_amDown1 = value;
                RaisePropertyChanged(() => AmDown1);
            }
        }

        double? m_amUp2 = null;
        public double? AmUp2
        {
            get { return m_amUp2; }
            set
            {
                m_amUp2 = value;
                RaisePropertyChanged(() => AmUp2);
            }
        }

        double? m_amDown2 = null;
        public double? AmDown2
        {
            get { return m_amDown2; }
            set
            {
                m_amDown2 = value;
                RaisePropertyChanged(() => AmDown2);
            }
        }

        double? m_amUp3 = null;
        public double? AmUp3
        {
            get { return m_amUp3; }
            set
            {
                m_amUp3 = value;
                RaisePropertyChanged(() => AmUp3);
            }
        }

        double? m_amDown3 = null;
        public double? AmDown3
        {
            get { return m_amDown3; }
            set
            {
                m_amDown3 = value;
                RaisePropertyChanged(() => AmDown3);
            }
        }

        /// <summary>
        /// The Dif fields hold the change from the previous step (step 1 to 2, or step 2 to 3),
        /// scaled by 1/100 like the step values; there is no Dif for step 1.
        /// </summary>
        double? m_difUp2 = null;
        public double? DifUp2
        {
            get { return m_difUp2; }
            set
            {
                m_difUp2 = value;
                RaisePropertyChanged(() => DifUp2);
            }
        }

        double? m_difUp3 = null;
        public double? DifUp3
        {
            get { return m_difUp3; }
            set
            {
                m_difUp3 = value;
                RaisePropertyChanged(() => DifUp3);
            }
        }

        double? m_difDown2 = null;
        public double? DifDown2
        {
            get { return m_difDown2; }
            set
            {
                m_difDown2 = value;
                RaisePropertyChanged(() => DifDown2);
            }
        }

        double? m_difDown3 = null;
        public double? DifDown3
        {
            get { return m_difDown3; }
            set
            {
                m_difDown3 = value;
                RaisePropertyChanged(() => DifDown3);
            }
        }

        /// <summary>
        /// Progress text such as "2 from 3". It is null until the first clear and an empty string
        /// after it.
        /// </summary>
        string m_stepCalibration = null;
        public string StepCalibration
        {
            get { return m_stepCalibration; }
            set
            {
                m_stepCalibration = value;
                RaisePropertyChanged(() => StepCalibration);
            }
        }

        /// <summary>
        /// Both flags are read from the shared manager on every get, so the view notices a change
        /// only when PropertyChanged is raised for them, which happens in the start and stop
        /// callbacks.
        /// </summary>
        public bool IsNotCalibrating { get { return !IsCalibrating; }  }
        public bool IsCalibrating { get { return IOCContainer.Get<AcamCalibrationManager>().InCalibration; } }

        #endregion

        #region Constructor
        public AcamCalibrationUserControlViewModel() : base()
        {
            InitializeCommands();
            // From here on, data-updated and event messages reach this instance.
            RegisterForMessages();
            TriggerLevelLimit = new Limit<byte>(0, 255, "");
        }

        #endregion

        #region Commands Handling

        private void InitializeCommands()
        {
            FhlGetCommand = new RelayCommand(FhlGet);
            FhlSetCommand = new RelayCommand(FhlSet);
            StartCalibrationCommand = new RelayCommand(StartCalibration);
            UserControlUnloadedCommand = new RelayCommand(UserControlUnloaded);
            UserControlLoadedCommand = new RelayCommand(UserControlLoaded);
        }

        /// <summary>
        /// Only requests the read. FhlUp and FhlDown change only when LoadViewModelData runs on a
        /// data-updated message, not in this method.
        /// </summary>
        private void FhlGet()
        {
            IOCContainer.Get<MeterServiceManager>().GetSonataMeasurementParameters(null, true);
        }

        private void FhlSet()
        {
            if (IsValid)
            {
                var meter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
                // Sends nothing when both values already match the meter, so pressing Set with
                // unchanged values causes no write.
                if (meter.AcamRegisters.SystemRegisters[1] != FhlUp || meter.AcamRegisters.SystemRegisters[2] != FhlDown)
                {
                    // The registers are set on the meter object before
                    // SetSonataMeasurementParameters runs, because that call receives only flags
                    // and no register values.
                    meter.AcamRegisters.SystemRegisters[1] = FhlUp;
                    meter.AcamRegisters.SystemRegisters[2] = FhlDown;
                    IOCContainer.Get<MeterServiceManager>().SetSonataMeasurementParameters(false, true, false);
                }
            }
        }

        /// <summary>
        /// Clears the last run's step values first, so the first event of the new run starts from
        /// empty fields. TriggerLevel is then stored into the meter's AcamAdvCnfg, which is what
        /// the manager receives. The callback refreshes both calibration flags once the manager has
        /// answered.
        /// </summary>
        private void StartCalibration()
        {
            if (IsValid)
            {
                ClearStepsCalibration();
                var meter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
                meter.AcamAdvCnfg.TriggerLevel = TriggerLevel;

                IOCContainer.Get<AcamCalibrationManager>().StartCalibration(meter.AcamAdvCnfg, (pResult) =>
                {
                    RaisePropertyChanged(() => IsNotCalibrating);
                    RaisePropertyChanged(() => IsCalibrating);
                });
            }
        }
       
        /// <summary>
        /// Resets the step display and puts the trigger level back to the meter's stored value,
        /// dropping any unsent edit. This only happens for FsNg meters with an ACAM ASIC.
        /// </summary>
        private void UserControlUnloaded()
        {
            // Step values are cleared for every meter type, before the type check below.
            ClearStepsCalibration();
            var meter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
            // Unlike LoadViewModelData, this accepts only Sonata and not Allegro, so on an Allegro
            // meter an edited TriggerLevel stays as it is after unload.
            if (meter.MeterType != MeterType.Sonata || meter.AsicType != AsicType.ACAM)
            {
                return;
            }
            TriggerLevel = meter.AcamAdvCnfg.TriggerLevel;
        }

        private void UserControlLoaded()
        {

        }

        /// <summary>
        /// Runs on the UI thread because the data-updated message can arrive from another thread.
        /// Fields are loaded only for FsNg or FsLite meters with an ACAM ASIC; other meters keep
        /// their current values.
        /// </summary>
        private void LoadViewModelData()
        {
            // CheckBeginInvokeOnUI runs the lambda at once when already on the UI thread and
            // queues it otherwise, so in that case the fields can change after this method has
            // returned.
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                var meter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
                if ((meter.MeterType != MeterType.Sonata && meter.MeterType != MeterType.Allegro) || meter.AsicType != AsicType.ACAM)
                {
                    return;
                }
                TriggerLevel = meter.AcamAdvCnfg.TriggerLevel;
                // These are the same indices that FhlSet writes, so after a Set and a later data
                // update the fields show what the meter now holds.
                FhlUp = meter.AcamRegisters.SystemRegisters[1];
                FhlDown = meter.AcamRegisters.SystemRegisters[2];
            });
        }

        #endregion
        #region Incoming Message Handling

        /// <summary>
        /// Messenger.Default calls these handlers on the sender's thread, which is why each handler
        /// moves its property updates onto the UI thread.
        /// </summary>
        private void RegisterForMessages()
        {
            Messenger.Default.Register<WaterMeterDataUpdatedMessage>(this, WaterMeterDataUpdatedMessage);
            Messenger.Default.Register<WaterMeterEventReceivedMessage>(this, WaterMeterEventReceivedMessage);
        }

        /// <summary>
        /// Every data update reloads the fields, so an edit to TriggerLevel, FhlUp or FhlDown that
        /// has not been applied is overwritten.
        /// </summary>
        public void WaterMeterDataUpdatedMessage(WaterMeterDataUpdatedMessage pMessage)
        {
            LoadViewModelData();
        }

        public void WaterMeterEventReceivedMessage(WaterMeterEventReceivedMessage pMessage)
        {
            // update stays false for event types the switch does not list, so such events change
            // nothing.
            bool update = false;
            ushort agcUp = 0;
            ushort agcDown = 0;
            ushort pwrUp = 0;
            ushort pwrDown = 0;

            // ShortMSI and Full1HzMSI carry the same four Agc fields and are handled alike.
            // Calibration events go to ReceivedCalibrationEvent and do not touch the live
            // readings.
            switch (pMessage.Event.EventObjectType)
            {
                case EventObjectType.ShortMSI:
                    {
                        update = true;
                        // The cast depends on EventObjectType matching the event's runtime class;
                        // a mismatch throws InvalidCastException.
                        ShortMSIEvent temp = (ShortMSIEvent)pMessage.Event;
                        agcUp = temp.Agc1;
                        agcDown = temp.Agc2;
                        pwrUp = temp.Agc3;
                        pwrDown = temp.Agc4;
                    }
                    break;
                case EventObjectType.Full1HzMSI:
                    {
                        update = true;
                        Full1HzMSIEvent temp = (Full1HzMSIEvent)pMessage.Event;
                        agcUp = temp.Agc1;
                        agcDown = temp.Agc2;
                        pwrUp = temp.Agc3;
                        pwrDown = temp.Agc4;
                    }
                    break;
                case EventObjectType.AcamCalibration:
                    ReceivedCalibrationEvent((AcamCalibrationEvent)pMessage.Event);
                    break;
            }
            if (update)
            {
                UpdateEventACAMValues(agcUp, agcDown, pwrUp, pwrDown);
            }
        }

        /// <summary>
        /// Each raw ushort is divided by 100 on the UI thread; for example, Agc1 = 1234 shows AmUp
        /// as 12.34. The results can only range from 0 to 655.35.
        /// </summary>
        private void UpdateEventACAMValues(ushort amUp, ushort amDown, ushort pwrUp, ushort pwrDown)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                AmUp = amUp / 100.0;
                AmDown = amDown / 100.0;
                PwrUp = pwrUp / 100.0;
                PwrDown = pwrDown / 100.0;
            });
        }

        private void ReceivedCalibrationEvent(AcamCalibrationEvent pAcamCalibrationEvent)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                // The manager is told about every calibration event, whether it succeeded or not,
                // before the result is examined.
                IOCContainer.Get<AcamCalibrationManager>().ReceivedCalibrationEvent();
                if (pAcamCalibrationEvent.Error == ResponseStatus.Success)
                {
                    // Only steps 1 to 3 are shown. A successful event with any other index updates
                    // nothing and does not stop the run, even if Complete is set.
                    if (pAcamCalibrationEvent.Index > 0 && pAcamCalibrationEvent.Index <= 3)
                    {
                        // The total comes from the item count, not a fixed 3; for example, Index 2
                        // with three items gives "2 from 3".
                        StepCalibration = pAcamCalibrationEvent.Index.ToString() + " from " + pAcamCalibrationEvent.AcamAmpItems.Count.ToString();
                        // Step N reads AcamAmpItems[0] through [N-1], so the list must hold at
                        // least Index items or the indexer throws inside the UI callback.
                        if (pAcamCalibrationEvent.Index > 0)
                        {
                            AmUp1 = pAcamCalibrationEvent.AcamAmpItems[0].ValueUp / 100.0;
                            AmDown1 = pAcamCalibrationEvent.AcamAmpItems[0].ValueDown / 100.0;
                        }
                        // Worked example: if step 1 has ValueUp 1500 and step 2 has ValueUp 1620,
                        // then AmUp2 is 16.2 and DifUp2 is (1620 - 1500) / 100 = 1.2.
                        if (pAcamCalibrationEvent.Index >= 2)
                        {
                            AmUp2 = pAcamCalibrationEvent.AcamAmpItems[1].ValueUp / 100.0;
                            AmDown2 = pAcamCalibrationEvent.AcamAmpItems[1].ValueDown / 100.0;
                            DifUp2 = (pAcamCalibrationEvent.AcamAmpItems[1].ValueUp - pAcamCalibrationEvent.AcamAmpItems[0].ValueUp) / 100.0;
                            DifDown2 = (pAcamCalibrationEvent.AcamAmpItems[1].ValueDown - pAcamCalibrationEvent.AcamAmpItems[0].ValueDown) / 100.0;
                        }
                        if (pAcamCalibrationEvent.Index == 3)
                        {
                            AmUp3 = pAcamCalibrationEvent.AcamAmpItems[2].ValueUp / 100.0;
                            AmDown3 = pAcamCalibrationEvent.AcamAmpItems[2].ValueDown / 100.0;
                            DifUp3 = (pAcamCalibrationEvent.AcamAmpItems[2].ValueUp - pAcamCalibrationEvent.AcamAmpItems[1].ValueUp) / 100.0;
                            DifDown3 = (pAcamCalibrationEvent.AcamAmpItems[2].ValueDown - pAcamCalibrationEvent.AcamAmpItems[1].ValueDown) / 100.0;
                        }

                        // Complete only requests the stop; the success notice and the flag refresh
                        // wait for the manager's callback.
                        if (pAcamCalibrationEvent.Complete)
                        {
                            IOCContainer.Get<AcamCalibrationManager>().StopCalibration((pResult) =>
                            {
                                SystemNotification.ShowInfo("ACAM Calibration Success");
                                RaisePropertyChanged(() => IsNotCalibrating);
                                RaisePropertyChanged(() => IsCalibrating);
                            });
                        }
                    }
                }
                else // if not status success - stop calibration
                {

                    // Any status other than Success stops the run without a notification and
                    // leaves the step values shown so far.
                    IOCContainer.Get<AcamCalibrationManager>().StopCalibration((pResult) =>
                    {
                        RaisePropertyChanged(() => IsNotCalibrating);
                        RaisePropertyChanged(() => IsCalibrating);
                    });
                }
            });
        }

        /// <summary>
        /// Nulls all ten step fields and blanks the progress text; StartCalibration and
        /// UserControlUnloaded both depend on it to hide earlier results.
        /// </summary>
        private void ClearStepsCalibration()
        {
            AmUp1 = null;
            AmDown1 = null;
            AmUp2 = null;
            AmDown2 = null;
            DifUp2 = null;
            DifDown2 = null;
            AmUp3 = null;
            AmDown3 = null;
            DifUp3 = null;
            DifDown3 = null;

            StepCalibration = "";
        }
        #endregion

        public override ValidationResult SelfValidate()
        {
            // Runs AcamCalibUserControlViewModelValidator against this instance and returns its
            // result unchanged.
            return ValidationHelper.Validate<AcamCalibUserControlViewModelValidator, AcamCalibrationUserControlViewModel>(this);
        }
    }
}

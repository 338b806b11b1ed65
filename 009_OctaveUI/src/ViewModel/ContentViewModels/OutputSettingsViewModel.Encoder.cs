/*
 * Exposes the encoder part of the output settings screen as bindable properties. LoadViewModelData
 * runs once per instance and hands the actual filling to LoadOutputSettings on the UI dispatcher.
 * SelectedOutputType and SelectedEncoderModeType accept only values that match what the current
 * meter reports, then refresh dependent lists and visibility groups. Most editable setters store
 * the value, call Dirty() and raise a change notification. Choosing the backward format disables a
 * group of fields, overwrites them with EncoderConfig backward defaults and drops Forward from the
 * counter types; any other format re-enables them and puts Forward back first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight.Threading;
using Octave.WaterMeter.MeterLogic.DataObjects;
using Octave.UI.IOC;
using WaterMeter.Validation.Limits;
using Octave.UI.OctaveService;
using Octave.UI.Messages.WaterMeterMessages;

namespace Octave.UI.ViewModel.ContentViewModels
{
    public sealed partial class OutputSettingsViewModel : ContentViewModelBase
    {
        public override void LoadViewModelData()
        {
            // Loading runs only once per instance. Later calls return here, so LoadOutputSettings cannot run
            // twice or overwrite values the user has already edited.
            if (m_loadModel) return;
            // The flag is set before the base load runs, so a nested call to LoadViewModelData
            // made while the base load is running also returns early.
            m_loadModel = true;
            base.LoadViewModelData();
            // LoadOutputSettings is queued on the UI dispatcher, or runs at once if already on it. It may
            // therefore finish after this method returns, so bound collections must not be assumed
            // filled yet.
            DispatcherHelper.CheckBeginInvokeOnUI(LoadOutputSettings);
        }

        /// <summary>
        /// Only forwards to the base handler; nothing encoder-specific reacts to meter data updates
        /// here.
        /// </summary>
        public override void WaterMeterDataUpdatedMessage(WaterMeterDataUpdatedMessage pMessage)
        {
            base.WaterMeterDataUpdatedMessage(pMessage);
        }
        #region Properties

        public override bool WaitCursorOnLoad => true;
        
        public ObservableCollection<OutputType> OutputTypes
        {
            get => m_outputTypes;
            set
            {
                m_outputTypes = value;
                RaisePropertyChanged(() => OutputTypes);
            }
        }

        /// <summary>
        /// Bound output type; the setter drives the re-initialisation of resolution lists and all
        /// visibility groups.
        /// </summary>
        public OutputType SelectedOutputType
        {
            get => m_selectedOutputType;

            set
            {
                // A value is ignored unless it equals the communication mode of the current meter,
                // so the selection can only mirror the device. On rejection nothing is stored and
                // no notification is raised.
                if (IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter()
                        .CommunicationMode.Mode != value)
                    return;
                // The field is assigned and announced before the Init and Update calls below, so
                // anything they read from SelectedOutputType already sees the new type.
                m_selectedOutputType = value;
                RaisePropertyChanged(() => SelectedOutputType);
                InitResolution();
                InitPulsesResolution(m_selectedPulseUnit);
                // refresh selected model
                RaisePropertyChanged(()=> ResolutionValues);
                RaisePropertyChanged(() => ModbusPollingPeriodLimit);
                UpdateOutputViewsVisibility();
                UpdateEncoderViewsVisibility();
                UpdateModbusViewsVisibility();
                UpdateMbusViewsVisibility();
                UpdatePulsesAndQ420ViewsVisibility();
                RaisePropertyChanged(() => PulsesResolutionValues);
                // EncoderModeTypes is re-announced because its getter filters on
                // SelectedOutputType.
                RaisePropertyChanged(() => EncoderModeTypes);
            }
        }

        public ObservableCollection<EncoderModeType> EncoderModeTypes
        {
            get
            {
                // For Encoder output on a device of 4_02_26 or newer, PulseOnly and EncoderPulses
                // are filtered out. For example, Encoder on 4_02_26 gets the list without those
                // two, while an older device or another output type gets the full list.
                if (SelectedOutputType == OutputType.Encoder
                    && DeviceVersion >= DeviceVersion.OctaveVersion_4_02_26)
                {
                    // A new collection is built on each read in this case, so items added to or
                    // removed from it never reach m_encoderModeTypes.
                    return new ObservableCollection<EncoderModeType>(m_encoderModeTypes.Where(x=> x != EncoderModeType.PulseOnly &&
                                                                                                   x != EncoderModeType.EncoderPulses));
                }

                // In every other case the backing collection itself is returned.
                return m_encoderModeTypes;
            }

            set
            {
                m_encoderModeTypes = value;
                RaisePropertyChanged(() => EncoderModeTypes);
            }
        }

        public EncoderModeType SelectedEncoderModeType
        {
            get => m_selectedEncoderModeType;

            set
            {
                // The meter is fetched once and both its plain and extended encoder modes are
                // checked.
                var currentMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
                // The value is accepted if it matches either interface's mode; otherwise the
                // setter returns without storing, notifying or calling Dirty.
                if (currentMeter.EncoderInterface.EncoderMode.EncoderModeType != value
                    && currentMeter.EncoderExtInterface.EncoderExtMode.EncoderModeType != value)
                {
                    return;
                }
                m_selectedEncoderModeType = value;
                RaisePropertyChanged(() => SelectedEncoderModeType);
                // Unlike most setters here, this one only refreshes encoder visibility and does
                // not call Dirty.
                UpdateEncoderViewsVisibility();
            }
        }


        /// <summary>
        /// False only for devices from 4_02_26 up to but not including 4_02_95; true for older
        /// devices and for 4_02_95 and later.
        /// </summary>
        public bool IsEncoderConfigurationVolumeUnit => !(DeviceVersion >= DeviceVersion.OctaveVersion_4_02_26 &&
                                                          DeviceVersion < DeviceVersion.OctaveVersion_4_02_95);

        /// <summary>
        /// Same version window as IsEncoderConfigurationVolumeUnit, applied to the extended
        /// encoder.
        /// </summary>
        public bool IsExEncoderConfigurationVolumeUnit => !(DeviceVersion >= DeviceVersion.OctaveVersion_4_02_26 &&
                                                            DeviceVersion < DeviceVersion.OctaveVersion_4_02_95);

        public ModulePulseMode SelectedEncoderPulseMode
        {
            get => m_selectedEncoderPulseMode;

            set
            {
                m_selectedEncoderPulseMode = value;
                Dirty();
                RaisePropertyChanged(() => SelectedEncoderPulseMode);
            }
        }

        /// <summary>
        /// Encoder pulse volume unit; changing it rebuilds the resolution choices and the pulse
        /// width limits.
        /// </summary>
        public ModulVolumeUnit SelectedEncoderPulseUnit
        {
            get => m_selectedEncoderPulseUnit;

            set
            {
                m_selectedEncoderPulseUnit = value;
                Dirty();
                // The resolution list is rebuilt for the new unit before the width limits are
                // recomputed from the unit and the current SelectedResolution.
                InitEncoderPulsesResolution(m_selectedEncoderPulseUnit);
                UpdateEncoderPulseWidthLimits(m_selectedEncoderPulseUnit, SelectedResolution);
                // HighWidth is re-announced after the limits change so its bound field is re-read
                // against them.
                RaisePropertyChanged(() => HighWidth);
                RaisePropertyChanged(() => SelectedEncoderPulseUnit);
            }
        }

        public Resolution SelectedResolution
        {
            get => m_selectedResolution;

            set
            {
                m_selectedResolution = value;
                Dirty();
                // Uses the current encoder pulse unit with the new resolution, the mirror of the
                // unit setter, so either change keeps the width limits in step.
                UpdateEncoderPulseWidthLimits(SelectedEncoderPulseUnit, m_selectedResolution);
                RaisePropertyChanged(() => HighWidth);
                RaisePropertyChanged(() => SelectedResolution);
            }
        }

        public ObservableCollection<Resolution> EncoderPulsesResolutionValues
        {
            get => m_encoderPulsesResolutionValues;

            set
            {
                m_encoderPulsesResolutionValues = value;
                RaisePropertyChanged(() => EncoderPulsesResolutionValues);
            }
        }

        // amr
        public string AmrSerialNumber
        {
            get => m_amrSerialNumber;
            set
            {
                m_amrSerialNumber = value;
                Dirty();
                RaisePropertyChanged(() => AmrSerialNumber);
            }
        }

        // extended
        public DisplayUnit SelectedEncoderUnits
        {
            get => m_selectedEncoderUnits;

            set
            {
                m_selectedEncoderUnits = value;
                Dirty();
                RaisePropertyChanged(() => SelectedEncoderUnits);
            }
        }

        #region Backward encoder configuration

        // external power
        public ObservableCollection<ExternalPower> ExternalPowerValues
        {
            get => m_externalPowerValues;
            set
            {
                m_externalPowerValues = value;
                RaisePropertyChanged(() => ExternalPowerValues);
            }
        }

        /// <summary>
        /// Selected external power option, chosen from ExternalPowerValues.
        /// </summary>
        public ExternalPower SelectedExternalPower
        {
            get => m_selectedExternalPower;
            set
            {
                m_selectedExternalPower = value;
                Dirty();
                RaisePropertyChanged(() => SelectedExternalPower);
            }
        }

        // format
        public ObservableCollection<Format> FormatValues
        {
            get => m_formatValues;
            set
            {
                m_formatValues = value;
                RaisePropertyChanged(() => FormatValues);
            }
        }

        /// <summary>
        /// Selecting a format also switches which backward-mode fields are editable and may change
        /// the counter type list.
        /// </summary>
        public Format SelectedFormat
        {
            get => m_selectedFormat;

            set
            {
                m_selectedFormat = value;
                Dirty();
                RaisePropertyChanged(() => SelectedFormat);
                if (value == Format.Back)
                {
                    // 2W pulse width configurable while encoder enabled same as backward 
                    W2PulseWidthEnabled = true;

                    // backward not configurable properties
                    ExternalPowerEnabled = false;
                    W2ClockFreqEnabled = false;
                    VsenseThresholdEnabled = false;
                    BatteryAccThresholdEnabled = false;
                    PointPositionEnabled = false;
                    ManufacturerEnabled = false;
                    SendFlagsEnabled = false;
                    FlowTypeEnabled = false;
                    AlarmsEnabled = false;
                    // update backward not configurable as defaults
                    var config = EncoderConfig.GetBackwardValues();
                    // Defaults are assigned through the properties rather than the fields, so each
                    // one also calls Dirty and raises its own notification.
                    TPOR = config.TPOR;
                    W2ClockFreq = config.Clock2WFreq;
                    W2PulseWidth = config.Pulse2WWidth;
                    VSenseThreshold = config.FvSenseThreshold;
                    BatteryAccThreshold = config.BatteryAccessThreshold;
                    PointPosition = config.PointPosition;
                    NumberOfDigits = config.NumOfDigits;
                    // Manufacturer and flow type are also reset to the backward defaults, while
                    // their pickers stay disabled.
                    SelectedManufacturer = config.ManufacturerID;
                    SelectedFlowType = config.FlowType;
                    // The packed UISendFlags value is split into the four check boxes with
                    // HasFlag, one bit each.
                    AlarmSelected = config.UISendFlags.HasFlag(SendFlags.Alarm);
                    UnitSelected = config.UISendFlags.HasFlag(SendFlags.Unit);
                    FlowSelected = config.UISendFlags.HasFlag(SendFlags.Flow);
                    VolumeSelected = config.UISendFlags.HasFlag(SendFlags.Volume);
                    // Remove just returns false when Forward is already gone, so choosing Back
                    // again leaves the list as it is.
                    CounterTypeValues.Remove(CounterType.Forward);
                    // If Forward was selected it no longer exists in the list, so the selection
                    // moves to Backward to stay valid.
                    if (SelectedCounterType == CounterType.Forward)
                    {
                        SelectedCounterType = CounterType.Backward;
                    }
                }
                else
                {
                    // Any format other than Back makes every field that Back locked editable
                    // again; the values written by Back are kept.
                    ExternalPowerEnabled = true;
                    W2ClockFreqEnabled = true;
                    W2PulseWidthEnabled = true;
                    VsenseThresholdEnabled = true;
                    BatteryAccThresholdEnabled = true;
                    PointPositionEnabled = true;
                    ManufacturerEnabled = true;
                    SendFlagsEnabled = true;
                    FlowTypeEnabled = true;
                    AlarmsEnabled = true;

                    // Back removes Forward, so Forward is put back at index 0 only when the first
                    // entry is something else. This keeps Forward first in the list.
                    if (CounterTypeValues[0] != CounterType.Forward)
                    {
                        // add forward type
                        CounterTypeValues.Insert(0, CounterType.Forward);
                    }
                }

                // Validation runs last, after every field, flag and the counter type have reached
                // their final values for this format.
                SelfValidate();
            }
        }

        /// <summary>
        /// Decimal point position; it is one of the values Back overwrites from the backward
        /// defaults.
        /// </summary>
        public byte PointPosition
        {
            get => m_pointPosition;

            set
            {
                m_pointPosition = value;
                Dirty();
                RaisePropertyChanged(()=>PointPosition);
            }
        }

        /// <summary>
        /// Digit count; its allowed range is published separately through NumberOfDigitsLimit.
        /// </summary>
        public byte NumberOfDigits
        {
            get => m_numberOfDigits;

            set
            {
                m_numberOfDigits = value;
                Dirty();
                RaisePropertyChanged(()=>NumberOfDigits);
            }
        }

        /// <summary>
        /// Limit setters only store and notify; they do not call Dirty because they are bounds, not
        /// edited values.
        /// </summary>
        public Limit<byte> NumberOfDigitsLimit
        {
            get => m_numberOfDigitsLimit;
            set
            {
                m_numberOfDigitsLimit = value;
                RaisePropertyChanged(() => NumberOfDigitsLimit);
            }
        }

        /// <summary>
        /// Encoder pulse high width; the unit and resolution setters re-announce it when its limits
        /// change.
        /// </summary>
        public ushort HighWidth
        {
            get => m_highWidth;
            set
            {
                m_highWidth = value;
                Dirty();
                RaisePropertyChanged(()=>HighWidth);
            }
        }

        /// <summary>
        /// Bounds for HighWidth; the unit and resolution setters call UpdateEncoderPulseWidthLimits
        /// with the current unit and resolution.
        /// </summary>
        public Limit<ushort> HighWidthLimit
        {
            get => m_highWidthLimit;
            set
            {
                m_highWidthLimit = value;
                RaisePropertyChanged(()=>HighWidthLimit);
            }
        }

        /// <summary>
        /// Backward mode overwrites this with config.TPOR; its bounds are in TPORLimit.
        /// </summary>
        public short TPOR
        {
            get => m_tpor;
            set
            {
                m_tpor = value;
                Dirty();
                RaisePropertyChanged(()=> TPOR);
            }
        }

        public Limit<short> TPORLimit
        {
            get => m_tporLimit;
            set
            {
                m_tporLimit = value;
                RaisePropertyChanged(() => TPORLimit);
            }
        }

        //2W clock
        public byte W2ClockFreq
        {
            // Not editable in Back format; it is then reset to the backward clock frequency.
            get => m_w2ClockFreq;

            set
            {
                m_w2ClockFreq = value;
                Dirty();
                RaisePropertyChanged(()=> W2ClockFreq);
            }
        }

        // 2W pulse width
        public short W2PulseWidth
        {
            // Stays editable in Back format; it is still reset to the backward default when Back
            // is chosen.
            get => m_w2PulseWidth;

            set
            {
                m_w2PulseWidth = value;
                Dirty();
                RaisePropertyChanged(() => W2PulseWidth);
            }
        }

        public Limit<short> W2PulseWidthLimit
        {
            get => m_w2PulseWidthLimit;
            set
            {
                m_w2PulseWidthLimit = value;
                RaisePropertyChanged(()=> W2PulseWidthLimit);
            }
        }

        // 2W V-SENSE Threshold
        public float VSenseThreshold
        {
            // Reset to the backward FvSenseThreshold when Back is chosen, and then disabled.
            get => m_vSenseThreshold;
            set
            {
                m_vSenseThreshold = value;
                Dirty();
                RaisePropertyChanged(()=>VSenseThreshold);
            }
        }
        
        // 2W BatteryAccessThreshold
        public ushort BatteryAccThreshold
        {
            // Reset to the backward BatteryAccessThreshold when Back is chosen, and then disabled.
            get => m_batteryAccThreshold;

            set
            {
                m_batteryAccThreshold = value;
                Dirty();
                RaisePropertyChanged(()=> BatteryAccThreshold);
            }
        }

        // manufacturer ID
        public ObservableCollection<Manufacturer> ManufacturerValues
        {
            get => m_manufacturerValues;
            set
            {
                m_manufacturerValues = value;
                RaisePropertyChanged(()=>ManufacturerValues);
            }
        }

        public Manufacturer SelectedManufacturer
        {
            get => m_selectedManufacturer;

            set
            {
                m_selectedManufacturer = value;
                Dirty();
                RaisePropertyChanged(()=> SelectedManufacturer);
            }
        }

        // flow type
        public ObservableCollection<FlowType> FlowTypeValues
        {
            get => m_flowTypeValues;
            set
            {
                m_flowTypeValues = value;
                RaisePropertyChanged(()=>FlowTypeValues);
            }
        }

        public FlowType SelectedFlowType
        {
            get => m_selectedFlowType;
            set
            {
                m_selectedFlowType = value;
                Dirty();
                RaisePropertyChanged(()=> SelectedFlowType);
            }
        }

        // send flags
        public bool AlarmSelected
        {
            // Alarm, unit, flow and volume check boxes together mirror the SendFlags bits; in Back
            // format they are loaded from the defaults and disabled.
            get => m_alarmSelected;
            set
            {
                m_alarmSelected = value;
                Dirty();
                RaisePropertyChanged(()=> AlarmSelected);
            }
        }

        public bool UnitSelected
        {
            get => m_unitSelected;
            set
            {
                m_unitSelected = value;
                Dirty();
                RaisePropertyChanged(()=>UnitSelected);
            }
        }

        public bool FlowSelected
        {
            get => m_flowSelected;
            set
            {
                m_flowSelected = value;
                Dirty();
                RaisePropertyChanged(()=> FlowSelected);
            }
        }

        public bool VolumeSelected
        {
            get => m_volumeSelected;
            set
            {
                m_volumeSelected = value;
                Dirty();
                RaisePropertyChanged(()=> VolumeSelected);
            }
        }

        // counter type
        public ObservableCollection<CounterType> CounterTypeValues
        {
            // Shared list that SelectedFormat edits directly with Remove and Insert, so bound
            // pickers see the change without a new collection.
            get => m_counterTypeValues;
            set
            {
                m_counterTypeValues = value;
                RaisePropertyChanged(()=>CounterTypeValues);
            }
        }

        public CounterType SelectedCounterType
        {
            get => m_selectedCounterType;
            set
            {
                // Plain store; SelectedFormat relies on this setter to move the selection from
                // Forward to Backward.
                m_selectedCounterType = value;
                Dirty();
                RaisePropertyChanged(()=> SelectedCounterType);
            }
        }
        #endregion

        #region Ex encoder

        // update mode
        public UpdateMode SelectedUpdateMode
        {
            get => m_selectedUpdateMode;

            set
            {
                m_selectedUpdateMode = value;
                Dirty();
                // FirstTime and SecondTime are re-announced because the update mode changes which
                // of them apply.
                RaisePropertyChanged(() => SelectedUpdateMode);
                RaisePropertyChanged(() => FirstTime);
                RaisePropertyChanged(() => SecondTime);
                // Once shows only the first time, Period only the period, and Twice both times;
                // any other mode leaves visibility as it was.
                switch (value)
                {
                    case UpdateMode.Once:
                        FirstAlarmVisible = true;
                        SecondAlarmVisible = false;
                        PeriodAlarmVisible = false;
                        break;
                    case UpdateMode.Period:
                        FirstAlarmVisible = false;
                        SecondAlarmVisible = false;
                        PeriodAlarmVisible = true;
                        break;
                    case UpdateMode.Twice:
                        FirstAlarmVisible = true;
                        SecondAlarmVisible = true;
                        PeriodAlarmVisible = false;
                        break;
                }
            }
        }

        public DateTime FirstTime
        {
            get => m_firstTime;

            set
            {
                // Each time setter announces both times so that bindings or validation relating
                // FirstTime and SecondTime refresh together.
                m_firstTime = value;
                Dirty();
                RaisePropertyChanged(() => FirstTime);
                RaisePropertyChanged(() => SecondTime);

            }
        }

        public DateTime SecondTime
        {
            get => m_secondTime;

            set
            {
                // The mirror of FirstTime: it stores, marks dirty and announces both times.
                m_secondTime = value;
                Dirty();
                RaisePropertyChanged(() => SecondTime);
                RaisePropertyChanged(() => FirstTime);
            }
        }

        public byte InMinutes
        {
            get => m_inMinutes;

            set
            {
                // Minutes value for the update schedule; its bounds are in InMinutesLimit.
                m_inMinutes = value;
                Dirty();
                RaisePropertyChanged(() => InMinutes);
            }
        }

        public Limit<byte> InMinutesLimit
        {
            get => m_inMinutesLimit;
            set
            {
                m_inMinutesLimit = value;
                RaisePropertyChanged(() => InMinutesLimit);
            }
        }

        // ext resolution
        public Resolution SelectedParametersResolution
        {
            get => m_selectedParametersResolution;

            set
            {
                // After storing, the extended encoder digit limit is recomputed for this
                // resolution and ExtEncNumberOfDigits is re-announced so its field is re-read.
                m_selectedParametersResolution = value;
                Dirty();
                RaisePropertyChanged(() => SelectedParametersResolution);
                UpdateExtEncNumberOfDigitsLimit();
                RaisePropertyChanged(() => ExtEncNumberOfDigits);
            }
        }
        

        // alarms
        public bool MeasurementFailSelected
        {
            // Each alarm check box is independent: each one stores its own flag, marks dirty and
            // notifies only itself.
            get => m_measurementFailSelected;
            set
            {
                m_measurementFailSelected = value;
                Dirty();
                RaisePropertyChanged(() => MeasurementFailSelected);
            }
        }

        public bool LowBatterySelected
        {
            get => m_lowBatterySelected;
            set
            {
                m_lowBatterySelected = value;
                Dirty();
                RaisePropertyChanged(() => LowBatterySelected);
            }
        }

        public bool TamperDetectionSelected
        {
            get => m_tamperDetectionSelected;
            set
            {
                m_tamperDetectionSelected = value;
                Dirty();
                RaisePropertyChanged(() => TamperDetectionSelected);
            }
        }
        #endregion
        #endregion
    }
}

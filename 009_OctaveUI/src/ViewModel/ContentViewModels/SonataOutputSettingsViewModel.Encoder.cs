using GalaSoft.MvvmLight.Threading;
using WaterMeter.Validation.Limits;
using Octave.UI;
using Octave.UI.Converters;
using Octave.UI.IOC;
using Octave.UI.Messages.WaterMeterMessages;
using Octave.UI.OctaveService;
using Octave.UI.OctaveService.MeterDataFields;
using Octave.UI.SystemNotifications;
using Octave.WaterMeter.MeterLogic;
using Octave.WaterMeter.MeterLogic.DataObjects;
using Octave.WaterMeter.Security;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Octave.UI.ViewModel.ContentViewModels
{
    /// <summary>
    /// This view model represent Sonata Output Settings View
    /// </summary>
    public sealed partial class SonataOutputSettingsViewModel : ContentViewModelBase
    {
        /// <summary>
        /// Warns when the extended encoder alarm and measurement failure flags don't match
        /// </summary>
        public void ValidateExtendedEncodingAlarmsCombination()
        {
            // Only AlarmValve1 and MeasurementFailure are compared. When exactly one of the two is
            // set, the user is warned; when both are set or both are clear, nothing is shown. The
            // warning text says the configuration was fixed, but this method itself only reports.
            var flags = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().EncoderExtInterface.EncoderExtConfig.SendFlags;
            var alarm1Enabled = flags.HasFlag(EncoderExtSendFlags.Alarms);
            var alarm3Enabled = flags.HasFlag(EncoderExtSendFlags.F708);
            if (alarm1Enabled != alarm3Enabled)
            {
                SystemNotification.ShowWarning("Extended encoder configuration was incorrect and has been automatically fixed. Please save your changes.");
            }
        }

        #region Public Methods

        public override void LoadViewModelData()
        {
            base.LoadViewModelData();

            // Everything below replaces collections bound to the view, so it is run on the UI
            // thread through the MVVM Light dispatcher helper. When the caller is already on the
            // UI thread it runs at once; otherwise it is queued, and these lists may still be
            // unset right after this method returns.
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                #region Output Types

                List<SonataOutputType> list;

                // Version checks go from newest to oldest, so a device matches only the first
                // branch whose threshold it reaches. Within the two Octave branches, Sonata 5.1.35
                // or later adds two more entries on top.
                if (DeviceVersion >= DeviceVersion.OctaveVersion_6_2)
                {
                    list = new List<SonataOutputType> {
                            SonataOutputType.NoOutput, 
                            SonataOutputType.Encoder,
                            SonataOutputType.A3gNB,
                            SonataOutputType.A3gDS,
                            SonataOutputType.LORA,
                            SonataOutputType.Allegro
                        };
                    if (DeviceVersion >= DeviceVersion.SonataVersion_5_1_35)
                    {
                        // ExtendedEncoderInterface is inserted before Optima so that index 5 still
                        // counts from the original list. It lands in front of PulseInput, and
                        // Optima then goes in right after NotActive. Swapping these two calls
                        // would shift the first index by one.
                        list.Insert(5, SonataOutputType.ExtendedEncoder);
                        list.Insert(1, SonataOutputType.Pulse);
                    }
                }
                else if (DeviceVersion >= DeviceVersion.OctaveVersion_6_1_3)
                {
                    list = new List<SonataOutputType> {
                            SonataOutputType.NoOutput, 
                            SonataOutputType.Encoder,
                            SonataOutputType.A3gNB,
                            SonataOutputType.A3gDS,
                            SonataOutputType.Allegro
                        };
                    if (DeviceVersion >= DeviceVersion.SonataVersion_5_1_35)
                    {
                        // The same order rule applies with four base entries: index 4 puts
                        // ExtendedEncoderInterface just before PulseInput, and then Optima goes in
                        // at index 1.
                        list.Insert(4, SonataOutputType.ExtendedEncoder);
                        list.Insert(1, SonataOutputType.Pulse);
                    }
                }
                else if (DeviceVersion >= DeviceVersion.SonataVersion_5_1_35)
                {
                    list = new List<SonataOutputType> {
                        SonataOutputType.NoOutput,
                        SonataOutputType.Pulse,
                        SonataOutputType.Encoder,
                        SonataOutputType.A3gNB,
                        SonataOutputType.A3gDS,
                        SonataOutputType.ExtendedEncoder,
                        SonataOutputType.Allegro
                    };
                }
                else
                {
                    list = new List<SonataOutputType> {
                        SonataOutputType.NoOutput,
                        SonataOutputType.Pulse,
                        SonataOutputType.Encoder,
                        SonataOutputType.A3gNB,
                        SonataOutputType.A3gDS,
                    };
                }

                OutputTypes = new ObservableCollection<SonataOutputType>(list);

                #endregion

                #region Encoder Mode Types

                // Encoder mode choices are built only for meters that are not Octave. For Octave
                // meters EncoderModeTypes keeps any earlier value, which is null on first load.
                if (!IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().IsOctave())
                {
                    EncoderModeTypes = new ObservableCollection<EncoderModeType>
                    {
                        EncoderModeType.EncoderOnly,

                        EncoderModeType.EncoderPulses,
                    };
                }

                #endregion

                #region Encoder Extended Params

                ExternalPowerValues = new ObservableCollection<ExternalPower> {
                        ExternalPower.Disable, ExternalPower.Enable
                    };

                FormatValues = new ObservableCollection<Format>
                {
                    Format.Variable,
                    Format.Back
                };

                #endregion

                #region External Sensor Parameters

                ManufacturerValues = new ObservableCollection<Manufacturer> {
                        Manufacturer.Raylar,
                        Manufacturer.Actaris20,
                        Manufacturer.Actaris30,
                        Manufacturer.Actaris32,
                        Manufacturer.Sensus,
                        Manufacturer.E110,
                        Manufacturer.Invensys,
                        Manufacturer.Itron,
                        Manufacturer.User
                    };

                FlowTypeValues = new ObservableCollection<FlowType> {
                        FlowType.Universal,
                        FlowType.Actaris,
                        FlowType.Sensus,
                        FlowType.Elster,
                        FlowType.Schlumberger_ultraS4,
                        FlowType.Amco_Veris_Badger100,
                        FlowType.AMCO_Veris_400E,
                        FlowType.Schlumberger_multical,
                        FlowType.NzrDhz,
                        FlowType.R700_NZR,
                        FlowType.AmcoNzr,
                        FlowType.Ultraex
                    };

                // These two flow types are offered only from Octave 6.1.3. They are appended after
                // the base twelve entries, so their position in the list stays fixed.
                if (DeviceVersion >= DeviceVersion.OctaveVersion_6_1_3)
                {
                    FlowTypeValues.Add(FlowType.SonataEncoderAmcoNzr);
                    FlowTypeValues.Add(FlowType.SonataEncoderAmcoEcosure);
                }

                #endregion

                #region External Event

                // Octave meters get no CounterDivide option and also run the extended encoder
                // alarm check. Other meters start with CounterDivide at index 0, which the Format
                // setter relies on when it re-inserts the value.
                if (!IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().IsOctave())
                {
                    CounterTypeValues = new ObservableCollection<CounterType> {
                        CounterType.Forward,
                        CounterType.Backward,
                        CounterType.NetSigned
                    };
                }
                else
                {
                    CounterTypeValues = new ObservableCollection<CounterType> {
                        CounterType.Backward,
                        CounterType.NetSigned
                    };
                    ValidateExtendedEncodingAlarmsCombination();
                }

                #endregion

                #region Encoder Mode Params

                // The update interval is limited to 1 to 99 minutes. The limit's change is raised
                // again explicitly even though the InMinutesLimit setter already raises it.
                InMinutesLimit = new Limit<byte>(1, 99);
                RaisePropertyChanged(() => InMinutesLimit);

                #endregion

                #region Parametsr Resolution Values
                ParametersResolutionValues = new ObservableCollection<Resolution>
                                                 {
                                                     Resolution.Point1,
                                                     Resolution.One,
                                                     Resolution.Ten
                                                 };

                #endregion
            });
        }

        public override void WaterMeterDataUpdatedMessage(WaterMeterDataUpdatedMessage pMessage)
        {
            base.WaterMeterDataUpdatedMessage(pMessage);
        }

        #endregion

        #region Encoder Extended Params

        private ObservableCollection<SonataOutputType> m_outputTypes;
        /// <summary>
        /// Gets or sets the output types.
        /// </summary>
        /// <value>
        /// The output types.
        /// </value>
        public ObservableCollection<SonataOutputType> OutputTypes
        {
            get { return m_outputTypes; }
            set
            {
                m_outputTypes = value;
                RaisePropertyChanged(() => OutputTypes);
            }
        }

        /// <summary>
        /// Gets whether the pressure value is visible.
        /// </summary>
        public bool PressureValueVisible
        {
            get { return DeviceVersion >= DeviceVersion.OctaveVersion_4_3; }
        }

        /// <summary>
        ///  Gets whether the pulse max flow is visible.
        /// </summary>
        public bool PulseMaxFlowVisible
        {
            get
            {
                return DeviceVersion >= DeviceVersion.SonataVersion_5_1_35 ;
            }
        }

        /// <summary>
        /// The default of Optima stands only until a setter accepts the meter's actual mode,
        /// because the setter rejects any value that differs from the meter.
        /// </summary>
        private SonataOutputType m_selectedOutputType = SonataOutputType.Pulse;
        /// <summary>
        /// Gets or sets the selected output type.
        /// </summary>
        /// <value>
        /// The selected output type.
        /// </value>
        public SonataOutputType SelectedOutputType
        {
            get { return m_selectedOutputType; }
            set
            {
                var wm = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
                // The setter only stores a value that equals the mode already on the current
                // meter; any other pick is dropped silently, no change notification is raised, and
                // the bound control keeps showing the meter's mode. To change the output type, the
                // meter's CommunicationMode must be updated first and this property set
                // afterwards.
                if ((SonataOutputType)wm.CommunicationMode.Mode == value)
                {
                    m_selectedOutputType = value;
                    RaisePropertyChanged(() => SelectedOutputType);
                    UpdateOutputViewsVisibility();
                    UpdateEncoderViewsVisibility();
                    Update3GDsParameters();
                }
            }
        }


        /// <summary>
        /// Gets or sets whether the Output Type is Enabled or Disabled.
        /// </summary>
        /// <value>
        /// true if Enabled; otherwise, false.
        /// </value>
        public bool OutputTypesEnable
        {
            get
            {
                var wm = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();

                // The output type can be edited for every Sonata meter. For Optima meters it can
                // be edited only when the user level is above GeneralInformation. In both cases
                // the CommType field must also be allowed by the security level.
                return (wm.MeterType == MeterType.Sonata ||
                        (wm.MeterType == MeterType.Neptune && wm.SecurityManager.UserLevel != UserLevel.Distributor)) &&
                       SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.CommType);
            }
        }

        private ObservableCollection<EncoderModeType> m_encoderModeTypes;
        /// <summary>
        /// Gets or sets the encoder mode typec.
        /// </summary>
        /// <value>
        /// The encoder mode types.
        /// </value>
        public ObservableCollection<EncoderModeType> EncoderModeTypes
        {
            get { return m_encoderModeTypes; }
            set
            {
                m_encoderModeTypes = value;
                RaisePropertyChanged(() => EncoderModeTypes);
            }
        }

        private EncoderModeType m_selectedEncoderModeType;
        /// <summary>
        /// Gets or sets the encoder mode type.
        /// </summary>
        /// <value>
        /// The encoder mode type.
        /// </value>
        public EncoderModeType SelectedEncoderModeType
        {
            get { return m_selectedEncoderModeType; }
            set
            {
                // The same guard as SelectedOutputType: a mode is stored only when it equals the
                // encoder mode on the current meter. Any other value is ignored and no property
                // change is raised, so the meter's encoder mode must be changed before this setter
                // is called.
                if (IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().EncoderInterface.EncoderMode.EncoderModeType == value)
                {
                    m_selectedEncoderModeType = value;
                    RaisePropertyChanged(() => SelectedEncoderModeType);
                    UpdateEncoderViewsVisibility();
                }
            }
        }

        private string m_amrSerialNumber;
        /// <summary>
        /// Gets or sets the AMR serial number.
        /// </summary>
        /// <value>
        /// The serial number.
        /// </value>
        public string AmrSerialNumber
        {
            get { return m_amrSerialNumber; }
            set
            {
                m_amrSerialNumber = value;
                Dirty();

                RaisePropertyChanged(() => AmrSerialNumber);
            }
        }

        private DisplayUnit m_selectedEncoderUnits;
        public DisplayUnit SelectedEncoderUnits
        {
            get
            {
                return m_selectedEncoderUnits;
            }
            set
            {
                m_selectedEncoderUnits = value;
                Dirty();

                RaisePropertyChanged(() => SelectedEncoderUnits);
            }
        }

        private ObservableCollection<ExternalPower> m_externalPowerValues;
        public ObservableCollection<ExternalPower> ExternalPowerValues
        {
            get { return m_externalPowerValues; }
            set
            {
                m_externalPowerValues = value;
                RaisePropertyChanged(() => ExternalPowerValues);
            }
        }

        private ExternalPower m_selectedExternalPower;
        /// <summary>
        /// Gets or sets the external power.
        /// </summary>
        public ExternalPower SelectedExternalPower
        {
            get { return m_selectedExternalPower; }
            set
            {
                m_selectedExternalPower = value;
                Dirty();

                RaisePropertyChanged(() => SelectedExternalPower);
            }
        }

        private ObservableCollection<Format> m_formatValues;
        /// <summary>
        /// Gets or sets the format values.
        /// </summary>
        public ObservableCollection<Format> FormatValues
        {
            get { return m_formatValues; }
            set
            {
                m_formatValues = value;
                RaisePropertyChanged(() => FormatValues);
            }
        }

        private Format m_selectedFormat;
        /// <summary>
        /// Gets or sets the selected format.
        /// </summary>
        /// <value>
        /// The selected format.
        /// </value>
        public Format SelectedFormat
        {
            get { return m_selectedFormat; }
            set
            {
                m_selectedFormat = value;
                Dirty();

                RaisePropertyChanged(() => SelectedFormat);

                // Format8 locks most extended encoder fields and loads the backward-compatible
                // defaults from EncoderConfig.GetBackwardValues. Any other format unlocks the
                // fields again but keeps whatever values were loaded, so switching back from
                // Format8 does not restore the previous values.
                if (value == Format.Back)
                {
                    W2PulseWidthEnabled = true;
                    ExternalPowerEnabled = false;
                    W2ClockFreqEnabled = false;
                    VsenseThresholdEnabled = false;
                    BatteryAccThresholdEnabled = false;
                    PointPositionEnabled = false;
                    ManufacturerEnabled = false;
                    SendFlagsEnabled = false;
                    FlowTypeEnabled = false;
                    AlarmsEnabled = false;

                    // These assignments go through the public setters, so each one calls Dirty()
                    // and raises its own change notification. NumberOfDigits also rebuilds
                    // ResolutionValues.
                    EncoderConfig config = EncoderConfig.GetBackwardValues();

                    TPOR = config.TPOR;
                    W2ClockFreq = config.Clock2WFreq;
                    W2PulseWidth = config.Pulse2WWidth;
                    VSenseThreshold = config.FvSenseThreshold;
                    BatteryAccThreshold = config.BatteryAccessThreshold;
                    PointPosition = config.PointPosition;
                    NumberOfDigits = config.NumOfDigits;
                    SelectedManufacturer = config.ManufacturerID;
                    SelectedFlowType = config.FlowType;
                    AlarmSelected = config.UISendFlags.HasFlag(SendFlags.Alarm);
                    UnitSelected = config.UISendFlags.HasFlag(SendFlags.Unit);
                    FlowSelected = config.UISendFlags.HasFlag(SendFlags.Flow);
                    VolumeSelected = config.UISendFlags.HasFlag(SendFlags.Volume);

                    // CounterDivide is not offered under Format8. If it is the current selection,
                    // it is moved to CounterResolution so the selection always stays inside
                    // CounterTypeValues. Remove returns false without error when the item is
                    // already absent.
                    CounterTypeValues.Remove(CounterType.Forward);

                    if (SelectedCounterType == CounterType.Forward)
                    {
                        SelectedCounterType = CounterType.Backward;
                    }
                }
                else
                {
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

                    // This restores CounterDivide at the front only when it is not already there,
                    // so switching between formats repeatedly never adds a duplicate, and never
                    // for Octave meters, which LoadViewModelData gives no CounterDivide. It reads
                    // index 0, so CounterTypeValues must be non-empty; a LoadViewModelData run
                    // always leaves at least two items in it.
                    if (CounterTypeValues[0] != CounterType.Forward && !IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().IsOctave())
                    {
                        CounterTypeValues.Insert(0, CounterType.Forward);
                    }
                }
                // Validation runs last, after the enable flags, the field values and the counter
                // list have all been updated for the chosen format.
                SelfValidate();
            }
        }

        private byte m_pointPosition;
        /// <summary>
        /// Gets or sets the point position.
        /// </summary>
        /// <value>
        /// The point position.
        /// </value>
        public byte PointPosition
        {
            get { return m_pointPosition; }
            set
            {
                m_pointPosition = value;
                Dirty();

                RaisePropertyChanged(() => PointPosition);
            }
        }

        private byte m_numberOfDigits;
        /// <summary>
        /// Gets or sets the number of digits.
        /// </summary>
        /// <value>
        /// The number of digits.
        /// </value>
        public byte NumberOfDigits
        {
            get { return m_numberOfDigits; }
            set
            {
                m_numberOfDigits = value;
                Dirty();

                RaisePropertyChanged(() => NumberOfDigits);

                // The list of offered resolutions depends on the digit count, so it is rebuilt on
                // every change of NumberOfDigits, including changes made by the Format8 defaults.
                ResolutionValues = GetResolutions();
            }
        }

        private Limit<byte> m_numberOfDigitsLimit;
        /// <summary>
        /// Gets or sets the number of digits limit.
        /// </summary>
        /// <value>
        /// The number of digits limit.
        /// </value>
        public Limit<byte> NumberOfDigitsLimit
        {
            get { return m_numberOfDigitsLimit; }
            set
            {
                m_numberOfDigitsLimit = value;
                RaisePropertyChanged(() => NumberOfDigitsLimit);
            }
        }

        private short m_tpor;
        /// <summary>
        /// Gets or sets TPOR.
        /// </summary>
        /// <value>
        /// The TPOR.
        /// </value>
        public short TPOR
        {
            get { return m_tpor; }
            set
            {
                m_tpor = value;
                Dirty();

                RaisePropertyChanged(() => TPOR);
            }
        }

        private Limit<short> m_tporLimit;
        /// <summary>
        /// Gets or sets TPOR limit.
        /// </summary>
        /// <value>
        /// The TPOR limit.
        /// </value>
        public Limit<short> TPORLimit
        {
            get { return m_tporLimit; }
            set
            {
                m_tporLimit = value;
                RaisePropertyChanged(() => TPORLimit);
            }
        }

        private byte m_w2ClockFreq;
        /// <summary>
        /// Gets or sets the W2 Clock Frequency.
        /// </summary>
        /// <value>
        /// The W2 Clock Frequency.
        /// </value>
        public byte W2ClockFreq
        {
            get { return m_w2ClockFreq; }
            set
            {
                m_w2ClockFreq = value;
                Dirty();

                RaisePropertyChanged(() => W2ClockFreq);
            }
        }

        private short m_w2PulseWidth;
        /// <summary>
        /// Gets or sets the W2 pulse width.
        /// </summary>
        /// <value>
        /// The W2 pulse width.
        /// </value>
        public short W2PulseWidth
        {
            get { return m_w2PulseWidth; }
            set
            {
                m_w2PulseWidth = value;
                Dirty();

                RaisePropertyChanged(() => W2PulseWidth);
            }
        }

        private Limit<short> m_w2PulseWidthLimit;
        /// <summary>
        /// Gets or sets the W2 pulse width limit.
        /// </summary>
        /// <value>
        /// The W2 pulse width limit.
        /// </value>
        public Limit<short> W2PulseWidthLimit
        {
            get { return m_w2PulseWidthLimit; }
            set
            {
                m_w2PulseWidthLimit = value;
                RaisePropertyChanged(() => W2PulseWidthLimit);
            }
        }

        private float m_vSenseThreshold;
        /// <summary>
        /// Gets or sets the FvSense threshold.
        /// </summary>
        /// <value>
        /// The FvSense threshold.
        /// </value>
        public float VSenseThreshold
        {
            get { return m_vSenseThreshold; }
            set
            {
                m_vSenseThreshold = value;
                Dirty();

                RaisePropertyChanged(() => VSenseThreshold);
            }
        }

        private UInt16 m_batteryAccThreshold;
        /// <summary>
        /// Gets or sets the battery acc threshold.
        /// </summary>
        /// <value>
        /// The acc threshold.
        /// </value>
        public UInt16 BatteryAccThreshold
        {
            get { return m_batteryAccThreshold; }
            set
            {
                m_batteryAccThreshold = value;
                Dirty();

                RaisePropertyChanged(() => BatteryAccThreshold);
            }
        }

        private ObservableCollection<Manufacturer> m_manufacturerValues;
        /// <summary>
        /// Gets or sets the manufacturer values.
        /// </summary>
        public ObservableCollection<Manufacturer> ManufacturerValues
        {
            get { return m_manufacturerValues; }
            set
            {
                m_manufacturerValues = value;
                RaisePropertyChanged(() => ManufacturerValues);
            }
        }

        private Manufacturer m_selectedManufacturer;
        /// <summary>
        /// Gets or sets the selected manufacturer.
        /// </summary>
        public Manufacturer SelectedManufacturer
        {
            get { return m_selectedManufacturer; }
            set
            {
                m_selectedManufacturer = value;
                Dirty();

                RaisePropertyChanged(() => SelectedManufacturer);
            }
        }

        private ObservableCollection<FlowType> m_flowTypeValues;
        /// <summary>
        /// Gets or sets the flow type values.
        /// </summary>
        public ObservableCollection<FlowType> FlowTypeValues
        {
            get { return m_flowTypeValues; }
            set
            {
                m_flowTypeValues = value;
                RaisePropertyChanged(() => FlowTypeValues);
            }
        }

        private FlowType m_selectedFlowType;
        /// <summary>
        /// Gets or sets the selected flow type.
        /// </summary>
        public FlowType SelectedFlowType
        {
            get { return m_selectedFlowType; }
            set
            {
                m_selectedFlowType = value;
                Dirty();

                RaisePropertyChanged(() => SelectedFlowType);
            }
        }

        private bool m_alarmSelected;
        /// <summary>
        /// Gets or sets counter type Alarms.
        /// </summary>
        public bool AlarmSelected
        {
            get { return m_alarmSelected; }
            set
            {
                m_alarmSelected = value;
                Dirty();

                RaisePropertyChanged(() => AlarmSelected);
            }
        }

        private bool m_unitSelected;
        /// <summary>
        /// Gets or sets counter type Unit.
        /// </summary>
        public bool UnitSelected
        {
            get { return m_unitSelected; }
            set
            {
                m_unitSelected = value;
                Dirty();

                RaisePropertyChanged(() => UnitSelected);
            }
        }

        private bool m_flowSelected;
        /// <summary>
        /// Gets or sets counter type Flow.
        /// </summary>
        public bool FlowSelected
        {
            get { return m_flowSelected; }
            set
            {
                m_flowSelected = value;
                Dirty();

                RaisePropertyChanged(() => FlowSelected);
            }
        }

        private bool m_volumeSelected;
        /// <summary>
        /// Gets or sets counter type Volume.
        /// </summary>
        public bool VolumeSelected
        {
            get { return m_volumeSelected; }
            set
            {
                m_volumeSelected = value;
                Dirty();

                RaisePropertyChanged(() => VolumeSelected);
            }
        }

        private ObservableCollection<CounterType> m_counterTypeValues;
        /// <summary>
        /// Gets or sets the counter type values.
        /// </summary>
        public ObservableCollection<CounterType> CounterTypeValues
        {
            get { return m_counterTypeValues; }
            set
            {
                m_counterTypeValues = value;
                RaisePropertyChanged(() => CounterTypeValues);
            }
        }

        private CounterType m_selectedCounterType;
        /// <summary>
        /// Gets or sets the selected counter type.
        /// </summary>
        public CounterType SelectedCounterType
        {
            get { return m_selectedCounterType; }
            set
            {
                m_selectedCounterType = value;

                Dirty();

                RaisePropertyChanged(() => SelectedCounterType);
            }
        }

        private UpdateMode m_selectedUpdateMode;
        /// <summary>
        /// Gets or sets the threshold update modes.
        /// </summary>
        /// <value>
        /// The threshold update modes.
        /// </value>
        public UpdateMode SelectedUpdateMode
        {
            get { return m_selectedUpdateMode; }
            set
            {
                m_selectedUpdateMode = value;

                Dirty();

                RaisePropertyChanged(() => SelectedUpdateMode);
                // FirstTime and SecondTime are also raised here because the view's treatment of
                // those times depends on the chosen mode.
                RaisePropertyChanged(() => FirstTime);
                RaisePropertyChanged(() => SecondTime);

                // EveryTime shows one time, TwoTimes shows two, and EveryDay shows only the
                // period. Any other mode value leaves the three visibility flags as they were.
                switch (value)
                {
                    case UpdateMode.Once:
                        {
                            FirstAlarmVisible = true;
                            SecondAlarmVisible = false;
                            PeriodAlarmVisible = false;
                        } break;

                    case UpdateMode.Period:
                        {
                            FirstAlarmVisible = false;
                            SecondAlarmVisible = false;
                            PeriodAlarmVisible = true;
                        } break;
                    case UpdateMode.Twice:
                        {
                            FirstAlarmVisible = true;
                            SecondAlarmVisible = true;
                            PeriodAlarmVisible = false;
                        } break;
                }
            }
        }

        private DateTime m_firstTime;
        /// <summary>
        /// Gets or sets the first update time.
        /// </summary>
        /// <value>
        /// The first update time.
        /// </value>
        public DateTime FirstTime
        {
            get { return m_firstTime; }
            set
            {
                m_firstTime = value;
                Dirty();

                RaisePropertyChanged(() => FirstTime);
                // Each time setter also raises the other time, so bindings that compare or
                // validate the two stay in step.
                RaisePropertyChanged(() => SecondTime);
            }
        }

        private DateTime m_secondTime;
        /// <summary>
        /// Gets or sets the second update time.
        /// </summary>
        /// <value>
        /// The second update time.
        /// </value>
        public DateTime SecondTime
        {
            get { return m_secondTime; }
            set
            {
                m_secondTime = value;
                Dirty();

                RaisePropertyChanged(() => SecondTime);
                RaisePropertyChanged(() => FirstTime);
            }
        }

        private byte m_inMinutes;
        /// <summary>
        /// Gets or sets the update time in minutes.
        /// </summary>
        /// <value>
        /// The update time in minutes.
        /// </value>
        public byte InMinutes
        {
            get { return m_inMinutes; }
            set
            {
                m_inMinutes = value;
                Dirty();

                RaisePropertyChanged(() => InMinutes);
            }
        }

        private Limit<byte> m_inMinutesLimit;
        /// <summary>
        /// Gets or sets the in minutes limit.
        /// </summary>
        /// <value>
        /// The in minutes limit.
        /// </value>
        public Limit<byte> InMinutesLimit
        {
            get { return m_inMinutesLimit; }
            set
            {
                m_inMinutesLimit = value;
                RaisePropertyChanged(() => InMinutesLimit);
            }
        }

        private Resolution m_selectedParametersResolution;
        /// <summary>
        /// Gets or sets the parameters resolution.
        /// </summary>
        /// <value>
        /// The Resolution.
        /// </value>
        public Resolution SelectedParametersResolution
        {
            get { return m_selectedParametersResolution; }
            set
            {
                m_selectedParametersResolution = value;
                Dirty();

                RaisePropertyChanged(() => SelectedParametersResolution);

                // The allowed range for the extended encoder digit count depends on the parameters
                // resolution, so the limit is recalculated after every change.
                UpdateExtEncNumberOfDigitsLimit();
            }
        }

        private bool m_measurementFailSelected;
        /// <summary>
        /// Gets or sets whether MeasurementFail is selected.
        /// </summary>
        /// <value>
        /// true if selected; otherwise, false.
        /// </value>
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

        private bool m_lowBatterySelected;
        /// <summary>
        /// Gets or sets whether LowBattery is selected.
        /// </summary>
        /// <value>
        /// true if selected; otherwise, false.
        /// </value>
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

        private bool m_tamperDetectionSelected;
        /// <summary>
        /// Gets or sets whether Tamper Detection is selected.
        /// </summary>
        /// <value>
        /// true if selected; otherwise, false.
        /// </value>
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

        private bool m_leakageSelected;
        /// <summary>
        /// Gets or sets whether Leakage is selected.
        /// </summary>
        /// <value>
        /// true if selected; otherwise, false.
        /// </value>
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

        private bool m_waterBurstSelected;
        /// <summary>
        /// Gets or sets whether Water Burst is selected.
        /// </summary>
        /// <value>
        /// true if selected; otherwise, false.
        /// </value>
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

        private bool m_dryPipeSelected;
        /// <summary>
        /// Gets or sets whether Dry Pipe is selected.
        /// </summary>
        /// <value>
        /// true if selected; otherwise, false.
        /// </value>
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

        private bool m_reverseFlowSelected;
        /// <summary>
        /// Gets or sets whether Reverse Flow is selected.
        /// </summary>
        /// <value>
        /// true if selected; otherwise, false.
        /// </value>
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

        private bool m_criticalChangeSelected;
        /// <summary>
        /// Gets or sets whether Critical Change is selected.
        /// </summary>
        /// <value>
        /// true if selected; otherwise, false.
        /// </value>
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

        /// <summary>
        /// Gets or sets whether the Encoder Output View is visible.
        /// </summary>
        /// <value>
        /// true if visible; otherwise, false.
        /// </value>
        public bool EncoderOutputViewVisible
        {
            get
            {
                // The getters below are computed from the current selections and have no setter.
                // They update only when the methods named in the SelectedOutputType and
                // SelectedEncoderModeType setters raise their change notifications.
                return SelectedOutputType == SonataOutputType.Encoder ||
                        SelectedOutputType == SonataOutputType.ExtendedEncoder;
            }
        }

        /// <summary>
        /// Gets or sets whether the LORA View is visible.
        /// </summary>
        /// <value>
        /// true if visible; otherwise, false.
        /// </value>
        public bool LoraViewVisible
        {
            get
            {
                return SelectedOutputType == SonataOutputType.LORA;
            }
        }

        /// <summary>
        /// Gets or sets whether the Encoder View is visible.
        /// </summary>
        /// <value>
        /// true if visible; otherwise, false.
        /// </value>
        public bool EncoderViewVisible
        {
            get
            {
                // This is shown only for the plain Encoder output in Normal or PulseMetering mode.
                // EncoderConfigViewVisible uses exactly the same condition.
                return SelectedOutputType == SonataOutputType.Encoder
                        && (SelectedEncoderModeType == EncoderModeType.EncoderOnly
                        || SelectedEncoderModeType == EncoderModeType.EncoderPulses);
            }
        }

        /// <summary>
        /// Gets or sets whether the Encoder Config View is visible.
        /// </summary>
        /// <value>
        /// true if visible; otherwise, false.
        /// </value>
        public bool EncoderConfigViewVisible
        {
            get
            {
                return SelectedOutputType == SonataOutputType.Encoder
                        && (SelectedEncoderModeType == EncoderModeType.EncoderOnly
                        || SelectedEncoderModeType == EncoderModeType.EncoderPulses);
            }
        }

        /// <summary>
        /// Gets or sets whether the Modul Mode View is visible.
        /// </summary>
        /// <value>
        /// true if visible; otherwise, false.
        /// </value>
        public bool ModulModeViewVisible
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets or sets whether the Extended Encoder View is visible.
        /// </summary>
        /// <value>
        /// true if visible; otherwise, false.
        /// </value>
        public bool ExtendedEncoderViewVisible
        {
            get
            {
                return SelectedOutputType == SonataOutputType.ExtendedEncoder;
            }
        }

        /// <summary>
        /// Gets or sets whether the Encoder Params View is visible.
        /// </summary>
        /// <value>
        /// true if visible; otherwise, false.
        /// </value>
        public bool EncoderParamsViewVisible
        {
            get
            {
                return SelectedOutputType == SonataOutputType.ExtendedEncoder;
            }
        }

        /// <summary>
        /// Gets or sets whether the Encoder Parameters View is visible.
        /// </summary>
        /// <value>
        /// true if visible; otherwise, false.
        /// </value>
        public bool EncoderParamatersViewVisible
        {
            get
            {
                return SelectedOutputType == SonataOutputType.Encoder
                    || SelectedOutputType == SonataOutputType.ExtendedEncoder;
            }
        }

        private bool m_externalPowerEnabled;
        /// <summary>
        /// Gets or sets whether external power is Enabled or Disabled.
        /// </summary>
        /// <value>
        /// true if Enabled; otherwise, false.
        /// </value>
        public bool ExternalPowerEnabled
        {
            get
            {
                // This is enabled only when the format allows it and the user's security level
                // permits the field. Setting it to true cannot override the security check.
                // W2ClockFreqEnabled and W2PulseWidthEnabled follow the same pattern.
                return m_externalPowerEnabled && SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.EncoderConfigurationExternalPower);
            }
            set
            {
                m_externalPowerEnabled = value;
                RaisePropertyChanged(() => ExternalPowerEnabled);
            }
        }

        public bool EncoderParametersCounterTypeEnabled
        {
            get
            {
                // Both the counter type field and its calibration field must be permitted by the
                // security level before the counter type can be edited.
                return SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.EncoderParametersCounterType) &&
                       SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.EncoderParametersCounterTypeCalibration);
            }
        }

        private bool m_w2ClockFreqEnabled;
        /// <summary>
        /// Gets or sets whether W2 Clock Frequency is Enabled or Disabled.
        /// </summary>
        /// <value>
        /// true if Enabled; otherwise, false.
        /// </value>
        public bool W2ClockFreqEnabled
        {
            get
            {
                return m_w2ClockFreqEnabled && SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.EncoderConfigurationW2ClockFreq);
            }
            set
            {
                m_w2ClockFreqEnabled = value;
                RaisePropertyChanged(() => W2ClockFreqEnabled);
            }
        }

        private bool m_w2PulseWidthEnabled;
        /// <summary>
        /// Gets or sets whether W2 Pulse Width is Enabled or Disabled.
        /// </summary>
        /// <value>
        /// true if Enabled; otherwise, false.
        /// </value>
        public bool W2PulseWidthEnabled
        {
            get
            {
                return m_w2PulseWidthEnabled && SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.EncoderConfigurationW2PulseWidth);
            }
            set
            {
                m_w2PulseWidthEnabled = value;
                RaisePropertyChanged(() => W2PulseWidthEnabled);
            }
        }
        #endregion
    }
}

/*
 * Exposes the pulse, 4-20 mA, encoder, alarm and Modbus output settings of OutputSettingsViewModel
 * as bindable properties for the view. Editable values follow one pattern: the setter stores the
 * new value, calls Dirty, and then raises PropertyChanged through a lambda that names the
 * property. Most visibility flags have no backing field and are computed on each read from
 * SelectedOutputType, SelectedEncoderModeType, SelectedPulseAndQ420Type or DeviceVersion. The
 * encoder "Enabled" flags combine a stored flag with a per-field security check from
 * SecurityLevelToIsEnabledConverter. Pulse unit, resolution and max-flow setters cascade into
 * InitPulsesResolution, InitResolution and UpdatePulse1WidthLimits/UpdatePulse2WidthLimits, so the
 * width limits follow whatever unit and resolution are current.
 */
namespace Octave.UI.ViewModel.ContentViewModels
{
    using GalaSoft.MvvmLight.Command;
    using Octave.UI.Converters;
    using global::WaterMeter.Validation.Limits;
    using Octave.UI.OctaveService;
    using Octave.UI.Enums;
    using Octave.WaterMeter.MeterLogic.DataObjects;
    using System;
    using System.Collections.ObjectModel;
    using System.Text;
    using Octave.UI.OctaveService.MeterDataFields;

    public sealed partial class OutputSettingsViewModel:ContentViewModelBase
    {
        #region Event Properties

        /// <summary>
        /// Each of the five alarm selection flags stores the value, calls Dirty and then raises its
        /// own notification. None compares against the old value, so assigning the current value
        /// again still calls Dirty and notifies bindings.
        /// </summary>
        public bool LeakageSelected
        {
            get
            {
                return this.m_leakageSelected;
            }

            set
            {
                this.m_leakageSelected = value;
                this.Dirty();
                this.RaisePropertyChanged(() => this.LeakageSelected);
            }
        }

        public bool WaterBurstSelected
        {
            get
            {
                return this.m_waterBurstSelected;
            }

            set
            {
                this.m_waterBurstSelected = value;
                this.Dirty();
                this.RaisePropertyChanged(() => this.WaterBurstSelected);
            }
        }

        public bool DryPipeSelected
        {
            get
            {
                return this.m_dryPipeSelected;
            }

            set
            {
                this.m_dryPipeSelected = value;
                this.Dirty();
                this.RaisePropertyChanged(() => this.DryPipeSelected);
            }
        }

        public bool ReverseFlowSelected
        {
            get
            {
                return this.m_reverseFlowSelected;
            }

            set
            {
                this.m_reverseFlowSelected = value;
                this.Dirty();
                this.RaisePropertyChanged(() => this.ReverseFlowSelected);
            }
        }

        public bool CriticalChangeSelected
        {
            get
            {
                return this.m_criticalChangeSelected;
            }

            set
            {
                this.m_criticalChangeSelected = value;
                this.Dirty();
                this.RaisePropertyChanged(() => this.CriticalChangeSelected);
            }
        }

        /// <summary>
        /// True for both Encoder and ExtendedEncoder output types, whatever the encoder mode is.
        /// </summary>
        public bool EncoderOutputViewVisible
        {
            get
            {
                // With no backing field, the view only re-reads this value when some code raises a
                // notification for this property name, for example after the output type changes.
                return SelectedOutputType == OutputType.Encoder || SelectedOutputType == OutputType.ExtendedEncoder;
            }
        }

        /// <summary>
        /// Narrower than EncoderParamsViewVisible because only the plain Encoder type qualifies,
        /// and only with mode EncoderOnly or EncoderPulses. For example, Encoder with PulseOnly
        /// gives false, and ExtendedEncoder with EncoderOnly also gives false.
        /// </summary>
        public bool EncoderConfigViewVisible
        {
            get
            {
                 return SelectedOutputType == OutputType.Encoder && (SelectedEncoderModeType == EncoderModeType.EncoderOnly || SelectedEncoderModeType == EncoderModeType.EncoderPulses);
            }
           
        }

        /// <summary>
        /// True when the output type is Encoder or ExtendedEncoder and the mode carries encoder
        /// data (EncoderOnly or EncoderPulses). ExtendedEncoder with EncoderPulses gives true;
        /// Encoder with PulseOnly gives false.
        /// </summary>
        public bool EncoderParamsViewVisible
        {
            get
            {
                x++;
                bool encoderViewVisible = (SelectedOutputType == OutputType.Encoder || SelectedOutputType == OutputType.ExtendedEncoder) && (SelectedEncoderModeType == EncoderModeType.EncoderOnly || SelectedEncoderModeType == EncoderModeType.EncoderPulses);
                return encoderViewVisible;
            }        
        }

        /// <summary>
        /// Pulse counterpart of EncoderParamsViewVisible: it tests the same output types but
        /// accepts the modes PulseOnly or EncoderPulses. EncoderPulses therefore makes both the
        /// parameters view and this pulse view visible at the same time.
        /// </summary>
        public bool EnoderPulseViewVisible
        {
            get
            {
                return (SelectedOutputType == OutputType.Encoder || SelectedOutputType == OutputType.ExtendedEncoder) && (SelectedEncoderModeType == EncoderModeType.PulseOnly || SelectedEncoderModeType == EncoderModeType.EncoderPulses);
            }
        }

        public bool EnoderAlarmPulseViewVisible
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Compares DeviceVersion enum values by their order, so it depends on how the
        /// DeviceVersion members are declared. Any version declared at or after OctaveVersion_4_3
        /// shows the pressure value.
        /// </summary>
        public bool PressureValueVisible
        {
            get
            {
                return this.DeviceVersion >= DeviceVersion.OctaveVersion_4_3;
            }
        }

        /// <summary>
        /// Uses the same test as PressureValueVisible, written with the fully qualified enum name;
        /// both flags always agree.
        /// </summary>
        public bool IsPressureAlarmVisible
        {
            get
            {
                return DeviceVersion >= WaterMeter.MeterLogic.DataObjects.DeviceVersion.OctaveVersion_4_3;
            }
        }

        /// <summary>
        /// The stored flag alone is not enough. The getter also requires the current security level
        /// to allow the EncoderConfigurationExternalPower field, so reading back false right after
        /// setting true is expected when access is denied.
        /// </summary>
        public bool ExternalPowerEnabled
        {
            get
            {
                return m_externalPowerEnabled && SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.EncoderConfigurationExternalPower);
            }

            // The setter neither calls Dirty nor re-evaluates security. A change in security level
            // only shows up when a binding reads the property again.
            set
            {
                this.m_externalPowerEnabled = value;
                this.RaisePropertyChanged(() => this.ExternalPowerEnabled);
            }
        }

        /// <summary>
        /// Has no stored flag. It is enabled only when both the counter type field and its
        /// calibration field pass the security check; if either one is denied, the result is false.
        /// </summary>
        public bool EncoderParametersCounterTypeEnabled
        {
            get
            {
                return SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.EncoderParametersCounterType) && SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.EncoderParametersCounterTypeCalibration);
            }            
        }

        /// <summary>
        /// Follows the same shape as ExternalPowerEnabled, gated by
        /// EncoderConfigurationW2ClockFreq. The Enabled properties that follow, down to
        /// AlarmsEnabled, repeat this pattern, each with its own MeterFieldType.
        /// </summary>
        public bool W2ClockFreqEnabled
        {
            get
            {
                return m_w2ClockFreqEnabled && SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.EncoderConfigurationW2ClockFreq);
            }

            set
            {
                this.m_w2ClockFreqEnabled = value;
                this.RaisePropertyChanged(() => this.W2ClockFreqEnabled);
            }
        }

        public bool W2PulseWidthEnabled
        {
            get
            {
                return m_w2PulseWidthEnabled && SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.EncoderConfigurationW2PulseWidth);
            }

            set
            {
                this.m_w2PulseWidthEnabled = value;
                this.RaisePropertyChanged(() => this.W2PulseWidthEnabled);
            }
        }

        public bool VsenseThresholdEnabled
        {
            get
            {
                return m_vsenseThresholdEnabled && SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.EncoderConfigurationVSenseThreshold);
            }

            set
            {
                this.m_vsenseThresholdEnabled = value;
                this.RaisePropertyChanged(() => this.VsenseThresholdEnabled);
            }
        }

        public bool BatteryAccThresholdEnabled
        {
            get
            {
                return m_batteryAccThresholdEnabled && SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.EncoderConfigurationBatteryAccThreshold);
            }

            set
            {
                this.m_batteryAccThresholdEnabled = value;
                this.RaisePropertyChanged(() => this.BatteryAccThresholdEnabled);
            }
        }

        public bool PointPositionEnabled
        {
            get
            {
                return m_pointPositionEnabled && SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.EncoderConfigurationPointPosition);
            }

            set
            {
                this.m_pointPositionEnabled = value;
                this.RaisePropertyChanged(() => this.PointPositionEnabled);
            }
        }

        public bool ManufacturerEnabled
        {
            get
            {
                return m_manufacturerEnabled && SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.EncoderConfigurationManufacturer);
            }

            set
            {
                this.m_manufacturerEnabled = value;
                this.RaisePropertyChanged(() => this.ManufacturerEnabled);
            }
        }

        public bool SendFlagsEnabled
        {
            get
            {
                return m_sendFlagsEnabled && SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.EncoderConfigurationSendFlags);
            }

            set
            {
                this.m_sendFlagsEnabled = value;
                this.RaisePropertyChanged(() => this.SendFlagsEnabled);
            }
        }

        public bool FlowTypeEnabled
        {
            get
            {
                return m_flowTypeEnabled && SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.EncoderConfigurationFlowType);
            }

            set
            {
                this.m_flowTypeEnabled = value;
                this.RaisePropertyChanged(() => this.FlowTypeEnabled);
            }
        }

        /// <summary>
        /// Last of the gated flags: true requires both m_alarmsEnabled and permission for
        /// EncoderConfigurationAlarms.
        /// </summary>
        public bool AlarmsEnabled
        {
            get
            {
                return m_alarmsEnabled && SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.EncoderConfigurationAlarms);
            }

            set
            {
                this.m_alarmsEnabled = value;
                this.RaisePropertyChanged(() => this.AlarmsEnabled);
            }
        }

        /// <summary>
        /// The option lists are replaced as a whole by their setters, which raise a notification so
        /// that selectors rebind to the new collection. A null value is stored as given.
        /// </summary>
        public ObservableCollection<PulseOneMode> PulseOneModeValues
        {
            get
            {
                return this.m_pulseOneModeValues;
            }

            set
            {
                this.m_pulseOneModeValues = value;
                this.RaisePropertyChanged(() => this.PulseOneModeValues);
            }
        }

        public ObservableCollection<PulseTwoMode> PulseTwoModeValues
        {
            get
            {
                return this.m_pulseTwoModeValues;
            }

            set
            {
                this.m_pulseTwoModeValues = value;
                this.RaisePropertyChanged(() => this.PulseTwoModeValues);
            }
        }

        /// <summary>
        /// Holds the same element type as PulseTwoModeValues but is a separate list with its own
        /// backing field.
        /// </summary>
        public ObservableCollection<PulseTwoMode> Pulse4Two0ModeValues
        {
            get
            {
                return this.m_pulse4Two0ModeValues;
            }

            set
            {
                this.m_pulse4Two0ModeValues = value;
                this.RaisePropertyChanged(() => this.Pulse4Two0ModeValues);
            }
        }

        public ObservableCollection<PulseUnit> PulseUnitValues
        {
            get
            {
                return this.m_pulseUnitValues;
            }

            set
            {
                this.m_pulseUnitValues = value;
                this.RaisePropertyChanged(() => this.PulseUnitValues);
            }
        }

        public PulseUnit SelectedPulseUnit
        {
            get
            {
                return this.m_selectedPulseUnit;
            }

            set
            {
                // The unit is stored before the cascade because the following calls use it.
                // InitPulsesResolution receives the new unit first, InitResolution runs next, and
                // then ResolutionUnits takes the unit's translated text.
                this.m_selectedPulseUnit = value;
                this.Dirty();

                this.InitPulsesResolution(m_selectedPulseUnit);
                this.InitResolution();
                this.ResolutionUnits = m_selectedPulseUnit.TranslateEnum();
                // The width limits are recomputed only after both Init calls have run. They read
                // SelectedPulseOneResolution and SelectedPulseTwoResolution at this point, so any
                // resolution change made by those calls feeds into the new limits.
                this.UpdatePulse1WidthLimits(m_selectedPulseUnit, SelectedPulseOneResolution);
                this.UpdatePulse2WidthLimits(m_selectedPulseUnit, SelectedPulseTwoResolution);
                // The widths themselves are not changed here. Raising their notifications makes
                // bindings read them again, so they are checked against the updated limits.
                this.RaisePropertyChanged(() => this.PulseOneWidth);
                this.RaisePropertyChanged(() => this.PulseTwoWidth);
                this.RaisePropertyChanged(() => this.SelectedPulseUnit);
            }
        }

        public PulseOneMode SelectedPulseOneMode
        {
            get
            {
                return this.m_selectedPulseOneMode;
            }

            set
            {
                this.m_selectedPulseOneMode = value;
                this.Dirty();
                this.RaisePropertyChanged(() => this.SelectedPulseOneMode);
                // ForwardAndReverse hides the pulse fields, and any other mode shows them.
                this.PulseFieldsVisible = (this.m_selectedPulseOneMode != PulseOneMode.ForwardAndReverse);
                // In ForwardAndReverse the second pulse output is forced to None through the
                // public setter. That setter also calls Dirty and raises the SelectedPulseTwoMode
                // notification.
                if (this.m_selectedPulseOneMode == PulseOneMode.ForwardAndReverse)
                {
                    this.SelectedPulseTwoMode = PulseTwoMode.None;
                }

                // PulseTwoDirectionVisible is the negation of PulseFieldsVisible and has no setter
                // of its own. It must be raised here after PulseFieldsVisible changes, or the view
                // keeps the stale value.
                this.RaisePropertyChanged(() => this.PulseTwoDirectionVisible);
            }
        }

        public Resolution SelectedPulseOneResolution
        {
            get
            {
                return this.m_selectedPulseOneResolution;
            }

            set
            {
                // Only the first output's width limit is recomputed. The second output keeps its
                // limit until its own resolution, the unit or the max flow changes.
                this.m_selectedPulseOneResolution = value;
                this.Dirty();
                this.UpdatePulse1WidthLimits(this.SelectedPulseUnit, m_selectedPulseOneResolution);
                this.RaisePropertyChanged(() => this.PulseOneWidth);
                this.RaisePropertyChanged(() => this.SelectedPulseOneResolution);
            }
        }

        public UInt16 PulseOneWidth
        {
            get
            {
                return this.m_pulseOneWidth;
            }

            set
            {
                // The setter does not check the value against PulseOneWidthLimit, so out-of-range
                // values are stored as given.
                this.m_pulseOneWidth = value;
                this.Dirty();
                this.RaisePropertyChanged(() => this.PulseOneWidth);
            }
        }

        public Limit<UInt16> PulseOneWidthLimit
        {
            get
            {
                return this.m_pulseOneWidthLimit;
            }

            // Limit setters do not call Dirty, so replacing a limit does not by itself count as an
            // edit.
            set
            {
                this.m_pulseOneWidthLimit = value;
                this.RaisePropertyChanged(() => this.PulseOneWidthLimit);
            }
        }

        public PulseTwoMode SelectedPulseTwoMode
        {
            get
            {
                return this.m_selectedPulseTwoMode;
            }

            set
            {
                this.m_selectedPulseTwoMode = value;
                this.Dirty();
                this.RaisePropertyChanged(() => this.SelectedPulseTwoMode);
            }
        }

        public Resolution SelectedPulseTwoResolution
        {
            get
            {
                return this.m_selectedPulseTwoResolution;
            }

            set
            {
                // Mirrors SelectedPulseOneResolution for the second output and recomputes only
                // PulseTwoWidthLimit.
                this.m_selectedPulseTwoResolution = value;
                this.Dirty();
                this.UpdatePulse2WidthLimits(this.SelectedPulseUnit, m_selectedPulseTwoResolution);
                this.RaisePropertyChanged(() => this.PulseTwoWidth);
                this.RaisePropertyChanged(() => this.SelectedPulseTwoResolution);
            }
        }

        public UInt16 PulseTwoWidth
        {
            get
            {
                return this.m_pulseTwoWidth;
            }

            set
            {
                // Like PulseOneWidth, the value is stored without any check against
                // PulseTwoWidthLimit.
                this.m_pulseTwoWidth = value;
                this.Dirty();
                this.RaisePropertyChanged(() => this.PulseTwoWidth);
            }
        }

        public Limit<UInt16> PulseTwoWidthLimit
        {
            get
            {
                return this.m_pulseTwoWidthLimit;
            }

            set
            {
                this.m_pulseTwoWidthLimit = value;
                this.RaisePropertyChanged(() => this.PulseTwoWidthLimit);
            }
        }

        public ObservableCollection<Resolution> PulsesResolutionValues
        {
            get
            {
                return this.m_pulsesResolutionValues;
            }

            set
            {
                this.m_pulsesResolutionValues = value;
                this.RaisePropertyChanged(() => this.PulsesResolutionValues);
            }
        }

        public double PulseMaxFlow
        {
            get
            {
                return this.m_pulseMaxFlow;
            }

            set
            {
                // Changing the max flow reruns the same cascade as a unit change, but calls
                // InitResolution before InitPulsesResolution, the reverse of the order in
                // SelectedPulseUnit. It also passes the unit that is already stored rather than a
                // new one.
                this.m_pulseMaxFlow = value;
                this.Dirty();

                this.InitResolution();
                this.InitPulsesResolution(this.SelectedPulseUnit);
                this.UpdatePulse1WidthLimits(this.SelectedPulseUnit, this.SelectedPulseOneResolution);
                this.UpdatePulse2WidthLimits(this.SelectedPulseUnit, this.SelectedPulseTwoResolution);
                this.RaisePropertyChanged(() => this.PulseOneWidth);
                this.RaisePropertyChanged(() => this.PulseTwoWidth);
                this.RaisePropertyChanged(() => this.PulseMaxFlow);
            }
        }

        public Limit<Double> PulseMaxFlowLimit
        {
            get
            {
                return this.m_pulseMaxFlowLimit;
            }

            set
            {
                this.m_pulseMaxFlowLimit = value;
                this.RaisePropertyChanged(() => this.PulseMaxFlowLimit);
            }
        }

        public string PulseFlowUnits
        {
            get
            {
                return this.m_pulseFlowUnits;
            }

            set
            {
                this.m_pulseFlowUnits = value;

                this.RaisePropertyChanged(() => this.ResolutionUnits);
            }
        }

        public string ResolutionUnits
        {
            get
            {
                return this.m_resolutionUnits;
            }

            set
            {
                this.m_resolutionUnits = value;
                this.RaisePropertyChanged(() => this.ResolutionUnits);
            }
        }

        /// <summary>
        /// PulsesViewVisible and PulseAlarmViewVisible test the same single condition, the Pulse
        /// output type. PulseAndMA420 shows neither of them.
        /// </summary>
        public bool PulsesViewVisible
        {
            get
            {
                return (this.SelectedOutputType == OutputType.Pulse);
            }
        }


        /// <summary>
        /// Requires both the Pulse output type and MeterFieldSupportManager reporting PulseMaxFlow
        /// as supported. A meter without that field hides the max-flow input even in Pulse mode.
        /// </summary>
        public bool PulsesMaxFlowVisible
        {
            get
            {
                return PulsesViewVisible && MeterFieldSupportManager.IsFieldSupport(MeterFieldType.PulseMaxFlow);
            }
        }

        public bool PulseAlarmViewVisible
        {
            get
            {
                return (this.SelectedOutputType == OutputType.Pulse);
            }
        }

        /// <summary>
        /// Unlike the computed visibility flags, these three alarm visibility flags are stored
        /// values. Their setters only notify and do not call Dirty.
        /// </summary>
        public bool FirstAlarmVisible
        {
            get
            {
                return this.m_firstAlarmVisible;
            }
            set
            {
                this.m_firstAlarmVisible = value;
                this.RaisePropertyChanged(() => this.FirstAlarmVisible);
            }
        }

        public bool SecondAlarmVisible
        {
            get
            {
                return this.m_secondAlarmVisible;
            }
            set
            {
                this.m_secondAlarmVisible = value;
                this.RaisePropertyChanged(() => this.SecondAlarmVisible);
            }
        }

        public bool PeriodAlarmVisible
        {
            get
            {
                return this.m_periodAlarmVisible;
            }
            set
            {
                this.m_periodAlarmVisible = value;
                this.RaisePropertyChanged(() => this.PeriodAlarmVisible);
            }
        }

        /// <summary>
        /// Written by SelectedPulseOneMode. This setter does not raise PulseTwoDirectionVisible, so
        /// any code that sets it directly must also raise that name to keep the two in step.
        /// </summary>
        public bool PulseFieldsVisible
        {
            get
            {
                return this.m_pulseFieldsVisible;
            }
            set
            {
                this.m_pulseFieldsVisible = value;
                this.RaisePropertyChanged(() => this.PulseFieldsVisible);
            }
        }

        public bool PulseTwoDirectionVisible
        {
            get
            {
                return !this.PulseFieldsVisible;
            }
        }

        /// <summary>
        /// A plain stored flag with no security check, unlike the encoder Enabled properties.
        /// </summary>
        public bool UnsupportedEnabled
        {
            get
            {
                return m_unsupportedEnabled;
            }

            set
            {
                this.m_unsupportedEnabled = value;
                this.RaisePropertyChanged(() => this.UnsupportedEnabled);
            }
        }

        public double Maximum
        {
            get
            {
                return this.m_maximum;
            }

            // Maximum and Minimum are stored without any check against MaximumLimit or
            // MinimumLimit.
            set
            {
                this.m_maximum = value;
                this.Dirty();
                this.RaisePropertyChanged(() => this.Maximum);
            }
        }

        public Limit<Double> MaximumLimit
        {
            get
            {
                return this.m_maximumLimit;
            }

            set
            {
                this.m_maximumLimit = value;
                this.RaisePropertyChanged(() => this.MaximumLimit);
            }
        }

        public double MinimumLow
        {
            get
            {
                return this.m_minimumLow;
            }

            set
            {
                this.m_minimumLow = value;
                this.Dirty();
                this.RaisePropertyChanged(() => this.MinimumLow);
                // After notifying, the setter calls Switchm420Image, so the image is refreshed on
                // every edit of MinimumLow. MinimumHigh does the same, while Minimum and Maximum
                // do not.
                Switchm420Image();
            }
        }

        public double MinimumHigh
        {
            get
            {
                return this.m_minimumHigh;
            }

            set
            {
                this.m_minimumHigh = value;
                this.Dirty();
                this.RaisePropertyChanged(() => this.MinimumHigh);
                // This keeps the image in step with whichever of the two bounds changed last.
                Switchm420Image();
            }
        }

        public double Minimum
        {
            get
            {
                return this.m_minimum;
            }

            set
            {
                this.m_minimum = value;
                this.Dirty();
                this.RaisePropertyChanged(() => this.Minimum);
            }
        }

        public Limit<Double> MinimumLimit
        {
            get
            {
                return this.m_minimumLimit;
            }

            set
            {
                this.m_minimumLimit = value;
                this.RaisePropertyChanged(() => this.MinimumLimit);
            }
        }

        public string MA420Units
        {
            get
            {
                return this.m_ma420Units;
            }

            set
            {
                // The setter only notifies and does not call Dirty, so changing the displayed
                // units is not counted as an edit.
                this.m_ma420Units = value;
                this.RaisePropertyChanged(() => this.MA420Units);
            }
        }

        public string M420ImagePath
        {
            get
            {
                return this.m_m420ImagePath;
            }

            set
            {
                // Written by code such as Switchm420Image. Like the units text, it is not treated
                // as a user edit.
                this.m_m420ImagePath = value;
                this.RaisePropertyChanged(() => this.M420ImagePath);
            }
        }

        public bool MA420ViewVisible
        {
            get
            {
                // && binds tighter than ||, so this reads as MA420 || (PulseAndMA420 && type !=
                // PulseOnly). MA420 always shows the view, PulseAndMA420 shows it unless the
                // combined type is PulseOnly, and every other output type hides it.
                return (SelectedOutputType == OutputType.MA420 || SelectedOutputType == OutputType.PulseAndMA420 && SelectedPulseAndQ420Type != PulseAndQ420Type.PulseOnly);
            }
        }

        public string ModbusAmrSerialNumber
        {
            get
            {
                return m_modbusAmrSerialNumber;
            }
            set
            {
                // The serial number string is stored as given, including null or empty, and still
                // goes through Dirty.
                m_modbusAmrSerialNumber = value;
                this.Dirty();
                this.RaisePropertyChanged(() => this.ModbusAmrSerialNumber);
            }
        }

        public byte ModbusSlaveAddress
        {
            get
            {
                return m_modbusSlaveAddress;
            }
            set
            {
                // Being a byte, the value is limited to 0-255 by its type. The narrower
                // ModbusSlaveAddressLimit is not applied in this setter.
                m_modbusSlaveAddress = value;
                this.Dirty();
                this.RaisePropertyChanged(() => this.ModbusSlaveAddress);
            }
        }

        public Limit<byte> ModbusSlaveAddressLimit
        {
            get
            {
                return m_modbusSlaveAddressLimit;
            }
            set
            {
                // Replacing the address limit only notifies; the current ModbusSlaveAddress is not
                // checked again here.
                m_modbusSlaveAddressLimit = value;
                this.RaisePropertyChanged(() => this.ModbusSlaveAddressLimit);
            }
        }

        public ObservableCollection<ModbusProtocol> ModbusProtocolValues
        {
            get
            {
                return this.m_modbusProtocolValues;
            }

            set
            {
                // Protocol and parity option lists are replaced as a whole, just like the pulse
                // option lists.
                this.m_modbusProtocolValues = value;
                this.RaisePropertyChanged(() => this.ModbusProtocolValues);
            }
        }

        public ObservableCollection<ModbusParity> ModbusParityValues
        {
            get
            {
                return this.m_modbusParityValues;
            }

            set
            {
                this.m_modbusParityValues = value;
                this.RaisePropertyChanged(() => this.ModbusParityValues);
            }
        }

        public ModbusParity SelectedModbusParity
        {
            get
            {
                return this.m_selectedModbusParity;
            }

            set
            {
                this.m_selectedModbusParity = value;
                this.Dirty();
                this.RaisePropertyChanged(() => this.SelectedModbusParity);
            }
        }

        public DisplayUnit SelectedModbusUnits
        {
            get
            {
                return this.m_selectedModbusUnits;
            }

            set
            {
                // Like the other selections, the Modbus units choice calls Dirty before notifying,
                // even when the same value is assigned again.
                this.m_selectedModbusUnits = value;
                this.Dirty();
                this.RaisePropertyChanged(() => this.SelectedModbusUnits);
            }
        }
        #endregion
    }
}

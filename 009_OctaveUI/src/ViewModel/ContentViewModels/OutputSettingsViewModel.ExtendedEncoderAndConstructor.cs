/*
 * Exposes the extended-encoder settings, the option lists and input limits for the output settings
 * screen as bindable properties, and builds the view model in its constructor. Setters of editable
 * settings store the backing field, call Dirty and then raise PropertyChanged, while setters of
 * option lists, limits and ExtEncExtMessageVisible only raise the change. The constructor runs the
 * init and load steps first, then adjusts the extended-encoder fields from the loaded state and
 * the current meter. The Update…WidthLimits methods fetch the current meter from the IOC container
 * each time and replace a pulse-width Limit<ushort> according to user level, output mode and flow.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Octave.WaterMeter.MeterLogic;
using Octave.WaterMeter.MeterLogic.DataObjects;
using Octave.WaterMeter.MeterLogic.Pulses;
using Octave.WaterMeter.Security;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using log4net;
using Octave.UI.IOC;
using WaterMeter.Validation.Limits;
using Octave.UI.OctaveService;
using Octave.UI.OctaveService.MeterDataFields;
using Octave.UI.Converters;

namespace Octave.UI.ViewModel.ContentViewModels
{
    public sealed partial class OutputSettingsViewModel : ContentViewModelBase
    {
		/// <summary>
		/// An array that contains the values that will be accessible to the UI
		/// </summary>
		public ObservableCollection<EncoderExtMessageType> ExtEncMessageTypeValues
		{
			get { return m_extEncMessageTypeValues; }
			set
			{
				m_extEncMessageTypeValues = value;
				RaisePropertyChanged(() => ExtEncMessageTypeValues);
			}
		}
		/// <summary>
		/// Number of digits to display in the encoder UI (including the Extended message).
		/// </summary>
		public byte ExtEncNumberOfDigits
		{
			get { return m_extEncNumberOfDigits; }
			set
			{
				// The field is stored and the view model marked dirty before the notification, so
				// the resolution list rebuilt below is computed after the new digit count is in
				// place.
				m_extEncNumberOfDigits = value;
				(this).Dirty();
				RaisePropertyChanged(() => ExtEncNumberOfDigits);

				// Changing the digit count rebuilds the resolution list, so the allowed
				// resolutions always follow the current digit count.
				ResolutionValues = GetResolutions();

				// If the selected resolution is no longer offered, the first offered one replaces
				// it; an empty list would make First throw InvalidOperationException.
				if (!ResolutionValues.Contains(SelectedParametersResolution))
				{
					SelectedParametersResolution = ResolutionValues.First();
				}
			}
		}
		/// <summary>
		/// Limiting the number of digits that the user enter.
		/// </summary>
		public Limit<byte> ExtEncNumberOfDigitsLimit
		{
			get { return m_extEncNumberOfDigitsLimit; }
			set
			{
				m_extEncNumberOfDigitsLimit = value;
				RaisePropertyChanged(() => ExtEncNumberOfDigitsLimit);
			}
		}

        /// <summary>
        /// TPOR field
        /// </summary>
        public short ExtEncTPOR
        {
            get { return m_extEncTpor; }
            set
            {
                m_extEncTpor = value;
                Dirty();
                RaisePropertyChanged(() => ExtEncTPOR);
            }
        }

		public short ExtEncW2PulseWidth
		{
			get { return m_extEncW2PulseWidth; }
			set
			{
				m_extEncW2PulseWidth = value;
				Dirty();
				RaisePropertyChanged(() => ExtEncW2PulseWidth);
			}
		}

		public Manufacturer ExtEncSelectedManufacturer
		{
			get { return m_extEncSelectedManufacturer; }
			set
			{
				m_extEncSelectedManufacturer = value;
				Dirty();
				RaisePropertyChanged(() => ExtEncSelectedManufacturer);
			}
		}

		/// <summary>
		/// Encoder ext mode. If Units is selected.
		/// </summary>
		public bool ExtEncUnitsSelected
		{
			get { return m_extEncUnitsSelected; }
			set
			{
				m_extEncUnitsSelected = value;
				Dirty();
				RaisePropertyChanged(() => ExtEncUnitsSelected);
			}
		}
		
		/// <summary>
		/// Enable for Ext Enc IO
		/// </summary>
		public bool IsExtEncAlarmSelectedEnabled
		{
			// Computed on every read from the security level for the ExtEncSendFlags field; with
			// no setter, nothing here raises a change for it.
			get { return SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.ExtEncSendFlags); }
		}

		/// <summary>
		/// Send a broadcast message with status emergency in encoder extended message protocol
		/// </summary>
		public bool ExtEncAlarmSelected
		{
			get { return m_extEncAlarmSelected; }
			set
			{
				m_extEncAlarmSelected = value;
				Dirty();
				RaisePropertyChanged(() => ExtEncAlarmSelected);
			}
		}

		/// <summary>
		/// Encoder ext mode.if Pressure is selected.
		/// </summary>
		public bool ExtEncPressureSelected
		{
			get { return m_extEncPressureSelected; }
			set
			{
				m_extEncPressureSelected = value;
				Dirty();
				RaisePropertyChanged(() => ExtEncPressureSelected);
			}
		}

		/// <summary>
		/// Encoder ext mode. If temperature is selected.
		/// </summary>
		public bool ExtEncTemperatureSelected
		{
			get { return m_extEncTemperatureSelected; }
			set
			{
				m_extEncTemperatureSelected = value;
				Dirty();
				RaisePropertyChanged(() => ExtEncTemperatureSelected);
			}
		}

		/// <summary>
		/// Encoder ext mode.if Volume  is selected.
		/// </summary>
		public bool ExtEncVolumeSelected
		{
			get { return m_extEncVolumeSelected; }
			set
			{
				m_extEncVolumeSelected = value;
				Dirty();
				RaisePropertyChanged(() => ExtEncVolumeSelected);
			}
		}

		/// <summary>
		/// Encoder ext mode.if Max Flow is selected.
		/// </summary>
		public bool ExtEncMaxFlowSelected
		{
			// The backing field keeps its own spelling, m_extEncMaxFowSelected; renaming one side
			// without the other breaks the property.
			get { return m_extEncMaxFowSelected; }
			set
			{
				m_extEncMaxFowSelected = value;
				Dirty();
				RaisePropertyChanged(() => ExtEncMaxFlowSelected);
			}
		}

		public PressureValueType ExtEncPressureUnits
		{
			get { return m_extEncPressureUnits; }
			set
			{
				m_extEncPressureUnits = value;
				Dirty();
				RaisePropertyChanged(() => ExtEncPressureUnits);
			}
		}
		public ObservableCollection<PressureValueType> ExtEncPressureUnitsValues
		{
			get { return m_extEncPressureUnitsValues; }
			set
			{
				m_extEncPressureUnitsValues = value;
				RaisePropertyChanged(() => ExtEncPressureUnitsValues);
			}
		}

		public TemperatureMode ExtEncTemperatureUnits
		{
			get { return m_extEncTemperatureUnits; }
			set
			{
				m_extEncTemperatureUnits = value;
				Dirty();
				RaisePropertyChanged(() => ExtEncTemperatureUnits);
			}
		}

		public ObservableCollection<TemperatureMode> ExtEncTemperatureUnitsValues
		{
			// Backed by m_temperatureUnitsValues, not a field with the ExtEnc prefix.
			get { return m_temperatureUnitsValues; }
			set
			{
				m_temperatureUnitsValues = value;
				RaisePropertyChanged(() => ExtEncTemperatureUnitsValues);
			}
		}

		public bool IsExtEncTemperatureEnabled
		{
			get
			{
				// Asks the IOC container for the current meter on each read, so the result follows
				// whichever meter is current; it is false only for the Allegro meter type.
				return IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().MeterType != MeterType.Allegro;
			}
		}

		/// <summary>
		/// flag that defines the ext message visibility according to the ext message protocol
		/// </summary>
		public bool ExtEncExtMessageVisible
		{
			get { return m_extEncExtMessageVisible; }
			set
			{
				m_extEncExtMessageVisible = value;
				RaisePropertyChanged(() => ExtEncExtMessageVisible);
			}
		}

		/// <summary>
		/// flag that defines the extended encoder parameters visibility according to the output type and encoder mode
		/// </summary>
		public bool ExtendedEncoderViewVisible
		{
			get
			{
				// Both conditions must hold: for example ExtendedEncoder with EncoderPulses gives
				// true, while ExtendedEncoder with any other encoder mode, or any other output
				// type, gives false.
				bool visible = (SelectedOutputType == OutputType.ExtendedEncoder) &&
					(SelectedEncoderModeType == EncoderModeType.EncoderOnly || SelectedEncoderModeType == EncoderModeType.EncoderPulses);
				return visible;
			}

		}

		/// <summary>
		/// Enable for Ext Num of digits
		/// </summary>
		public bool ExtEncExtNumDigitsEnable
		{
			get
			{
				// Enabled only when the security level allows editing ExtEncNumberOfDigits and the
				// message type is ExtendedMM; either check alone is not enough.
				bool ret = SecurityLevelToIsEnabledConverter.IsEnabled(MeterFieldType.ExtEncNumberOfDigits) &&
					ExtEncMessageType == EncoderExtMessageType.ExtendedMM;
				return ret;
			}
		}

		/// <summary>
		/// Display units that contain data on the volume units and there multipliers for the format wheels.
		/// </summary>
		public ObservableCollection<DisplayUnit> ModuleUnitsValues
		{
			get { return m_moduleUnitsValues; }
			set
			{
				m_moduleUnitsValues = value;
				RaisePropertyChanged(() => ModuleUnitsValues);
			}
		}


		/// <summary>
		/// Same as the Pulse Outputs Unit corresponding to the Module.
		/// </summary>
		public ObservableCollection<ModulVolumeUnit> ModulPulseUnits
		{
			get { return m_modulePulseUnits; }
			set
			{
				m_modulePulseUnits = value;
				RaisePropertyChanged(() => ModulPulseUnits);
			}
		}

		/// <summary>
		/// Same as the Pulse Outputs Resolution corresponding to the Module.
		/// </summary>
		public ObservableCollection<Resolution> ResolutionValues
		{
			get { return m_resolutionValues; }
			set
			{
				m_resolutionValues = value;
				RaisePropertyChanged(() => ResolutionValues);
			}
		}


		public ObservableCollection<AlarmOverPulseMode> AlarmPulseModeValues
		{
			get { return m_alarmPulseModeValues; }
			set
			{
				m_alarmPulseModeValues = value;
				RaisePropertyChanged(() => AlarmPulseModeValues);
			}
		}

		/// <summary>
		/// defines the visibility of the ext module alarms
		/// </summary>
		public bool ModulePulseAlarmsVisible
		{
			get
			{
				return false;
			}
		}

		public ObservableCollection<UpdateMode> UpdateModeValues
		{
			get { return m_updateModeValues; }
			set
			{
				m_updateModeValues = value;
				RaisePropertyChanged(() => UpdateModeValues);
			}
		}


		public ObservableCollection<ModulePulseMode> ModulePulseModes
		{
			get { return m_modulePulseModes; }
			set
			{
				m_modulePulseModes = value;
				RaisePropertyChanged(() => ModulePulseModes);
			}
		}

		/// <summary>
		/// limits for hour demand input data
		/// </summary>
		public Limit<byte> HoursLimit
		{
			get { return m_hoursLimit; }
			set
			{
				m_hoursLimit = value;
				RaisePropertyChanged(() => HoursLimit);
			}
		}

		/// <summary>
		/// limits for day first demand input data
		/// </summary>
		public Limit<byte> DaysFirstLimit
		{
			get { return m_daysFirstLimit; }
			set
			{
				m_daysFirstLimit = value;
				RaisePropertyChanged(() => DaysFirstLimit);
			}
		}

		/// <summary>
		/// limits for day second demand input data
		/// </summary>
		public Limit<byte> DaysSecondLimit
		{
			get { return m_daysSecondLimit; }
			set
			{
				m_daysSecondLimit = value;
				RaisePropertyChanged(() => DaysSecondLimit);
			}
		}

		/// <summary>
		/// limits for Month demand input data
		/// </summary>
		public Limit<byte> MonthsLimit
		{
			get { return m_monthsLimit; }
			set
			{
				m_monthsLimit = value;
				RaisePropertyChanged(() => MonthsLimit);
			}
		}

		/// <summary>
		/// The private setters mean only code inside this class can assign these commands.
		/// </summary>
		public RelayCommand<SelectionChangedEventArgs> SelectedEncoderModeTypeChangedCommand { get; private set; }

		public RelayCommand<SelectionChangedEventArgs> SelectedOutputChangedCommand { get; private set; }

		public RelayCommand<SelectionChangedEventArgs> SelectedModbusModeTypeChangedCommand { get; private set; }

		public RelayCommand<SelectionChangedEventArgs> SelectedMbusModeTypeChangedCommand { get; private set; }

		public RelayCommand MaxAlarmVolumeClearCommand { get; private set; }

		public RelayCommand MinAlarmVolumeClearCommand { get; private set; }

		public RelayCommand NightAlarmVolumeClearCommand { get; private set; }

		public RelayCommand MA420DefaultValuesCommand { get; private set; }

		public RelayCommand<SelectionChangedEventArgs> SelectedPulseQ420TypeChangedCommand { get; private set; }

		public OutputSettingsViewModel()
		{
			// The four init and load steps run before the extended-encoder adjustments below, so
			// those adjustments read the loaded values rather than defaults.
			InitLimits();
			InitializeCommands();
			InitializeViewModel();
			LoadViewModelData();
			// Written to the field directly after loading, so volume ends up selected whatever was
			// loaded, with no Dirty call and no change notification.
			m_extEncVolumeSelected = true;//always selected
		    // For devices older than OctaveVersion_4_02_29 max flow is cleared through the
		    // property, so its setter calls Dirty and the view model is marked dirty during
		    // construction on those devices.
		    if (this.DeviceVersion < DeviceVersion.OctaveVersion_4_02_29)
		    {
		        this.ExtEncMaxFlowSelected = false;
		    }

			// The digit limit is recomputed only when the loaded message type is ExtendedMM and
			// the current meter is also in ExtendedEncoder mode with an ExtendedMM config;
			// otherwise the limit keeps its earlier value.
			if (m_extEncMessageType == EncoderExtMessageType.ExtendedMM)
			{
				IWaterMeter waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
				if ((waterMeter.CommunicationMode.Mode == OutputType.ExtendedEncoder) && (waterMeter.EncoderExtInterface.EncoderExtConfig.MessageType == EncoderExtMessageType.ExtendedMM))
				{
					// Uses SelectedParametersResolution as left by LoadViewModelData.
					this.ExtEncNumberOfDigitsLimit = GetExtEncNumberOfDigitsLimit(this.SelectedParametersResolution);
				}
			}
		}

		/// <summary>
		/// Only the Distributor user level changes PulseOneWidthLimit; for any other level the
		/// existing limit stays as it is.
		/// </summary>
		private void UpdatePulse1WidthLimits(PulseUnit unit, Resolution res)
		{
			var waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
			if (waterMeter.SecurityManager.UserLevel == UserLevel.Distributor)
			{
			    // Uses the PulseMaxFlow setting when the meter supports that field, otherwise the
			    // meter's high flow limit.
			    var maxFlow = MeterFieldSupportManager.IsFieldSupport(MeterFieldType.PulseMaxFlow) ? PulseMaxFlow : waterMeter.FlowLimit.High;
                ushort max = PulsesHelper.GetMaxPulseWidth(waterMeter.DisplayProperties.Units,
                    maxFlow, unit, res, DeviceVersion);
				// The range runs from 1 to the computed max, and Values attaches the extra pulse
				// values for the same units, flow, unit and resolution.
				PulseOneWidthLimit = new Limit<ushort>(1, max, "") { Values = PulsesHelper.GetExtraPulseValues(waterMeter.DisplayProperties.Units,
                    maxFlow, unit, res) };
			}
		}

		/// <summary>
		/// Chooses one of four ranges for PulseTwoWidthLimit: the lower bound is 1 unless the meter
		/// is in Encoder mode, where it is 10, and the upper bound is computed for Distributors and
		/// fixed at 450 for other levels.
		/// </summary>
		private void UpdatePulse2WidthLimits(PulseUnit unit, Resolution res)
		{
			var waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();

			if (waterMeter.CommunicationMode.Mode != OutputType.Encoder)
			{
				if (waterMeter.SecurityManager.UserLevel == UserLevel.Distributor)
				{
                    // Same max-flow choice as for pulse 1: PulseMaxFlow if the field is supported,
                    // else the meter's high flow limit.
                    var maxFlow = MeterFieldSupportManager.IsFieldSupport(MeterFieldType.PulseMaxFlow) ? PulseMaxFlow : waterMeter.FlowLimit.High;
                    ushort max = PulsesHelper.GetMaxPulseWidth(waterMeter.DisplayProperties.Units,
                        maxFlow, unit, res, DeviceVersion);	
					PulseTwoWidthLimit = new Limit<ushort>(1, max, "") { Values = PulsesHelper.GetExtraPulseValues(waterMeter.DisplayProperties.Units,
                        maxFlow, unit, res) };
				}
                else
                {
                    // For non-Distributors outside Encoder mode the range is fixed at 1 to 450,
                    // with PulsesHelper.ExtraValues attached as the extra values.
                    PulseTwoWidthLimit = new Limit<ushort>(1, 450, "") { Values = PulsesHelper.ExtraValues };
                }
			}
			else
			{
				if (waterMeter.SecurityManager.UserLevel == UserLevel.Distributor)
				{
                    var maxFlow = MeterFieldSupportManager.IsFieldSupport(MeterFieldType.PulseMaxFlow) ? PulseMaxFlow : waterMeter.FlowLimit.High;
                    ushort maxVolts = PulsesHelper.GetMaxPulseWidth(waterMeter.DisplayProperties.Units,
                        maxFlow, unit, res, DeviceVersion);			
					// In Encoder mode no Values list is attached, so only the plain range applies.
					PulseTwoWidthLimit = new Limit<ushort>(10, maxVolts, "");
				}
				else
				{
					// Example: a non-Distributor on a meter in Encoder mode gets a range of 10 to
					// 450 with no extra values.
					PulseTwoWidthLimit = new Limit<ushort>(10, 450, "");
				}
			}
		}

		/// <summary>
		/// Replaces HighWidthLimit in every case, using the meter's high flow limit and never
		/// PulseMaxFlow.
		/// </summary>
		private void UpdateEncoderPulseWidthLimits(ModulVolumeUnit unit, Resolution res)
		{
			IWaterMeter waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();

			// In ExtendedEncoder mode the lower bound is 10 and the Distributor max comes from
			// GetModbusMbusMaxPulseWidth.
			if (waterMeter.CommunicationMode.Mode == OutputType.ExtendedEncoder)
			{
				if (waterMeter.SecurityManager.UserLevel == UserLevel.Distributor)
				{
					ushort maxWidthValue = PulsesHelper.GetModbusMbusMaxPulseWidth(waterMeter.DisplayProperties.Units,
						waterMeter.FlowLimit.High, unit, res);		
					HighWidthLimit = new Limit<ushort>(10, maxWidthValue, "") { Values = PulsesHelper.GetExtraPulseValues(waterMeter.DisplayProperties.Units,
						waterMeter.FlowLimit.High, unit, res) };
				}
				else
				{
					// Non-Distributors in ExtendedEncoder mode get a fixed 10 to 350 range.
					HighWidthLimit = new Limit<ushort>(10, 350, "") { Values = PulsesHelper.ExtraValues };
				}
			}
			else
			{
				if (waterMeter.SecurityManager.UserLevel == UserLevel.Distributor)
				{
					// Outside ExtendedEncoder mode the max comes from the GetMaxPulseWidth
					// overload that takes no device version, with a lower bound of 1.
					ushort maxVolts = PulsesHelper.GetMaxPulseWidth(waterMeter.DisplayProperties.Units,
						waterMeter.FlowLimit.High, unit, res);			
					HighWidthLimit = new Limit<ushort>(1, maxVolts, "") { Values = PulsesHelper.GetExtraPulseValues(waterMeter.DisplayProperties.Units,
						waterMeter.FlowLimit.High, unit, res) };
				}
				else
				{
					// Non-Distributors outside ExtendedEncoder mode get a fixed 1 to 450 range.
					HighWidthLimit = new Limit<ushort>(1, 450, "") { Values = PulsesHelper.ExtraValues };
				}
			}
		}

		/// <summary>
		/// Only the Distributor level replaces ModbusHighWidthLimit; for other levels the existing
		/// limit stays as it is.
		/// </summary>
		private void UpdateModbusPulseWidthLimits(ModulVolumeUnit unit, Resolution res)
		{
			IWaterMeter waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();

			if (waterMeter.SecurityManager.UserLevel == UserLevel.Distributor)
			{
				ushort maxWidthValue = PulsesHelper.GetModbusMbusMaxPulseWidth(waterMeter.DisplayProperties.Units,
					waterMeter.FlowLimit.High, unit, res);		
				// The range is 10 to the computed max, with extra values for the same units, flow,
				// unit and resolution.
				ModbusHighWidthLimit = new Limit<ushort>(10, maxWidthValue, "") { Values = PulsesHelper.GetExtraPulseValues(waterMeter.DisplayProperties.Units,
					waterMeter.FlowLimit.High, unit, res) };
			}
		}

		/// <summary>
		/// Computed the same way as the Modbus limit but stored in MbusHighWidthLimit, and again
		/// only for the Distributor level.
		/// </summary>
		private void UpdateMbusPulseWidthLimits(ModulVolumeUnit unit, Resolution res)
		{
			IWaterMeter waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();

			if (waterMeter.SecurityManager.UserLevel == UserLevel.Distributor)
			{
				ushort maxWidthValue = PulsesHelper.GetModbusMbusMaxPulseWidth(waterMeter.DisplayProperties.Units,
					waterMeter.FlowLimit.High, unit, res);		
				MbusHighWidthLimit = new Limit<ushort>(10, maxWidthValue, "") { Values = PulsesHelper.GetExtraPulseValues(waterMeter.DisplayProperties.Units,
					waterMeter.FlowLimit.High, unit, res) };
			}
		}

    }
}

/*
 * Backs the output settings screen of the meter UI. It sets the allowed range for each editable
 * setting and wires relay commands to the handlers below. Each selection handler takes the first
 * newly selected item from a SelectionChangedEventArgs and casts it to the matching enum. It
 * writes that value into the current water meter, which it gets from the MeterServiceManager in
 * the IOC container. It then calls SetOutputSettings with a flag mask naming the sections that
 * changed. The clear and default commands only set view model properties and send no mask
 * themselves.
 */
using GalaSoft.MvvmLight.Command;
using System;
using System.Windows.Controls;
using Octave.UI.IOC;
using Octave.Infra.Extensions;
using WaterMeter.Validation.Limits;
using Octave.UI.OctaveService;
using Octave.UI.OctaveService.Enums;
using Octave.WaterMeter.MeterLogic.DataObjects;

namespace Octave.UI.ViewModel.ContentViewModels
{
    public sealed partial class OutputSettingsViewModel : ContentViewModelBase
    {
        /// <summary>
        /// Assigns one Limit per editable field, giving its minimum and maximum. Some limits also
        /// take a format string as the third argument, and the pulse width limits also take a list
        /// of extra values. The two polling period limits are set by their own Init methods.
        /// </summary>
        private void InitLimits()
        {
            IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();

            W2PulseWidthLimit = new Limit<short>(60, 1200);
            NumberOfDigitsLimit = new Limit<byte>(1, 8);
            ExtEncNumberOfDigitsLimit = new Limit<byte>(1, 12);            
            TPORLimit = new Limit<short>(0, 1000);
            InMinutesLimit = new Limit<byte>(1, 59);
            ModbusSlaveAddressLimit = new Limit<byte>(1, 247);
            // This alarm period may start at 0, while the Modbus, encoder and M-Bus alarm periods
            // below start at 1.
            PulseAlarmPeriodLimit = new Limit<byte>(0, 5);
            PulseAlarmRepeatTimeLimit = new Limit<byte>(1, 24);

            ModbusPulseAlarmPeriodLimit = new Limit<byte>(1, 5);
            ModbusPulseAlarmRepeatTimeLimit = new Limit<byte>(1, 24);
            ModbusInMinutesLimit = new Limit<byte>(1, 59);
            InitModbusPollingPeriodLimit();
            EncoderPulseAlarmPeriodLimit = new Limit<byte>(1, 5);
            EncoderPulseAlarmRepeatTimeLimit = new Limit<byte>(1, 24);

            MbusSlaveAddressLimit = new Limit<byte>(1, 250);
            MbusPulseAlarmPeriodLimit = new Limit<byte>(1, 5);
            MbusPulseAlarmRepeatTimeLimit = new Limit<byte>(1, 24);
            MbusInMinuteshLimit = new Limit<byte>(1, 59);

            InitMbusPollingPeriodLimit();
            // D8 is the standard .NET format for eight zero-padded digits, so 42 would render as
            // 00000042. Eight digits is also the width of the upper bound.
            MbusDeviceIdLimit = new Limit<uint>(0, 99999999, "D8"); //Limitation for BCD representation

            CZLeakTimeLimit = new Limit<uint>(0, 43200);
            // F3 shows three decimals, which matches the fractional part of the 9999.999 upper
            // bound.
            CZLeakThresholdLimit = new Limit<float>(0, 9999.999f, "F3");
            CzMaxAlarmThresholdLimit = new Limit<double>(0, 999999999, "F0");
            CzMaxAlarmScaleLimit = new Limit<byte>(0, 255);
            CzMinAlarmThresholdLimit = new Limit<double>(0, 999999999, "F0");
            CzMinAlarmScaleLimit = new Limit<byte>(0, 255);
            CzHistogramThresholdLimit = new Limit<float>(0, 9999, CZHistogramFormat);

            CZStartDelayLimit = new Limit<byte>(1, 255);
            CZCommTimeOutLimit = new Limit<byte>(1, 255);
            CZMaxFlowAvgLimit = new Limit<byte>(1, 255);
            CZMinFlowAvgLimit = new Limit<byte>(1,255);

            // Besides the 1 to 450 range, each pulse width limit carries the
            // PulsesHelper.ExtraValues list in Values.
            PulseOneWidthLimit = new Limit<ushort>(1, 450) { Values = WaterMeter.MeterLogic.Pulses.PulsesHelper.ExtraValues };
            PulseTwoWidthLimit = new Limit<ushort>(1, 450) { Values = WaterMeter.MeterLogic.Pulses.PulsesHelper.ExtraValues };
            PulseMaxFlowLimit = new Limit<double>(0.001, 10000, "F3");
            HighWidthLimit = new Limit<ushort>(1, 450) { Values = WaterMeter.MeterLogic.Pulses.PulsesHelper.ExtraValues };

            // The Modbus and M-Bus high widths use a narrower 10 to 350 range than the 1 to 450
            // pulse widths above.
            ModbusHighWidthLimit = new Limit<ushort>(10, 350) { Values = WaterMeter.MeterLogic.Pulses.PulsesHelper.ExtraValues };
            MbusHighWidthLimit = new Limit<ushort>(10, 350) { Values = WaterMeter.MeterLogic.Pulses.PulsesHelper.ExtraValues };

            // Hours count from 0 to 23, while days and months count from 1.
            HoursLimit = new Limit<byte>(0, 23);
            DaysFirstLimit = new Limit<byte>(1, 31);
            DaysSecondLimit = new Limit<byte>(1, 31);
            MonthsLimit = new Limit<byte>(1, 12);
        }

        /// <summary>
        /// The five selection commands take the SelectionChangedEventArgs of their combo box. The
        /// remaining four take no parameter.
        /// </summary>
        private void InitializeCommands()
	    {
		    SelectedEncoderModeTypeChangedCommand = new RelayCommand<SelectionChangedEventArgs>(SelectedEncoderModeTypeChanged);
		    SelectedOutputChangedCommand = new RelayCommand<SelectionChangedEventArgs>(SelectedOutputChanged);
		    SelectedModbusModeTypeChangedCommand = new RelayCommand<SelectionChangedEventArgs>(SelectedModbusModeTypeChanged);
		    SelectedMbusModeTypeChangedCommand = new RelayCommand<SelectionChangedEventArgs>(SelectedMbusModeTypeChanged);
            SelectedPulseQ420TypeChangedCommand = new RelayCommand<SelectionChangedEventArgs>(SelectedPulsesQ420TypeChanged);

            MaxAlarmVolumeClearCommand = new RelayCommand(ClearMaxAlarmVolume);
            MinAlarmVolumeClearCommand = new RelayCommand(ClearMinAlarmVolume);
            NightAlarmVolumeClearCommand = new RelayCommand(ClearNightAlarmVolume);
            MA420DefaultValuesCommand = new RelayCommand(MA420DefaultValues);
        }

	    /// <summary>
	    /// The mask always includes CommunicationMode, and other sections are added only when this
	    /// method also edits them. For example, choosing Modbus while the first pulse mode is not
	    /// Forward sends CommunicationMode together with Pulses. All changes go out in a single
	    /// SetOutputSettings call.
	    /// </summary>
	    private void SelectedOutputChanged(SelectionChangedEventArgs pEventArgs)
	    {
            // WPF also raises SelectionChanged when items are only removed, and then AddedItems is
            // empty. This check keeps AddedItems[0] from throwing in that case.
            if (pEventArgs.AddedItems.Count > 0)
            {
                var updateOutputType = (OutputType)pEventArgs.AddedItems[0];

                var meterServiceManager = IOCContainer.Get<MeterServiceManager>();
                meterServiceManager.GetCurrentWaterMeter().CommunicationMode.Mode = updateOutputType;

                var updateOctaveMask = OctaveOutputMask.CommunicationMode;
                // When the output is Modbus, the first pulse mode is forced to Forward. The Pulses
                // flag is added only if the value actually changed.
                if (updateOutputType == OutputType.Modbus && meterServiceManager.GetCurrentWaterMeter().PulseParameters.FirstPulseMode != WaterMeter.MeterLogic.DataObjects.PulseOneMode.Forward)
                {
                    meterServiceManager.GetCurrentWaterMeter().PulseParameters.FirstPulseMode =
                        WaterMeter.MeterLogic.DataObjects.PulseOneMode.Forward;
                    updateOctaveMask = updateOctaveMask.SetFlag(OctaveOutputMask.Pulses, true);
                }

                // When the new output is the extended encoder and the unit flag is false, the
                // display units are copied into the extended encoder configuration, and that
                // section is flagged for sending.
                if (IsExEncoderConfigurationVolumeUnit == false && updateOutputType == OutputType.ExtendedEncoder)
                {
                    meterServiceManager.GetCurrentWaterMeter().EncoderExtInterface.EncoderExtConfig.Units =
                        meterServiceManager.GetCurrentWaterMeter().DisplayProperties.Units;
                    updateOctaveMask = updateOctaveMask.SetFlag(OctaveOutputMask.EncoderExtended, true);
                }

                // This is the same step for the plain encoder. It writes into EncoderConfigParams
                // and flags only the Encoder section.
                if (IsEncoderConfigurationVolumeUnit == false && updateOutputType == OutputType.Encoder)
                {
                    meterServiceManager.GetCurrentWaterMeter().EncoderInterface.EncoderConfigParams.EncoderConfiguration.Units =
                        meterServiceManager.GetCurrentWaterMeter().DisplayProperties.Units;
                    updateOctaveMask = updateOctaveMask.SetFlag(OctaveOutputMask.Encoder, true);
                }

                meterServiceManager.SetOutputSettings(updateOctaveMask);
            }
	    }

        /// <summary>
        /// The chosen mode is written to both the encoder and the extended encoder interfaces, so
        /// both flags go into a single send.
        /// </summary>
        private void SelectedEncoderModeTypeChanged(SelectionChangedEventArgs pEventArgs)
        {
            if (pEventArgs.AddedItems.Count > 0)
            {
                var updateSelectedMode = (WaterMeter.MeterLogic.DataObjects.EncoderModeType)pEventArgs.AddedItems[0];

                var meterServiceManager = IOCContainer.Get<MeterServiceManager>();
                meterServiceManager.GetCurrentWaterMeter().EncoderInterface.EncoderMode.EncoderModeType = updateSelectedMode;
                meterServiceManager.GetCurrentWaterMeter().EncoderExtInterface.EncoderExtMode.EncoderModeType = updateSelectedMode;

                meterServiceManager.SetOutputSettings(OctaveOutputMask.Encoder | OctaveOutputMask.EncoderExtended);
            }
        }

        /// <summary>
        /// Stores the Modbus mode on the current meter and sends only the Modbus section.
        /// </summary>
        private void SelectedModbusModeTypeChanged(SelectionChangedEventArgs pEventArgs)
        {
            if (pEventArgs.AddedItems.Count > 0)
            {
                var updateSelectedMode = (WaterMeter.MeterLogic.DataObjects.ModbusModeType)pEventArgs.AddedItems[0];

                var meterServiceManager = IOCContainer.Get<MeterServiceManager>();
                meterServiceManager.GetCurrentWaterMeter().ModbusInterface.ModbusMode.ModbusModeType = updateSelectedMode;

                meterServiceManager.SetOutputSettings(OctaveOutputMask.Modbus);
            }
        }

        /// <summary>
        /// Stores the M-Bus mode on the current meter and sends only the Mbus section.
        /// </summary>
        private void SelectedMbusModeTypeChanged(SelectionChangedEventArgs pEventArgs)
        {
            if (pEventArgs.AddedItems.Count > 0)
            {
                var updateSelectedMode = (WaterMeter.MeterLogic.DataObjects.MbusModeType)pEventArgs.AddedItems[0];

                var meterServiceManager = IOCContainer.Get<MeterServiceManager>();
                meterServiceManager.GetCurrentWaterMeter().MbusInterface.MbusMode.ModeType = updateSelectedMode;

                meterServiceManager.SetOutputSettings(OctaveOutputMask.Mbus);
            }
        }
        
        /// <summary>
        /// Stores the pulse and 4–20 mA type and sends only the PulsesAndQ4_20 section.
        /// </summary>
        private void SelectedPulsesQ420TypeChanged(SelectionChangedEventArgs pEventArgs)
        {
            if (pEventArgs.AddedItems.Count > 0)
            {
                var updateSelectedType = (WaterMeter.MeterLogic.DataObjects.PulseAndQ420Type)pEventArgs.AddedItems[0];

                var meterServiceManager = IOCContainer.Get<MeterServiceManager>();
                meterServiceManager.GetCurrentWaterMeter().PulseAndQ420.Type = updateSelectedType;

                meterServiceManager.SetOutputSettings(OctaveOutputMask.PulsesAndQ4_20);
            }
        }

	    /// <summary>
	    /// Resets the volume through its property setter. The clear commands call no
	    /// SetOutputSettings here, unlike the selection handlers.
	    /// </summary>
	    private void ClearMaxAlarmVolume()
        {
            CzMaxAlarmVolume = 0;
        }

        private void ClearMinAlarmVolume()
        {
            CzMinAlarmVolume = 0;
        }

        private void ClearNightAlarmVolume()
        {
            CzNightAlarmVolume = 0;
        }

        /// <summary>
        /// Sets Maximum to the current meter's high flow limit and Minimum to 0. For example, a
        /// high limit of 50 gives a range of 0 to 50. It only changes view model properties and
        /// sends nothing to the meter itself.
        /// </summary>
        private void MA420DefaultValues()
        {
            var meterServiceManager = IOCContainer.Get<MeterServiceManager>();
            Maximum = meterServiceManager.GetCurrentWaterMeter().FlowLimit.High;
            Minimum = 0;
        }
    }
}

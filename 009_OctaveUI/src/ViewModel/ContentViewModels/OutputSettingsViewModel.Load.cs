/*
 * Copies the current water meter's stored configuration into the output-settings view model's
 * bindable properties in one pass. LoadOutputSettings gets the meter from the IOC container and
 * first rebuilds the pulse-width and flow limits from the meter's own units and resolutions. It
 * then walks each output section (encoder, pulse, Q420, Modbus, M-Bus, alarm over pulse, Cz and
 * external encoder), assigning plain values and splitting each bit mask into one boolean per flag.
 * A few reads depend on other state: the output type, a field-support check and the device
 * version. ClearDirty runs and m_loadModel is cleared only after every property has been set.
 */
using FluentValidation.Results;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Octave.UI.IOC;
using Octave.UI.OctaveService;
using Octave.UI.OctaveService.MeterDataFields;
using Octave.UI.View;
using Octave.WaterMeter.MeterLogic;
using Octave.WaterMeter.MeterLogic.DataObjects;
using System;
using System.Text;
using System.Windows;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.UI.Converters;
using WaterMeter.Validation.Limits;

namespace Octave.UI.ViewModel.ContentViewModels
{
    public sealed partial class OutputSettingsViewModel : ContentViewModelBase
    {
        
        /// <summary>
        /// Reads every value from one meter object without null checks. A null meter, or any null
        /// sub-object such as EncoderConfigParams, throws NullReferenceException partway through.
        /// In that case the earlier properties are already updated, and neither ClearDirty nor the
        /// m_loadModel reset runs.
        /// </summary>
        private void LoadOutputSettings()
        {
            // The meter comes from the shared MeterServiceManager, so the view model loads
            // whichever meter that service currently holds rather than one passed in by the
            // caller.
            var meter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();

            // Width limits are rebuilt from the unit and resolution read directly off the meter,
            // before any width, unit or resolution property is assigned below. This way the limits
            // already match the meter when PulseOneWidth, HighWidth and the other widths are set.
            UpdatePulse1WidthLimits(meter.PulseParameters.Units, meter.PulseParameters.FirstPulseResolution);
            // The second pulse shares the meter's single Units value with the first pulse, but
            // uses its own SecondPulseResolution.
            UpdatePulse2WidthLimits(meter.PulseParameters.Units, meter.PulseParameters.SecondPulseResolution);
            // Encoder, Modbus and M-Bus pulses each carry their own UchUnit and Resolution, unlike
            // the two plain pulses, which share one Units field.
            UpdateEncoderPulseWidthLimits(meter.EncoderInterface.EncoderPulses.UchUnit, meter.EncoderInterface.EncoderPulses.Resolution);
            UpdateModbusPulseWidthLimits(meter.ModbusInterface.ModbusPulses.UchUnit, meter.ModbusInterface.ModbusPulses.Resolution);
            UpdateMbusPulseWidthLimits(meter.MbusInterface.MbusPulses.UchUnit, meter.MbusInterface.MbusPulses.Resolution);

            // Both flow limits are built from FlowLimit.High and use the standard F3 numeric
            // format, which shows three decimals. For a High of 50, the maximum range is 0 to 50
            // and the minimum range on the next line is -50 to 0.
            MaximumLimit = new Limit<double>(0, meter.FlowLimit.High, "F3");
            // The minimum range mirrors the maximum range, with -High as its floor and zero as its
            // top. A High of 0 collapses both ranges to the single value 0.
            MinimumLimit = new Limit<double>(-meter.FlowLimit.High, 0, "F3");

            // Output Mode settings.
            SelectedOutputType = meter.CommunicationMode.Mode;
            // Both encoder variants feed the same SelectedEncoderModeType property. Only
            // ExtendedEncoder reads the mode from EncoderExtInterface; every other output type,
            // including those that are not encoders, reads it from EncoderInterface.
            if (SelectedOutputType == OutputType.ExtendedEncoder)
            {
                SelectedEncoderModeType = meter.EncoderExtInterface.EncoderExtMode.EncoderModeType;
            }
            else
            {
                SelectedEncoderModeType = meter.EncoderInterface.EncoderMode.EncoderModeType;
            }

            // Encoder Pulse settings.
            SelectedEncoderPulseMode = meter.EncoderInterface.EncoderPulses.UchEncoderPulseMode;
            // HighWidth is assigned after UpdateEncoderPulseWidthLimits has already run at the top
            // of the method, with the same UchUnit and Resolution that the next two lines assign.
            HighWidth = meter.EncoderInterface.EncoderPulses.UshPulseWidth;
            SelectedEncoderPulseUnit = meter.EncoderInterface.EncoderPulses.UchUnit;
            SelectedResolution = meter.EncoderInterface.EncoderPulses.Resolution;

            // Normal Communication - Encoder Configuration.
            AmrSerialNumber = meter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.AMRSerialNumber;
            // These encoder configuration values are copied exactly as the meter stores them, with
            // no unit conversion or range check applied here.
            SelectedExternalPower = meter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.ExternalPower;
            SelectedEncoderUnits = meter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.Units;
            SelectedFormat = meter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.Format;
            TPOR = meter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.TPOR;
            W2ClockFreq = meter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.Clock2WFreq;
            W2PulseWidth = meter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.Pulse2WWidth;
            VSenseThreshold = meter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.FvSenseThreshold;
            BatteryAccThreshold = meter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.BatteryAccessThreshold;
            PointPosition = meter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.PointPosition;
            NumberOfDigits = meter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.NumOfDigits;
            SelectedManufacturer = meter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.ManufacturerID;
            SelectedFlowType = meter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.FlowType;

            // UISendFlags is a bit mask. Each checkbox is true when HasFlag finds all bits of its
            // flag set, so the four booleans can be true in any combination, including all or
            // none.
            AlarmSelected = meter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.UISendFlags.HasFlag(SendFlags.Alarm);
            UnitSelected = meter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.UISendFlags.HasFlag(SendFlags.Unit);
            FlowSelected = meter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.UISendFlags.HasFlag(SendFlags.Flow);
            VolumeSelected = meter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.UISendFlags.HasFlag(SendFlags.Volume);

            // Reset to false on every load, whatever the meter's contents are.
            UnsupportedEnabled = false;

            // Normal Communication - Encoder Parameters.
            SelectedCounterType = meter.EncoderInterface.EncoderConfigParams.EncoderParameters.CounterType;
            SelectedParametersResolution = meter.EncoderInterface.EncoderConfigParams.EncoderParameters.Resolution;

            // AlarmsDisEn is split into one boolean per alarm bit. This encoder block reads eight
            // alarms, while the Modbus block below reads fifteen and the M-Bus block twelve.
            MeasurementFailSelected = meter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn.HasFlag(AlarmDef.MeasurementFail);
            LowBatterySelected = meter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn.HasFlag(AlarmDef.Battery);
            TamperDetectionSelected = meter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn.HasFlag(AlarmDef.Tamper);
            LeakageSelected = meter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn.HasFlag(AlarmDef.Leakage);
            WaterBurstSelected = meter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn.HasFlag(AlarmDef.PipeBurst);
            DryPipeSelected = meter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn.HasFlag(AlarmDef.Dry);
            ReverseFlowSelected = meter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn.HasFlag(AlarmDef.ReverseFlow);
            CriticalChangeSelected = meter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn.HasFlag(AlarmDef.CriticalCnfg);

            SelectedUpdateMode = meter.EncoderInterface.EncoderConfigParams.EncoderParameters.TimeUpdateMode;
            InMinutes = meter.EncoderInterface.EncoderConfigParams.EncoderParameters.EachAlarmMinutes;
            // The meter stores alarm times in its own type; ToDateTime converts each one to a
            // DateTime before it is assigned to the bound property.
            FirstTime = meter.EncoderInterface.EncoderConfigParams.EncoderParameters.FirstAlarm.ToDateTime();
            SecondTime = meter.EncoderInterface.EncoderConfigParams.EncoderParameters.SecondAlarm.ToDateTime();

            // Pulse Configuration
            SelectedPulseUnit = meter.PulseParameters.Units;
            SelectedPulseOneMode = meter.PulseParameters.FirstPulseMode;
            SelectedPulseOneResolution = meter.PulseParameters.FirstPulseResolution;
            PulseOneWidth = meter.PulseParameters.FirstPulseWidth;
            SelectedPulseTwoMode = meter.PulseParameters.SecondPulseMode;
            SelectedPulseTwoResolution = meter.PulseParameters.SecondPulseResolution;
            PulseTwoWidth = meter.PulseParameters.SecondPulseWidth;

            // PulseMaxFlow comes from the meter, but its unit label comes from the converter's
            // current flow unit, not from any field of the meter object.
            PulseMaxFlow = meter.PulseAdvParameters.PulseMaxFlow;
            PulseFlowUnits = DisplayUnitsConverter.CurrentFlowUnit();

            // Q420 Configuration
            Maximum = meter.Q420Parameters.Maximum;
            Minimum = meter.Q420Parameters.Minimum;
            MinimumHigh = meter.Q420Parameters.MinimumHigh;
            MinimumLow = meter.Q420Parameters.MinimumLow;
            
            // Uses the same current display flow unit as PulseFlowUnits above, so both labels
            // always agree after a load.
            MA420Units = DisplayUnitsConverter.CurrentFlowUnit();
            // Called only after Maximum, Minimum, MinimumHigh and MinimumLow have been assigned,
            // so Switchm420Image runs with the freshly loaded Q420 values already in place.
            Switchm420Image();

            // Modubs Configuration
            SelectedModbusMode = meter.ModbusInterface.ModbusMode.ModbusModeType;
            // Modbus connection settings are copied as stored; baud rate, polling period and
            // working mode are not checked here.
            ModbusAmrSerialNumber = meter.ModbusInterface.ModbusConfig.AMRSerialNumb;
            ModbusSlaveAddress = meter.ModbusInterface.ModbusConfig.SlaveAddress;
            SelectedModbusParity = meter.ModbusInterface.ModbusConfig.Parity;
            SelectedModbusUnits = meter.ModbusInterface.ModbusConfig.Units;
            SelectedModbusFlowResolution = meter.ModbusInterface.ModbusConfig.FlowResolution;
            SelectedModbusVolumeResolution = meter.ModbusInterface.ModbusConfig.VolumeResolution;
            ModbusOctaveAlarmStatus = meter.ModbusInterface.ModbusConfig.OctaveAlarmStatus;
            ModbusBaudRate = meter.ModbusInterface.ModbusConfig.BaudRate;
            SelectedModbusStopBit = meter.ModbusInterface.ModbusConfig.StopBit;
            ModbusWorkingMode = meter.ModbusInterface.ModbusConfig.WorkingMode;
            ModbusPollingPeriod = meter.ModbusInterface.ModbusConfig.PollingPeriod;

            // Modbus has its own update mode, interval and alarm times, read from ModbusParams
            // independently of the encoder values loaded earlier.
            SelectedModbusUpdateMode = meter.ModbusInterface.ModbusParams.TimeUpdateMode;
            ModbusInMinutes = meter.ModbusInterface.ModbusParams.EachAlarmMinutes;
            ModbusFirstTime = meter.ModbusInterface.ModbusParams.FirstAlarm.ToDateTime();
            ModbusSecondTime = meter.ModbusInterface.ModbusParams.SecondAlarm.ToDateTime();

            // Uses the same mask-to-boolean split as the encoder alarms, with a wider twelve-bit
            // set that adds ServiceRequired, WatchDog, UnitsChange and FlowAlarm.
            ModbusAlarmServiceSelected = meter.ModbusInterface.ModbusParams.AlarmsDisEn.HasFlag(AlarmDef.ServiceRequired);
            ModbusAlarmLowBatterySelected = meter.ModbusInterface.ModbusParams.AlarmsDisEn.HasFlag(AlarmDef.Battery);
            ModbusAlarmWatchdogSelected = meter.ModbusInterface.ModbusParams.AlarmsDisEn.HasFlag(AlarmDef.WatchDog);
            ModbusAlarmTamperSelected = meter.ModbusInterface.ModbusParams.AlarmsDisEn.HasFlag(AlarmDef.Tamper);
            ModbusAlarmLeakageSelected = meter.ModbusInterface.ModbusParams.AlarmsDisEn.HasFlag(AlarmDef.Leakage);
            ModbusAlarmWaterBurstSelected = meter.ModbusInterface.ModbusParams.AlarmsDisEn.HasFlag(AlarmDef.PipeBurst);
            ModbusAlarmDryPipeSelected = meter.ModbusInterface.ModbusParams.AlarmsDisEn.HasFlag(AlarmDef.Dry);
            ModbusAlarmReverseSelected = meter.ModbusInterface.ModbusParams.AlarmsDisEn.HasFlag(AlarmDef.ReverseFlow);
            ModbusAlarmUnitsChangeSelected = meter.ModbusInterface.ModbusParams.AlarmsDisEn.HasFlag(AlarmDef.UnitsChange);
            ModbusAlarmCriticalSelected = meter.ModbusInterface.ModbusParams.AlarmsDisEn.HasFlag(AlarmDef.CriticalCnfg);
            ModbusMeasFailAlarmsSelected = meter.ModbusInterface.ModbusParams.AlarmsDisEn.HasFlag(AlarmDef.MeasurementFail);
            ModbusFlowRateAlarmSelected = meter.ModbusInterface.ModbusParams.AlarmsDisEn.HasFlag(AlarmDef.FlowAlarm);

            // Only this Modbus block reads the three pressure bits; the M-Bus and alarm-over-pulse
            // blocks below have no pressure checkboxes.
            ModbusPSCommunicationErrorSelected = meter.ModbusInterface.ModbusParams.AlarmsDisEn.HasFlag(AlarmDef.PressureCommError);
            ModbusPSLowPressureSelected = meter.ModbusInterface.ModbusParams.AlarmsDisEn.HasFlag(AlarmDef.PressureLeak);
            ModbusPSHighPressureSelected = meter.ModbusInterface.ModbusParams.AlarmsDisEn.HasFlag(AlarmDef.PressureBurst);

            //Modbus Pulse Configuration
            SelectedModbusPulseMode = meter.ModbusInterface.ModbusPulses.UchPulseMode;
            // ModbusHighWidth is set after UpdateModbusPulseWidthLimits has run with the same
            // UchUnit and Resolution assigned on the next two lines.
            ModbusHighWidth = meter.ModbusInterface.ModbusPulses.UshPulseWidth;
            SelectedModbusPulseUnit = meter.ModbusInterface.ModbusPulses.UchUnit;
            SelectedModbusPulseResolution = meter.ModbusInterface.ModbusPulses.Resolution;

            // MBUS
            SelectedMbusMode = meter.MbusInterface.MbusMode.ModeType;
            // M-Bus mirrors the Modbus configuration, except that it has no parity, stop bit or
            // OctaveAlarmStatus values.
            MbusAmrSerialNumber = meter.MbusInterface.MbusConfig.AMRSerialNumb;
            MbusSlaveAddress = meter.MbusInterface.MbusConfig.SlaveAddress;
            SelectedMbusUnits = meter.MbusInterface.MbusConfig.Units;
            SelectedMbusFlowResolution = meter.MbusInterface.MbusConfig.FlowResolution;
            SelectedMbusVolumeResolution = meter.MbusInterface.MbusConfig.VolumeResolution;
            MbusBaudRate = meter.MbusInterface.MbusConfig.BaudRate;
            MbusWorkingMode = meter.MbusInterface.MbusConfig.WorkingMode;
            MbusPollingPeriod = meter.MbusInterface.MbusConfig.PollingPeriod;

            SelectedMbusUpdateMode = meter.MbusInterface.MbusParams.TimeUpdateMode;
            MbusInMinutes = meter.MbusInterface.MbusParams.EachAlarmMinutes;
            MbusFirstTime = meter.MbusInterface.MbusParams.FirstAlarm.ToDateTime();
            MbusSecondTime = meter.MbusInterface.MbusParams.SecondAlarm.ToDateTime();

            // Reads the same twelve alarm bits as the Modbus block, but from MbusParams.
            MbusAlarmServiceSelected = meter.MbusInterface.MbusParams.AlarmsDisEn.HasFlag(AlarmDef.ServiceRequired);
            MbusAlarmLowBatterySelected = meter.MbusInterface.MbusParams.AlarmsDisEn.HasFlag(AlarmDef.Battery);
            MbusAlarmWatchdogSelected = meter.MbusInterface.MbusParams.AlarmsDisEn.HasFlag(AlarmDef.WatchDog);
            MbusAlarmTamperSelected = meter.MbusInterface.MbusParams.AlarmsDisEn.HasFlag(AlarmDef.Tamper);
            MbusAlarmLeakageSelected = meter.MbusInterface.MbusParams.AlarmsDisEn.HasFlag(AlarmDef.Leakage);
            MbusAlarmWaterBurstSelected = meter.MbusInterface.MbusParams.AlarmsDisEn.HasFlag(AlarmDef.PipeBurst);
            MbusAlarmDryPipeSelected = meter.MbusInterface.MbusParams.AlarmsDisEn.HasFlag(AlarmDef.Dry);
            MbusAlarmReverseSelected = meter.MbusInterface.MbusParams.AlarmsDisEn.HasFlag(AlarmDef.ReverseFlow);
            MbusAlarmUnitsChangeSelected = meter.MbusInterface.MbusParams.AlarmsDisEn.HasFlag(AlarmDef.UnitsChange);
            MbusAlarmCriticalSelected = meter.MbusInterface.MbusParams.AlarmsDisEn.HasFlag(AlarmDef.CriticalCnfg);
            MbusMeasFailAlarmsSelected = meter.MbusInterface.MbusParams.AlarmsDisEn.HasFlag(AlarmDef.MeasurementFail);
            MbusFlowRateAlarmSelected = meter.MbusInterface.MbusParams.AlarmsDisEn.HasFlag(AlarmDef.FlowAlarm);

            // Mbus Pulse Configuration
            SelectedMbusPulseMode = meter.MbusInterface.MbusPulses.UchPulseMode;
            // MbusHighWidth follows UpdateMbusPulseWidthLimits, which ran at the start of the
            // method with this same unit and resolution.
            MbusHighWidth = meter.MbusInterface.MbusPulses.UshPulseWidth;
            SelectedMbusPulseUnit = meter.MbusInterface.MbusPulses.UchUnit;
            SelectedMbusPulseResolution = meter.MbusInterface.MbusPulses.Resolution;

            // Telegram is another bit mask, and each of the nine booleans reflects one
            // MbusTelegram bit. NetUnsignedVolume and NetSignedVolume can both be true at once if
            // both bits are set.
            MbusTelegramAlarms = meter.MbusAdvConfig.Telegram.HasFlag(MbusTelegram.Alarms);
            MbusTelegramTemperature = meter.MbusAdvConfig.Telegram.HasFlag(MbusTelegram.Temperature);
            MbusTelegramSupplierInfo = meter.MbusAdvConfig.Telegram.HasFlag(MbusTelegram.SupplierInfo);
            MbusTelegramFwVolume = meter.MbusAdvConfig.Telegram.HasFlag(MbusTelegram.FwVolume);
            MbusTelegramBwVolume = meter.MbusAdvConfig.Telegram.HasFlag(MbusTelegram.BwVolume);
            MbusTelegramRtcMeter = meter.MbusAdvConfig.Telegram.HasFlag(MbusTelegram.RtcMeter);
            MbusTelegramNetUnsignedVol = meter.MbusAdvConfig.Telegram.HasFlag(MbusTelegram.NetUnsignedVolume);
            MbusTelegramNetSignedVol = meter.MbusAdvConfig.Telegram.HasFlag(MbusTelegram.NetSignedVolume);
            MbusTelegramFlow = meter.MbusAdvConfig.Telegram.HasFlag(MbusTelegram.Flow);

            MbusDeviceId = meter.MbusAdvConfig.DeviceId;

            // Alarm Over Pulse Configuration
            SelectedPulseAlarmMode = meter.AlarmOverPulse.AlarmPulse[0].Mode;
            // Slot 0 of AlarmPulse feeds the Pulse alarm properties, slot 1 the Encoder ones and
            // slot 2 the Modbus ones. The array must hold at least three entries, or the later
            // indexes throw IndexOutOfRangeException.
            PulseAlarmPeriod = meter.AlarmOverPulse.AlarmPulse[0].Duration;
            PulseAlarmRepeatTime = meter.AlarmOverPulse.AlarmPulse[0].Polling;

            // Each slot's AlarmEnable mask is split into the same twelve bits used by the Modbus
            // and M-Bus parameter blocks.
            PulseAlarmServiceSelected = meter.AlarmOverPulse.AlarmPulse[0].AlarmEnable.HasFlag(AlarmDef.ServiceRequired);
            PulseAlarmLowBatterySelected = meter.AlarmOverPulse.AlarmPulse[0].AlarmEnable.HasFlag(AlarmDef.Battery);
            PulseAlarmWatchdogSelected = meter.AlarmOverPulse.AlarmPulse[0].AlarmEnable.HasFlag(AlarmDef.WatchDog);
            PulseAlarmTamperSelected = meter.AlarmOverPulse.AlarmPulse[0].AlarmEnable.HasFlag(AlarmDef.Tamper);
            PulseAlarmLeakageSelected = meter.AlarmOverPulse.AlarmPulse[0].AlarmEnable.HasFlag(AlarmDef.Leakage);
            PulseAlarmWaterBurstSelected = meter.AlarmOverPulse.AlarmPulse[0].AlarmEnable.HasFlag(AlarmDef.PipeBurst);
            PulseAlarmDryPipeSelected = meter.AlarmOverPulse.AlarmPulse[0].AlarmEnable.HasFlag(AlarmDef.Dry);
            PulseAlarmReverseSelected = meter.AlarmOverPulse.AlarmPulse[0].AlarmEnable.HasFlag(AlarmDef.ReverseFlow);
            PulseAlarmUnitsChangeSelected = meter.AlarmOverPulse.AlarmPulse[0].AlarmEnable.HasFlag(AlarmDef.UnitsChange);
            PulseAlarmCriticalSelected = meter.AlarmOverPulse.AlarmPulse[0].AlarmEnable.HasFlag(AlarmDef.CriticalCnfg);
            PulseMeasFailAlarmsSelected = meter.AlarmOverPulse.AlarmPulse[0].AlarmEnable.HasFlag(AlarmDef.MeasurementFail);
            PulseFlowRateAlarmSelected = meter.AlarmOverPulse.AlarmPulse[0].AlarmEnable.HasFlag(AlarmDef.FlowAlarm);

            // Slot 1 is read exactly like slot 0, but into the Encoder-prefixed properties.
            SelectedEncoderPulseAlarmMode = meter.AlarmOverPulse.AlarmPulse[1].Mode;
            EncoderPulseAlarmPeriod = meter.AlarmOverPulse.AlarmPulse[1].Duration;
            EncoderPulseAlarmRepeatTime = meter.AlarmOverPulse.AlarmPulse[1].Polling;

            EncoderPulseAlarmServiceSelected = meter.AlarmOverPulse.AlarmPulse[1].AlarmEnable.HasFlag(AlarmDef.ServiceRequired);
            EncoderPulseAlarmLowBatterySelected = meter.AlarmOverPulse.AlarmPulse[1].AlarmEnable.HasFlag(AlarmDef.Battery);
            EncoderPulseAlarmWatchdogSelected = meter.AlarmOverPulse.AlarmPulse[1].AlarmEnable.HasFlag(AlarmDef.WatchDog);
            EncoderPulseAlarmTamperSelected = meter.AlarmOverPulse.AlarmPulse[1].AlarmEnable.HasFlag(AlarmDef.Tamper);
            EncoderPulseAlarmLeakageSelected = meter.AlarmOverPulse.AlarmPulse[1].AlarmEnable.HasFlag(AlarmDef.Leakage);
            EncoderPulseAlarmWaterBurstSelected = meter.AlarmOverPulse.AlarmPulse[1].AlarmEnable.HasFlag(AlarmDef.PipeBurst);
            EncoderPulseAlarmDryPipeSelected = meter.AlarmOverPulse.AlarmPulse[1].AlarmEnable.HasFlag(AlarmDef.Dry);
            EncoderPulseAlarmReverseSelected = meter.AlarmOverPulse.AlarmPulse[1].AlarmEnable.HasFlag(AlarmDef.ReverseFlow);
            EncoderPulseAlarmUnitsChangeSelected = meter.AlarmOverPulse.AlarmPulse[1].AlarmEnable.HasFlag(AlarmDef.UnitsChange);
            EncoderPulseAlarmCriticalSelected = meter.AlarmOverPulse.AlarmPulse[1].AlarmEnable.HasFlag(AlarmDef.CriticalCnfg);
            EncoderPulseMeasFailAlarmSelected = meter.AlarmOverPulse.AlarmPulse[1].AlarmEnable.HasFlag(AlarmDef.MeasurementFail);
            EncoderPulseAlarmFlowRateSelected = meter.AlarmOverPulse.AlarmPulse[1].AlarmEnable.HasFlag(AlarmDef.FlowAlarm);

            // Slot 2 goes to the Modbus-prefixed properties, separate from the ModbusParams alarm
            // booleans loaded earlier.
            SelectedModbusPulseAlarmMode = meter.AlarmOverPulse.AlarmPulse[2].Mode;
            ModbusPulseAlarmPeriod = meter.AlarmOverPulse.AlarmPulse[2].Duration;
            ModbusPulseAlarmRepeatTime = meter.AlarmOverPulse.AlarmPulse[2].Polling;

            ModbusPulseAlarmServiceSelected = meter.AlarmOverPulse.AlarmPulse[2].AlarmEnable.HasFlag(AlarmDef.ServiceRequired);
            ModbusPulseAlarmLowBatterySelected = meter.AlarmOverPulse.AlarmPulse[2].AlarmEnable.HasFlag(AlarmDef.Battery);
            ModbusPulseAlarmWatchdogSelected = meter.AlarmOverPulse.AlarmPulse[2].AlarmEnable.HasFlag(AlarmDef.WatchDog);
            ModbusPulseAlarmTamperSelected = meter.AlarmOverPulse.AlarmPulse[2].AlarmEnable.HasFlag(AlarmDef.Tamper);
            ModbusPulseAlarmLeakageSelected = meter.AlarmOverPulse.AlarmPulse[2].AlarmEnable.HasFlag(AlarmDef.Leakage);
            ModbusPulseAlarmWaterBurstSelected = meter.AlarmOverPulse.AlarmPulse[2].AlarmEnable.HasFlag(AlarmDef.PipeBurst);
            ModbusPulseAlarmDryPipeSelected = meter.AlarmOverPulse.AlarmPulse[2].AlarmEnable.HasFlag(AlarmDef.Dry);
            ModbusPulseAlarmReverseSelected = meter.AlarmOverPulse.AlarmPulse[2].AlarmEnable.HasFlag(AlarmDef.ReverseFlow);
            ModbusPulseAlarmUnitsChangeSelected = meter.AlarmOverPulse.AlarmPulse[2].AlarmEnable.HasFlag(AlarmDef.UnitsChange);
            ModbusPulseAlarmCriticalSelected = meter.AlarmOverPulse.AlarmPulse[2].AlarmEnable.HasFlag(AlarmDef.CriticalCnfg);
            ModbusPulseMeasFailAlarmSelected = meter.AlarmOverPulse.AlarmPulse[2].AlarmEnable.HasFlag(AlarmDef.MeasurementFail);
            ModbusPulseAlarmFlowAlarmSelected = meter.AlarmOverPulse.AlarmPulse[2].AlarmEnable.HasFlag(AlarmDef.FlowAlarm);

            // M-Bus alarm-over-pulse settings come from the separate MbusAlarmOverPulse object
            // rather than a fourth AlarmPulse slot. They carry the same mode, duration, polling
            // and twelve alarm bits.
            SelectedMbusPulseAlarmMode = meter.MbusAlarmOverPulse.Mode;
            MbusPulseAlarmPeriod = meter.MbusAlarmOverPulse.Duration;
            MbusPulseAlarmRepeatTime = meter.MbusAlarmOverPulse.Polling;

            MbusPulseAlarmServiceSelected = meter.MbusAlarmOverPulse.AlarmEnable.HasFlag(AlarmDef.ServiceRequired);
            MbusPulseAlarmLowBatterySelected = meter.MbusAlarmOverPulse.AlarmEnable.HasFlag(AlarmDef.Battery);
            MbusPulseAlarmWatchdogSelected = meter.MbusAlarmOverPulse.AlarmEnable.HasFlag(AlarmDef.WatchDog);
            MbusPulseAlarmTamperSelected = meter.MbusAlarmOverPulse.AlarmEnable.HasFlag(AlarmDef.Tamper);
            MbusPulseAlarmLeakageSelected = meter.MbusAlarmOverPulse.AlarmEnable.HasFlag(AlarmDef.Leakage);
            MbusPulseAlarmWaterBurstSelected = meter.MbusAlarmOverPulse.AlarmEnable.HasFlag(AlarmDef.PipeBurst);
            MbusPulseAlarmDryPipeSelected = meter.MbusAlarmOverPulse.AlarmEnable.HasFlag(AlarmDef.Dry);
            MbusPulseAlarmReverseSelected = meter.MbusAlarmOverPulse.AlarmEnable.HasFlag(AlarmDef.ReverseFlow);
            MbusPulseAlarmUnitsChangeSelected = meter.MbusAlarmOverPulse.AlarmEnable.HasFlag(AlarmDef.UnitsChange);
            MbusPulseAlarmCriticalSelected = meter.MbusAlarmOverPulse.AlarmEnable.HasFlag(AlarmDef.CriticalCnfg);
            MbusPulseMeasFailAlarmSelected = meter.MbusAlarmOverPulse.AlarmEnable.HasFlag(AlarmDef.MeasurementFail);
            MbusPulseAlarmFlowRateSelected = meter.MbusAlarmOverPulse.AlarmEnable.HasFlag(AlarmDef.FlowAlarm);

            //Czech Configuration
            CZManufactorSN = meter.CzBaseConfig.ManufacturSerialNumber;
            // Cz base settings are copied as stored, with no conversion between units or
            // resolution here.
            CZSerialNumber = meter.CzBaseConfig.SerialNumber;
            CZSelectedUnits = meter.CzBaseConfig.Units;
            CZSelectedResolution = meter.CzBaseConfig.Resolution;
            CZStartDelay = meter.CzBaseConfig.StartDelay;
            CZCommTimeOut = meter.CzBaseConfig.CommTimeOut;
            CZLeakTime = meter.CzBaseConfig.LeakTime;
            CZLeakThreshold = meter.CzBaseConfig.LeakageThreshold;
            CZMaxFlowAvg = meter.CzBaseConfig.MaxFlowAvg;
            CZMinFlowAvg = meter.CzBaseConfig.MinFlowAvg;

            CzSelectedSavePeriod = meter.CzConfig.SavePeriod;
            CzSelectedDayLightMode = meter.CzConfig.DayLightSaving;
            CzFrameConfig = meter.CzConfig.FrameConfig;
            CzStatusConfig = meter.CzConfig.StatusConfig;

            // Each store period is kept as separate hour, day and month values for the first and
            // second period, not as a single date value.
            CzStoreFirstPeriodHour = meter.CzConfig.FirstPeriodHour;
            CzStoreFirstPeriodDay = meter.CzConfig.FirstPeriodDay;
            CzStoreFirstPeriodMonth = meter.CzConfig.FirstPeriodMonth;
            CzStoreSecondPeriodHour = meter.CzConfig.SecondPeriodHour;
            CzStoreSecondPeriodDay = meter.CzConfig.SecondPeriodDay;
            CzStoreSecondPeriodMonth = meter.CzConfig.SecondPeriodMonth;

            CzMaxAlarmVolume = meter.CzConfig.MaxAlarmVolume;
            CzMinAlarmVolume = meter.CzConfig.MinAlarmVolume;
            CzNightAlarmVolume = meter.CzConfig.NightAlarmVolume;

            CzSelectedMaxAlarmPeriod = meter.CzConfig.MaxAlarmPeriod;
            CzSelectedMinAlarmPeriod = meter.CzConfig.MinAlarmPeriod;
            CzSelectedMaxAlarmType = meter.CzConfig.MaxAlarmType;
            CzMaxAlarmThreshold = meter.CzConfig.MaxAlarmThreshold;
            CzMinAlarmThreshold = meter.CzConfig.MinAlarmThreshold;
            CzMaxAlarmScale = meter.CzConfig.MaxAlarmScale;
            CzMinAlarmScale = meter.CzConfig.MinAlarmScale;

            CzNightAlarmStartHour = meter.CzConfig.NightAlarmStartHour;
            CzNightAlarmEndHour = meter.CzConfig.NightAlarmEndHour;

            // A new array of the same length is allocated and then filled, so the view model never
            // holds a reference to the meter's own array. For a five-entry source, a fresh
            // five-float array receives copies of all five values. A null HistoThreshold throws
            // NullReferenceException when Length is read.
            CzHistogramThreshold = new float[meter.CzConfig.HistoThreshold.Length];
            Array.Copy(meter.CzConfig.HistoThreshold, CzHistogramThreshold, meter.CzConfig.HistoThreshold.Length);


            // Each entry is wrapped in a new CzHistogramItem built from the matching meter entry,
            // giving an array the same length as HistTimeDistrib. An empty source gives an empty
            // array and runs no loop iterations.
            CzHistTimeDistrib = new CzHistogramItem[meter.CzConfig.HistTimeDistrib.Length];
            for (int i = 0; i < meter.CzConfig.HistTimeDistrib.Length; i++)
            {
                CzHistTimeDistrib[i] = new CzHistogramItem(meter.CzConfig.HistTimeDistrib[i]);
            }
            // Both arrays are filled after their properties were assigned, and writing to array
            // elements raises no notification. These explicit RaisePropertyChanged calls let
            // bindings read the filled contents rather than the empty arrays.
            RaisePropertyChanged(() => CzHistogramThreshold);
            RaisePropertyChanged(() => CzHistTimeDistrib);

            SelectedPulseAndQ420Type = meter.PulseAndQ420.Type;

            // External Encoder Configuration
            ExtEncAmrSerialNumber = meter.EncoderExtInterface.EncoderExtConfig.AMRSerialNumber;
            ExtEncSelectedEncoderUnits = meter.EncoderExtInterface.EncoderExtConfig.Units;
            ExtEncSelectedFormat = meter.EncoderExtInterface.EncoderExtConfig.Format;
            ExtEncMessageType = meter.EncoderExtInterface.EncoderExtConfig.MessageType;
            ExtEncTPOR = meter.EncoderExtInterface.EncoderExtConfig.TPOR;
            ExtEncW2PulseWidth = meter.EncoderExtInterface.EncoderExtConfig.Pulse2WWidth;
            // The explicit byte cast keeps only the low eight bits of a wider value in the default
            // unchecked context; for example, 300 becomes 44.
            ExtEncNumberOfDigits = (byte)meter.EncoderExtInterface.EncoderExtConfig.NumOfDigits;
            ExtEncSelectedManufacturer = meter.EncoderExtInterface.EncoderExtConfig.ManufacturerID;


            ExtEncPressureUnits = meter.EncoderExtInterface.EncoderExtConfig.PressureUnits;
            // When the ExtEncManufacturer field is reported as supported, temperature units come
            // from the meter's TemperatureConfig.Mode. Otherwise they come from the external
            // encoder config.
            if (MeterFieldSupportManager.IsFieldSupport(MeterFieldType.ExtEncManufacturer))
            {
                ExtEncTemperatureUnits = meter.TemperatureConfig.Mode;
            }
            else
            {
                ExtEncTemperatureUnits = meter.EncoderExtInterface.EncoderExtConfig.TemperatureUnits;
            }
            
            
            // SendFlags is split the same way as the other masks, one boolean per
            // EncoderExtSendFlags bit.
            ExtEncVolumeSelected = meter.EncoderExtInterface.EncoderExtConfig.SendFlags.HasFlag(EncoderExtSendFlags.Volume);
            ExtEncAlarmSelected = meter.EncoderExtInterface.EncoderExtConfig.SendFlags.HasFlag(EncoderExtSendFlags.Alarms);
            ExtEncPressureSelected = meter.EncoderExtInterface.EncoderExtConfig.SendFlags.HasFlag(EncoderExtSendFlags.PressureValue);
            ExtEncTemperatureSelected = meter.EncoderExtInterface.EncoderExtConfig.SendFlags.HasFlag(EncoderExtSendFlags.TemperatureValue);

            // The comparison uses the ordering of DeviceVersion values. At OctaveVersion_4_02_29
            // or later, the checkbox reflects the MaxFlow bit; on earlier devices, the same
            // checkbox reflects the CurrentFlow bit.
            if (DeviceVersion >= DeviceVersion.OctaveVersion_4_02_29)
            {
                ExtEncMaxFlowSelected = meter.EncoderExtInterface.EncoderExtConfig.SendFlags.
                        HasFlag(EncoderExtSendFlags.MaxFlow);
            }
            else
            {
                ExtEncMaxFlowSelected = meter.EncoderExtInterface.EncoderExtConfig.SendFlags.
                        HasFlag(EncoderExtSendFlags.CurrentFlow);
            }
                

            // ClearDirty runs only after every property above has been assigned, so no assignment
            // in this method happens after it.
            ClearDirty();
            // m_loadModel is cleared as the very last step, after ClearDirty, so it keeps its
            // previous value while all of the assignments above run.
            m_loadModel = false;
        }
    }
}

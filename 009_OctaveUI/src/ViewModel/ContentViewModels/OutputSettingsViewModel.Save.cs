/*
 * Saves the output-settings screen by copying its bound properties into the current water meter.
 * Each group of settings (communication mode, encoder, pulses, 4-20 mA, Modbus, M-Bus, alarms over
 * pulse, CZ and extended encoder) follows the same steps. An object is built from the group's
 * current state, the view-model values are written into the live meter object, and NotEquals
 * compares the two. Each comparison sets one bit in an OctaveOutputMask, and the mask goes to
 * MeterServiceManager.SetOutputSettings at the end. Pulse widths under 10 need the user's
 * confirmation first, and declining stops the save before anything is written.
 */
namespace Octave.UI.ViewModel.ContentViewModels
{
    using System;

    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Messaging;
    
    using Octave.UI.IOC;
    using Octave.UI.OctaveService;
    using Octave.UI.OctaveService.Enums;
    using Octave.WaterMeter.MeterLogic.DataObjects;
    using Octave.Communication.OctaveComm.Adapter.DataTypes;
    using Octave.UI.Properties;
    using Octave.UI.SystemNotifications;
    using Octave.Infra.Extensions;

    public sealed partial class OutputSettingsViewModel : ContentViewModelBase
    {
        /// <summary>
        /// Runs base.SaveChanges first and then does nothing more unless IsValid holds. It asks for
        /// confirmation of short pulse widths, then writes every settings group into the meter
        /// returned by GetCurrentWaterMeter and builds a mask of the groups that changed. The mask
        /// is handed to SetOutputSettings once, as the last step. The meter object is changed in
        /// place, so the group order matters: a group's before-state must be captured before any of
        /// its fields are written, or that group's mask bit would come out unset.
        /// </summary>
        public override void SaveChanges()
        {
            // The base save runs before the validity check and before the pulse-width questions,
            // so it has already happened even if the user declines a question below.
            base.SaveChanges();

            // When the view model is not valid, the meter is not touched and SetOutputSettings is
            // not called.
            if (IsValid)
            {
                // The same MeterServiceManager is fetched again at the end to send the mask, so
                // both the writes and the send go through the container's instance.
                var waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
                // The pulse-width questions all come before the first write to the meter, so a
                // "no" answer returns with the meter object unchanged.
                if (SelectedOutputType == OutputType.Pulse)
                {
                    // A width of 8 asks the question, and a width of 10 or more passes silently.
                    // If ShowQuestion returns false the save is abandoned, and if it returns true
                    // the code goes on to the next check.
                    if (PulseOneWidth < 10 &&
                        !SystemNotification.ShowQuestion(Resources.PulseMinWarning))
                    {
                        return;
                    }
                    // The second width is checked only when pulse one's mode is not None. For
                    // example, mode None with PulseTwoWidth 5 asks nothing here, while any other
                    // mode with width 5 asks again.
                    if (SelectedPulseOneMode != PulseOneMode.None &&
                        PulseTwoWidth < 10 &&
                        !SystemNotification.ShowQuestion(Resources.PulseMinWarning))
                    {
                        return;
                    }
                }

                // This check runs independently of the Pulse branch above. It covers the combined
                // pulse and 4-20 mA output unless the type is current-only, so PulseAndMA420 with
                // Q420mAOnly and width 3 is saved without a question.
                if (SelectedOutputType == OutputType.PulseAndMA420
                    && SelectedPulseAndQ420Type != PulseAndQ420Type.Q420mAOnly
                    && PulseTwoWidth < 10
                    && !SystemNotification.ShowQuestion(Resources.PulseMinWarning))
                {
                    return;
                }

                // Starts with no groups marked. Each section below ORs in its own bit only when
                // its settings differ after the writes. For example, if only Modbus and M-Bus
                // values changed, the mask ends as Modbus | Mbus.
                OctaveOutputMask outputMask = OctaveOutputMask.None;

                // The before-state is built through the CommunicationMode constructor before Mode
                // is overwritten. If this line were moved below the assignment, NotEquals would
                // compare the new value with itself and the CommunicationMode bit would stay
                // clear.
                var oldOutputSettings = new CommunicationMode(waterMeter.CommunicationMode);
                waterMeter.CommunicationMode.Mode = SelectedOutputType;
                // SetFlag receives the result of NotEquals as the value for this bit, so the bit
                // tracks whether the mode differs from the snapshot.
                outputMask = outputMask.SetFlag(OctaveOutputMask.CommunicationMode, 
                    CommunicationMode.NotEquals(waterMeter.CommunicationMode, oldOutputSettings));

                #region Encoder
                // The encoder snapshot covers the whole EncoderInterface, so any of the pulse,
                // configuration or parameter writes that follow can set the Encoder bit.
                var oldEncoderSettings = new EncoderInterface(waterMeter.EncoderInterface);
                waterMeter.EncoderInterface.EncoderMode.EncoderModeType = SelectedEncoderModeType;
                waterMeter.EncoderInterface.EncoderPulses.UchEncoderPulseMode = SelectedEncoderPulseMode;
                waterMeter.EncoderInterface.EncoderPulses.UshPulseWidth = HighWidth;
                waterMeter.EncoderInterface.EncoderPulses.UchUnit = SelectedEncoderPulseUnit;
                waterMeter.EncoderInterface.EncoderPulses.Resolution = SelectedResolution;

                // Encoder configuration fields are copied one to one from the view model, with no
                // range checks here. Their validation rests on IsValid above.
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.AMRSerialNumber = AmrSerialNumber;
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.ExternalPower = SelectedExternalPower;
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.Format = SelectedFormat;
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.TPOR = TPOR;
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.Clock2WFreq = W2ClockFreq;
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.Pulse2WWidth = W2PulseWidth;
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.FvSenseThreshold = VSenseThreshold;
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.BatteryAccessThreshold = BatteryAccThreshold;
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.PointPosition = PointPosition;
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.NumOfDigits = NumberOfDigits;
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.ManufacturerID = SelectedManufacturer;
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.Units = SelectedEncoderUnits;
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.FlowType = SelectedFlowType;
                // Each send flag is updated from the value stored in UISendFlags, so flags not
                // named in these four calls are passed through from that stored value.
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.UISendFlags = waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.UISendFlags.SetFlag(SendFlags.Alarm, AlarmSelected);
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.UISendFlags = waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.UISendFlags.SetFlag(SendFlags.Unit, UnitSelected);
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.UISendFlags = waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.UISendFlags.SetFlag(SendFlags.Flow, FlowSelected);
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.UISendFlags = waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.UISendFlags.SetFlag(SendFlags.Volume, VolumeSelected);

                // The counter type and resolution are written before the alarm flags and the time
                // fields. All of them are copied into the extended encoder's parameters further
                // down.
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.CounterType = SelectedCounterType;
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.Resolution = SelectedParametersResolution;
                // The values of AlarmsDisabledExtended and AlarmsDisabled are cast to AlarmDef, so
                // their numeric values must line up with AlarmDef bits for these calls to touch
                // the intended flag. The chain starts from the stored AlarmsDisEn value rather
                // than from zero.
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn = waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn
                    .SetFlag((AlarmDef)AlarmsDisabledExtended.MeasFail, MeasurementFailSelected)
                    .SetFlag((AlarmDef)AlarmsDisabledExtended.LowBattery, LowBatterySelected);
                // Tamper, leakage, burst, dry pipe and reverse flow use AlarmsDisabled values,
                // while MeasFail, LowBattery and CriticalAlarm use AlarmsDisabledExtended. Each
                // call reassigns AlarmsDisEn from its previous result.
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn = waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn
                    .SetFlag((AlarmDef)AlarmsDisabled.Tamper, TamperDetectionSelected);
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn = waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn
                    .SetFlag((AlarmDef)AlarmsDisabled.Leakage, LeakageSelected);
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn = waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn
                    .SetFlag((AlarmDef)AlarmsDisabled.WaterBurst, WaterBurstSelected);
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn = waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn
                    .SetFlag((AlarmDef)AlarmsDisabled.DryPipe, DryPipeSelected);
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn = waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn
                    .SetFlag((AlarmDef)AlarmsDisabled.ReverseFlow, ReverseFlowSelected);
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn = waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn
                    .SetFlag((AlarmDef)AlarmsDisabledExtended.CriticalAlarm, CriticalChangeSelected);
                // FirstAlarm and SecondAlarm are filled through FromDateTime on the existing
                // objects rather than by replacing them.
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.TimeUpdateMode = SelectedUpdateMode;
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.EachAlarmMinutes = InMinutes;
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.FirstAlarm.FromDateTime(FirstTime);
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.SecondAlarm.FromDateTime(SecondTime);

                // The encoder parameters just written are mirrored into the extended encoder's
                // parameter block. This happens before the extended encoder snapshot is taken
                // further down, so these copies do not count toward the EncoderExtended bit; only
                // the Encoder bit can reflect them.
                waterMeter.EncoderExtInterface.EncoderParams.TimeUpdateMode = waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.TimeUpdateMode;
                waterMeter.EncoderExtInterface.EncoderParams.EachAlarmMinutes = waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.EachAlarmMinutes;
                waterMeter.EncoderExtInterface.EncoderParams.FirstAlarm = waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.FirstAlarm;
                waterMeter.EncoderExtInterface.EncoderParams.SecondAlarm = waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.SecondAlarm;
                waterMeter.EncoderExtInterface.EncoderParams.CounterType = waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.CounterType;
                waterMeter.EncoderExtInterface.EncoderParams.AlarmsDisEn = waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn;
                waterMeter.EncoderExtInterface.EncoderParams.Resolution = waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.Resolution;

                // The Encoder bit is decided here, before the 2W pulse-width update at the end of
                // the method. That later write to the encoder configuration cannot set this bit.
                outputMask = outputMask.SetFlag(OctaveOutputMask.Encoder, 
                    EncoderInterface.NotEquals(waterMeter.EncoderInterface, oldEncoderSettings));
                #endregion

                #region Pulses
                // The pulse snapshot is taken after the width questions have passed, so any width
                // below 10 stored here has been confirmed by the user.
                var oldPulseSettings = new PulseParameters(waterMeter.PulseParameters);
                waterMeter.PulseParameters.Units = SelectedPulseUnit;
                waterMeter.PulseParameters.FirstPulseMode = SelectedPulseOneMode;
                waterMeter.PulseParameters.FirstPulseResolution = SelectedPulseOneResolution;
                waterMeter.PulseParameters.FirstPulseWidth = PulseOneWidth;
                waterMeter.PulseParameters.SecondPulseMode = SelectedPulseTwoMode;
                waterMeter.PulseParameters.SecondPulseResolution = SelectedPulseTwoResolution;
                waterMeter.PulseParameters.SecondPulseWidth = PulseTwoWidth;
                // Only the seven PulseParameters fields written above are set here, so this bit
                // changes only if one of them differs from the snapshot.
                outputMask = outputMask.SetFlag(OctaveOutputMask.Pulses, 
                    PulseParameters.NotEquals(waterMeter.PulseParameters, oldPulseSettings));

                // Maximum pulse flow has its own mask bit, PulsesAdv, separate from the Pulses
                // bit.
                var oldPulseAdvSettings = new PulseAdvParameters(waterMeter.PulseAdvParameters);
                waterMeter.PulseAdvParameters.PulseMaxFlow = PulseMaxFlow;
                outputMask = outputMask.SetFlag(OctaveOutputMask.PulsesAdv,
                    PulseAdvParameters.NotEquals(waterMeter.PulseAdvParameters, oldPulseAdvSettings));
                #endregion

                #region Q4/20
                // The four 4-20 mA limits are stored as given. No ordering between Minimum,
                // MinimumLow, MinimumHigh and Maximum is enforced in this method.
                var oldQ420Settings = new Q420Parameters(waterMeter.Q420Parameters);
                waterMeter.Q420Parameters.Maximum = Maximum;
                waterMeter.Q420Parameters.Minimum = Minimum;
                waterMeter.Q420Parameters.MinimumHigh = MinimumHigh;
                waterMeter.Q420Parameters.MinimumLow = MinimumLow;

                // Switchm420Image is called after the limits are written and before the
                // comparison.
                Switchm420Image();
                // The Q4_20 bit compares the Q420Parameters object with its snapshot after the
                // Switchm420Image call.
                outputMask = outputMask.SetFlag(OctaveOutputMask.Q4_20, 
                    Q420Parameters.NotEquals(waterMeter.Q420Parameters, oldQ420Settings));
                #endregion

                #region Modbus
                // The Modbus snapshot covers mode, configuration, parameters and pulses, so a
                // change in any of them sets the single Modbus bit.
                var oldModBusSettings = new ModbusInterface(waterMeter.ModbusInterface);
                waterMeter.ModbusInterface.ModbusMode.ModbusModeType = SelectedModbusMode;
                waterMeter.ModbusInterface.ModbusConfig.AMRSerialNumb = ModbusAmrSerialNumber;
                waterMeter.ModbusInterface.ModbusConfig.SlaveAddress = ModbusSlaveAddress;
                waterMeter.ModbusInterface.ModbusConfig.Parity = SelectedModbusParity;
                waterMeter.ModbusInterface.ModbusConfig.Units = SelectedModbusUnits;
                waterMeter.ModbusInterface.ModbusConfig.FlowResolution = SelectedModbusFlowResolution;
                waterMeter.ModbusInterface.ModbusConfig.VolumeResolution = SelectedModbusVolumeResolution;
                waterMeter.ModbusInterface.ModbusConfig.OctaveAlarmStatus = ModbusOctaveAlarmStatus;
                waterMeter.ModbusInterface.ModbusConfig.BaudRate = ModbusBaudRate;
                waterMeter.ModbusInterface.ModbusConfig.StopBit = SelectedModbusStopBit;
                waterMeter.ModbusInterface.ModbusConfig.WorkingMode = ModbusWorkingMode;
                waterMeter.ModbusInterface.ModbusConfig.PollingPeriod = ModbusPollingPeriod;
                // The Modbus alarm times are filled through FromDateTime in the same way as the
                // encoder alarm times.
                waterMeter.ModbusInterface.ModbusParams.TimeUpdateMode = SelectedModbusUpdateMode;
                waterMeter.ModbusInterface.ModbusParams.EachAlarmMinutes = ModbusInMinutes;
                waterMeter.ModbusInterface.ModbusParams.FirstAlarm.FromDateTime(ModbusFirstTime);
                waterMeter.ModbusInterface.ModbusParams.SecondAlarm.FromDateTime(ModbusSecondTime);

                // Fifteen Modbus alarm flags are updated, including the three postpaid ones that
                // the M-Bus list does not have. All casts go from AlarmsDisabledExtended to
                // AlarmDef, and the chain starts from the stored value.
                waterMeter.ModbusInterface.ModbusParams.AlarmsDisEn = waterMeter.ModbusInterface.ModbusParams.AlarmsDisEn
                    .SetFlag((AlarmDef)AlarmsDisabledExtended.Service, ModbusAlarmServiceSelected)
                    .SetFlag((AlarmDef)AlarmsDisabledExtended.LowBattery, ModbusAlarmLowBatterySelected)
                    .SetFlag((AlarmDef)AlarmsDisabledExtended.WatchDog, ModbusAlarmWatchdogSelected)
                    .SetFlag((AlarmDef)AlarmsDisabledExtended.Tamper, ModbusAlarmTamperSelected)
                    .SetFlag((AlarmDef)AlarmsDisabledExtended.Leakage, ModbusAlarmLeakageSelected)
                    .SetFlag((AlarmDef)AlarmsDisabledExtended.WaterBurst, ModbusAlarmWaterBurstSelected)
                    .SetFlag((AlarmDef)AlarmsDisabledExtended.DryPipe, ModbusAlarmDryPipeSelected)
                    .SetFlag((AlarmDef)AlarmsDisabledExtended.ReverseFlow, ModbusAlarmReverseSelected)
                    .SetFlag((AlarmDef)AlarmsDisabledExtended.UnitsChange, ModbusAlarmUnitsChangeSelected)
                    .SetFlag((AlarmDef)AlarmsDisabledExtended.CriticalAlarm, ModbusAlarmCriticalSelected)
                    .SetFlag((AlarmDef)AlarmsDisabledExtended.MeasFail, ModbusMeasFailAlarmsSelected)
                    .SetFlag((AlarmDef)AlarmsDisabledExtended.FlowRateAlarm, ModbusFlowRateAlarmSelected)
                    .SetFlag((AlarmDef)AlarmsDisabledExtended.PostpaidCommErr, ModbusPSCommunicationErrorSelected)
                    .SetFlag((AlarmDef)AlarmsDisabledExtended.PostpaidPressLow, ModbusPSLowPressureSelected)
                    .SetFlag((AlarmDef)AlarmsDisabledExtended.PostpaidPressHighTemp, ModbusPSHighPressureSelected);

                // The Modbus pulse settings are written before the comparison, so they are part of
                // the Modbus change test.
                waterMeter.ModbusInterface.ModbusPulses.UchPulseMode = SelectedModbusPulseMode;
                waterMeter.ModbusInterface.ModbusPulses.UshPulseWidth = ModbusHighWidth;
                waterMeter.ModbusInterface.ModbusPulses.UchUnit = SelectedModbusPulseUnit;
                waterMeter.ModbusInterface.ModbusPulses.Resolution = SelectedModbusPulseResolution;
                // One bit covers all of the Modbus writes in this region.
                outputMask = outputMask.SetFlag(OctaveOutputMask.Modbus, 
                    ModbusInterface.NotEquals(waterMeter.ModbusInterface, oldModBusSettings));
                #endregion

                #region Mbus
                // The M-Bus section follows the same pattern as Modbus but has no parity or
                // stop-bit fields.
                var oldMbusInterface = new MbusInterface(waterMeter.MbusInterface);
                waterMeter.MbusInterface.MbusMode.ModeType = SelectedMbusMode;
                waterMeter.MbusInterface.MbusConfig.AMRSerialNumb = MbusAmrSerialNumber;
                waterMeter.MbusInterface.MbusConfig.SlaveAddress = MbusSlaveAddress;
                waterMeter.MbusInterface.MbusConfig.Units = SelectedMbusUnits;
                waterMeter.MbusInterface.MbusConfig.FlowResolution = SelectedMbusFlowResolution;
                waterMeter.MbusInterface.MbusConfig.VolumeResolution = SelectedMbusVolumeResolution;
                waterMeter.MbusInterface.MbusConfig.BaudRate = MbusBaudRate;
                waterMeter.MbusInterface.MbusConfig.WorkingMode = MbusWorkingMode;
                waterMeter.MbusInterface.MbusConfig.PollingPeriod = MbusPollingPeriod;
                waterMeter.MbusInterface.MbusParams.TimeUpdateMode = SelectedMbusUpdateMode;
                waterMeter.MbusInterface.MbusParams.EachAlarmMinutes = MbusInMinutes;
                waterMeter.MbusInterface.MbusParams.FirstAlarm.FromDateTime(MbusFirstTime);
                waterMeter.MbusInterface.MbusParams.SecondAlarm.FromDateTime(MbusSecondTime);
                // Twelve M-Bus alarm flags are updated. The three postpaid flags set for Modbus
                // are not passed here, so whatever value they hold in the stored M-Bus word is
                // left to SetFlag's handling of unnamed bits.
                waterMeter.MbusInterface.MbusParams.AlarmsDisEn = waterMeter.MbusInterface.MbusParams.AlarmsDisEn
                    .SetFlag((AlarmDef)AlarmsDisabledExtended.Service, MbusAlarmServiceSelected)
                    .SetFlag((AlarmDef)AlarmsDisabledExtended.LowBattery, MbusAlarmLowBatterySelected)
                    .SetFlag((AlarmDef)AlarmsDisabledExtended.WatchDog, MbusAlarmWatchdogSelected)
                    .SetFlag((AlarmDef)AlarmsDisabledExtended.Tamper, MbusAlarmTamperSelected)
                    .SetFlag((AlarmDef)AlarmsDisabledExtended.Leakage, MbusAlarmLeakageSelected)
                    .SetFlag((AlarmDef)AlarmsDisabledExtended.WaterBurst, MbusAlarmWaterBurstSelected)
                    .SetFlag((AlarmDef)AlarmsDisabledExtended.DryPipe, MbusAlarmDryPipeSelected)
                    .SetFlag((AlarmDef)AlarmsDisabledExtended.ReverseFlow, MbusAlarmReverseSelected)
                    .SetFlag((AlarmDef)AlarmsDisabledExtended.UnitsChange, MbusAlarmUnitsChangeSelected)
                    .SetFlag((AlarmDef)AlarmsDisabledExtended.CriticalAlarm, MbusAlarmCriticalSelected)
                    .SetFlag((AlarmDef)AlarmsDisabledExtended.MeasFail, MbusMeasFailAlarmsSelected)
                    .SetFlag((AlarmDef)AlarmsDisabledExtended.FlowRateAlarm, MbusFlowRateAlarmSelected);
                waterMeter.MbusInterface.MbusPulses.UchPulseMode = SelectedMbusPulseMode;
                waterMeter.MbusInterface.MbusPulses.UshPulseWidth = MbusHighWidth;
                waterMeter.MbusInterface.MbusPulses.UchUnit = SelectedMbusPulseUnit;
                waterMeter.MbusInterface.MbusPulses.Resolution = SelectedMbusPulseResolution;
                // The M-Bus bit covers mode, configuration, parameters and pulses written in this
                // region.
                outputMask = outputMask.SetFlag(OctaveOutputMask.Mbus, MbusInterface.NotEquals(waterMeter.MbusInterface, oldMbusInterface));
                #endregion

                #region Mbus Advanced
                // The advanced M-Bus configuration is snapshotted separately and gets its own
                // MbusAdvanced bit.
                var oldMbusAvdConfig = new MbusAdvConfig(waterMeter.MbusAdvConfig);
                // The telegram word is built from its stored value with one SetFlag per content
                // checkbox. Each flag chooses one item for the telegram.
                waterMeter.MbusAdvConfig.Telegram = waterMeter.MbusAdvConfig.Telegram
                    .SetFlag(MbusTelegram.Alarms, MbusTelegramAlarms)
                    .SetFlag(MbusTelegram.Temperature, MbusTelegramTemperature)
                    .SetFlag(MbusTelegram.SupplierInfo, MbusTelegramSupplierInfo)
                    .SetFlag(MbusTelegram.FwVolume, MbusTelegramFwVolume)
                    .SetFlag(MbusTelegram.BwVolume, MbusTelegramBwVolume)
                    .SetFlag(MbusTelegram.RtcMeter, MbusTelegramRtcMeter)
                    .SetFlag(MbusTelegram.NetUnsignedVolume, MbusTelegramNetUnsignedVol)
                    .SetFlag(MbusTelegram.NetSignedVolume, MbusTelegramNetSignedVol)
                    .SetFlag(MbusTelegram.Flow, MbusTelegramFlow);
                // DeviceId is part of the same comparison as the telegram flags.
                waterMeter.MbusAdvConfig.DeviceId = MbusDeviceId;
                outputMask = outputMask.SetFlag(OctaveOutputMask.MbusAdvanced, MbusAdvConfig.NotEquals(waterMeter.MbusAdvConfig, oldMbusAvdConfig));
                #endregion

                #region Alarms On Pulse
                // One snapshot covers all three alarm-over-pulse slots, so a change in any slot
                // sets the single AlarmOverPulse bit.
                var oldAlarmOverPulse = new AlarmOverPulse(waterMeter.AlarmOverPulse);
                // Slot 0 is fed from the pulse-alarm properties, slot 1 from the encoder-pulse
                // ones and slot 2 from the Modbus-pulse ones. AlarmPulse must therefore hold at
                // least three entries.
                waterMeter.AlarmOverPulse.AlarmPulse[0].Mode = SelectedPulseAlarmMode;
                waterMeter.AlarmOverPulse.AlarmPulse[0].Duration = PulseAlarmPeriod;
                waterMeter.AlarmOverPulse.AlarmPulse[0].Polling = PulseAlarmRepeatTime;
                // Unlike the Modbus and M-Bus lists, these flags are AlarmDef values used directly
                // with no cast.
                waterMeter.AlarmOverPulse.AlarmPulse[0].AlarmEnable = waterMeter.AlarmOverPulse.AlarmPulse[0].AlarmEnable
                    .SetFlag(AlarmDef.ServiceRequired, PulseAlarmServiceSelected)
                    .SetFlag(AlarmDef.Battery, PulseAlarmLowBatterySelected)
                    .SetFlag(AlarmDef.WatchDog, PulseAlarmWatchdogSelected)
                    .SetFlag(AlarmDef.Tamper, PulseAlarmTamperSelected)
                    .SetFlag(AlarmDef.Leakage, PulseAlarmLeakageSelected)
                    .SetFlag(AlarmDef.PipeBurst, PulseAlarmWaterBurstSelected)
                    .SetFlag(AlarmDef.Dry, PulseAlarmDryPipeSelected)
                    .SetFlag(AlarmDef.ReverseFlow, PulseAlarmReverseSelected)
                    .SetFlag(AlarmDef.UnitsChange, PulseAlarmUnitsChangeSelected)
                    .SetFlag(AlarmDef.CriticalCnfg, PulseAlarmCriticalSelected)
                    .SetFlag(AlarmDef.MeasurementFail, PulseMeasFailAlarmsSelected)
                    .SetFlag(AlarmDef.FlowAlarm, PulseFlowRateAlarmSelected);
                // Slot 1 gets the same twelve AlarmDef flags as slot 0, taken from the
                // encoder-pulse checkboxes.
                waterMeter.AlarmOverPulse.AlarmPulse[1].Mode = SelectedEncoderPulseAlarmMode;
                waterMeter.AlarmOverPulse.AlarmPulse[1].Duration = EncoderPulseAlarmPeriod;
                waterMeter.AlarmOverPulse.AlarmPulse[1].Polling = EncoderPulseAlarmRepeatTime;
                waterMeter.AlarmOverPulse.AlarmPulse[1].AlarmEnable = waterMeter.AlarmOverPulse.AlarmPulse[1].AlarmEnable
                    .SetFlag(AlarmDef.ServiceRequired, EncoderPulseAlarmServiceSelected)
                    .SetFlag(AlarmDef.Battery, EncoderPulseAlarmLowBatterySelected)
                    .SetFlag(AlarmDef.WatchDog, EncoderPulseAlarmWatchdogSelected)
                    .SetFlag(AlarmDef.Tamper, EncoderPulseAlarmTamperSelected)
                    .SetFlag(AlarmDef.Leakage, EncoderPulseAlarmLeakageSelected)
                    .SetFlag(AlarmDef.PipeBurst, EncoderPulseAlarmWaterBurstSelected)
                    .SetFlag(AlarmDef.Dry, EncoderPulseAlarmDryPipeSelected)
                    .SetFlag(AlarmDef.ReverseFlow, EncoderPulseAlarmReverseSelected)
                    .SetFlag(AlarmDef.UnitsChange, EncoderPulseAlarmUnitsChangeSelected)
                    .SetFlag(AlarmDef.CriticalCnfg, EncoderPulseAlarmCriticalSelected)
                    .SetFlag(AlarmDef.MeasurementFail, EncoderPulseMeasFailAlarmSelected)
                    .SetFlag(AlarmDef.FlowAlarm, EncoderPulseAlarmFlowRateSelected);
                // Slot 2 gets the same twelve AlarmDef flags, taken from the Modbus-pulse
                // checkboxes.
                waterMeter.AlarmOverPulse.AlarmPulse[2].Mode = SelectedModbusPulseAlarmMode;
                waterMeter.AlarmOverPulse.AlarmPulse[2].Duration = ModbusPulseAlarmPeriod;
                waterMeter.AlarmOverPulse.AlarmPulse[2].Polling = ModbusPulseAlarmRepeatTime;
                waterMeter.AlarmOverPulse.AlarmPulse[2].AlarmEnable = waterMeter.AlarmOverPulse.AlarmPulse[2].AlarmEnable
                    .SetFlag(AlarmDef.ServiceRequired, ModbusPulseAlarmServiceSelected)
                    .SetFlag(AlarmDef.Battery, ModbusPulseAlarmLowBatterySelected)
                    .SetFlag(AlarmDef.WatchDog, ModbusPulseAlarmWatchdogSelected)
                    .SetFlag(AlarmDef.Tamper, ModbusPulseAlarmTamperSelected)
                    .SetFlag(AlarmDef.Leakage, ModbusPulseAlarmLeakageSelected)
                    .SetFlag(AlarmDef.PipeBurst, ModbusPulseAlarmWaterBurstSelected)
                    .SetFlag(AlarmDef.Dry, ModbusPulseAlarmDryPipeSelected)
                    .SetFlag(AlarmDef.ReverseFlow, ModbusPulseAlarmReverseSelected)
                    .SetFlag(AlarmDef.UnitsChange, ModbusPulseAlarmUnitsChangeSelected)
                    .SetFlag(AlarmDef.CriticalCnfg, ModbusPulseAlarmCriticalSelected)
                    .SetFlag(AlarmDef.MeasurementFail, ModbusPulseMeasFailAlarmSelected)
                    .SetFlag(AlarmDef.FlowAlarm, ModbusPulseAlarmFlowAlarmSelected);
                // NotEquals is given the whole AlarmOverPulse object, so a change in any of the
                // three slots sets the one AlarmOverPulse bit.
                outputMask = outputMask.SetFlag(OctaveOutputMask.AlarmOverPulse,
                    AlarmOverPulse.NotEquals(waterMeter.AlarmOverPulse, oldAlarmOverPulse));
                #endregion

                #region Mbus Alarm Over Pulse
                // The M-Bus alarm over pulse is a single AlarmPulseCnfg held outside the
                // AlarmPulse array, with its own snapshot and its own mask bit.
                var oldMbusAlarmOverPulse = new AlarmPulseCnfg(waterMeter.MbusAlarmOverPulse);
                waterMeter.MbusAlarmOverPulse.Mode = SelectedMbusPulseAlarmMode;
                waterMeter.MbusAlarmOverPulse.Duration = MbusPulseAlarmPeriod;
                waterMeter.MbusAlarmOverPulse.Polling = MbusPulseAlarmRepeatTime;
                // The same twelve AlarmDef flags as the three slots above are set here from the
                // M-Bus pulse checkboxes.
                waterMeter.MbusAlarmOverPulse.AlarmEnable = waterMeter.MbusAlarmOverPulse.AlarmEnable
                    .SetFlag(AlarmDef.ServiceRequired, MbusPulseAlarmServiceSelected)
                    .SetFlag(AlarmDef.Battery, MbusPulseAlarmLowBatterySelected)
                    .SetFlag(AlarmDef.WatchDog, MbusPulseAlarmWatchdogSelected)
                    .SetFlag(AlarmDef.Tamper, MbusPulseAlarmTamperSelected)
                    .SetFlag(AlarmDef.Leakage, MbusPulseAlarmLeakageSelected)
                    .SetFlag(AlarmDef.PipeBurst, MbusPulseAlarmWaterBurstSelected)
                    .SetFlag(AlarmDef.Dry, MbusPulseAlarmDryPipeSelected)
                    .SetFlag(AlarmDef.ReverseFlow, MbusPulseAlarmReverseSelected)
                    .SetFlag(AlarmDef.UnitsChange, MbusPulseAlarmUnitsChangeSelected)
                    .SetFlag(AlarmDef.CriticalCnfg, MbusPulseAlarmCriticalSelected)
                    .SetFlag(AlarmDef.MeasurementFail, MbusPulseMeasFailAlarmSelected)
                    .SetFlag(AlarmDef.FlowAlarm, MbusPulseAlarmFlowRateSelected);
                // This comparison is at the level of a single AlarmPulseCnfg, unlike the
                // three-slot comparison above.
                outputMask = outputMask.SetFlag(OctaveOutputMask.MbusAlarmOverPulse,
                    AlarmPulseCnfg.NotEquals(waterMeter.MbusAlarmOverPulse, oldMbusAlarmOverPulse));
                #endregion

                #region CzBaseConfig
                // The CZ base configuration is written field by field. No relation between
                // MinFlowAvg and MaxFlowAvg is enforced here.
                var oldCzBaseConfig = new CzBaseConfig(waterMeter.CzBaseConfig);
                waterMeter.CzBaseConfig.ManufacturSerialNumber = CZManufactorSN;
                waterMeter.CzBaseConfig.SerialNumber = CZSerialNumber;
                waterMeter.CzBaseConfig.Units = CZSelectedUnits;
                waterMeter.CzBaseConfig.Resolution = CZSelectedResolution;
                waterMeter.CzBaseConfig.StartDelay = CZStartDelay;
                waterMeter.CzBaseConfig.CommTimeOut = CZCommTimeOut;
                waterMeter.CzBaseConfig.LeakTime = CZLeakTime;
                waterMeter.CzBaseConfig.LeakageThreshold = CZLeakThreshold;
                waterMeter.CzBaseConfig.MaxFlowAvg = CZMaxFlowAvg;
                waterMeter.CzBaseConfig.MinFlowAvg = CZMinFlowAvg;
                // The CzConfigBase bit is separate from the CzConfig bit set below.
                outputMask = outputMask
                        .SetFlag(OctaveOutputMask.CzConfigBase, 
                            CzBaseConfig.NotEquals(waterMeter.CzBaseConfig, oldCzBaseConfig));
                #endregion

                #region CzConfig
                // The CZ configuration snapshot is taken before the scalar fields, the threshold
                // array and the histogram items are written, so all of them count toward the
                // CzConfig bit.
                var oldCzConfig = new CzConfig(waterMeter.CzConfig);
                waterMeter.CzConfig.SavePeriod = CzSelectedSavePeriod;
                waterMeter.CzConfig.DayLightSaving = CzSelectedDayLightMode;
                waterMeter.CzConfig.FrameConfig = CzFrameConfig;
                waterMeter.CzConfig.StatusConfig = CzStatusConfig;
                waterMeter.CzConfig.FirstPeriodHour = CzStoreFirstPeriodHour;
                waterMeter.CzConfig.FirstPeriodDay = CzStoreFirstPeriodDay;
                waterMeter.CzConfig.FirstPeriodMonth = CzStoreFirstPeriodMonth;
                waterMeter.CzConfig.SecondPeriodHour = CzStoreSecondPeriodHour;
                waterMeter.CzConfig.SecondPeriodDay = CzStoreSecondPeriodDay;
                waterMeter.CzConfig.SecondPeriodMonth = CzStoreSecondPeriodMonth;
                waterMeter.CzConfig.MaxAlarmVolume = CzMaxAlarmVolume;
                waterMeter.CzConfig.MinAlarmVolume = CzMinAlarmVolume;
                waterMeter.CzConfig.NightAlarmVolume = CzNightAlarmVolume;
                waterMeter.CzConfig.MaxAlarmPeriod = CzSelectedMaxAlarmPeriod;
                waterMeter.CzConfig.MinAlarmPeriod = CzSelectedMinAlarmPeriod;
                waterMeter.CzConfig.MaxAlarmType = CzSelectedMaxAlarmType;
                waterMeter.CzConfig.MaxAlarmThreshold = CzMaxAlarmThreshold;
                waterMeter.CzConfig.MinAlarmThreshold = CzMinAlarmThreshold;
                waterMeter.CzConfig.MaxAlarmScale = CzMaxAlarmScale;
                waterMeter.CzConfig.MinAlarmScale = CzMinAlarmScale;
                waterMeter.CzConfig.NightAlarmStartHour = CzNightAlarmStartHour;
                waterMeter.CzConfig.NightAlarmEndHour = CzNightAlarmEndHour;
                // Array.Copy copies as many elements as the view-model array holds. If
                // HistoThreshold is shorter it throws ArgumentException, and if it is longer its
                // extra entries keep their old values.
                Array.Copy(CzHistogramThreshold, waterMeter.CzConfig.HistoThreshold, CzHistogramThreshold.Length);
                // The loop is bounded by the view-model array's length. HistTimeDistrib must be at
                // least that long, or indexing throws IndexOutOfRangeException after earlier items
                // have already been replaced.
                for (int i = 0; i < CzHistTimeDistrib.Length; i++)
                {
                    // Each slot receives a new CzHistogramItem built from the view-model item
                    // rather than the view-model item itself.
                    waterMeter.CzConfig.HistTimeDistrib[i] = new CzHistogramItem(CzHistTimeDistrib[i]);
                }
                // The CzConfig bit reflects the scalar fields, the threshold array and the
                // histogram items together.
                outputMask = outputMask.SetFlag(OctaveOutputMask.CzConfig, CzConfig.NotEquals(waterMeter.CzConfig, oldCzConfig));
                #endregion

                // The pulse and 4-20 mA type is written directly, outside any snapshot, and no
                // mask bit depends on it.
                waterMeter.PulseAndQ420.Type = SelectedPulseAndQ420Type;
                #region EncoderExt
                // This snapshot is taken after the encoder parameters were mirrored into
                // EncoderExtInterface above. It therefore compares only against the extended
                // writes that follow.
                var oldEncoderExtSettings = new EncoderExtInterface(waterMeter.EncoderExtInterface);
                waterMeter.EncoderExtInterface.EncoderExtConfig.AMRSerialNumber = ExtEncAmrSerialNumber;
                waterMeter.EncoderExtInterface.EncoderExtConfig.Format = ExtEncSelectedFormat;
                waterMeter.EncoderExtInterface.EncoderExtConfig.MessageType = ExtEncMessageType;
                waterMeter.EncoderExtInterface.EncoderExtConfig.TPOR = ExtEncTPOR;
                waterMeter.EncoderExtInterface.EncoderExtConfig.Pulse2WWidth = ExtEncW2PulseWidth;
                // Converts through int, so the numeric value of ExtEncNumberOfDigits carries over
                // into EncoderExtNumDigits. This works even if that number is not a named member
                // of the target enum.
                waterMeter.EncoderExtInterface.EncoderExtConfig.NumOfDigits = (EncoderExtNumDigits)(int)ExtEncNumberOfDigits;
                waterMeter.EncoderExtInterface.EncoderExtConfig.ManufacturerID = ExtEncSelectedManufacturer;
                waterMeter.EncoderExtInterface.EncoderExtConfig.Units = ExtEncSelectedEncoderUnits;
                waterMeter.EncoderExtInterface.EncoderExtConfig.PressureUnits = ExtEncPressureUnits;
                waterMeter.EncoderExtInterface.EncoderExtConfig.TemperatureUnits = ExtEncTemperatureUnits;
                // The temperature mode is set from the same unit selection as the extended
                // encoder. It lies outside the EncoderExtInterface snapshot and does not affect
                // any mask bit.
                waterMeter.TemperatureConfig.Mode = ExtEncTemperatureUnits;
                waterMeter.EncoderExtInterface.EncoderExtConfig.SendFlags = waterMeter.EncoderExtInterface.EncoderExtConfig.SendFlags.SetFlag(EncoderExtSendFlags.Volume, ExtEncVolumeSelected);
                waterMeter.EncoderExtInterface.EncoderExtConfig.SendFlags = waterMeter.EncoderExtInterface.EncoderExtConfig.SendFlags.SetFlag(EncoderExtSendFlags.Alarms, ExtEncAlarmSelected);
                // Both the Alarms and F708 flags follow the same ExtEncAlarmSelected checkbox, so
                // they are always set to the same value.
                waterMeter.EncoderExtInterface.EncoderExtConfig.SendFlags = waterMeter.EncoderExtInterface.EncoderExtConfig.SendFlags.SetFlag(EncoderExtSendFlags.F708, ExtEncAlarmSelected);
                waterMeter.EncoderExtInterface.EncoderExtConfig.SendFlags = waterMeter.EncoderExtInterface.EncoderExtConfig.SendFlags.SetFlag(EncoderExtSendFlags.PressureValue, ExtEncPressureSelected);
                waterMeter.EncoderExtInterface.EncoderExtConfig.SendFlags = waterMeter.EncoderExtInterface.EncoderExtConfig.SendFlags.SetFlag(EncoderExtSendFlags.TemperatureValue, ExtEncTemperatureSelected);
                // The same checkbox drives a different flag depending on the device version. From
                // OctaveVersion_4_02_29 on it sets MaxFlow, and below that version it sets
                // CurrentFlow.
                if (DeviceVersion >= DeviceVersion.OctaveVersion_4_02_29)
                {
                    waterMeter.EncoderExtInterface.EncoderExtConfig.SendFlags = waterMeter.EncoderExtInterface.EncoderExtConfig.SendFlags.SetFlag(EncoderExtSendFlags.MaxFlow, ExtEncMaxFlowSelected);
                }
                else
                {
                    waterMeter.EncoderExtInterface.EncoderExtConfig.SendFlags = waterMeter.EncoderExtInterface.EncoderExtConfig.SendFlags.SetFlag(EncoderExtSendFlags.CurrentFlow, ExtEncMaxFlowSelected);
                }
                // The EncoderExtended bit is computed before the 2W update below, which depends on
                // it.
                outputMask = outputMask.SetFlag(OctaveOutputMask.EncoderExtended,
                                EncoderExtInterface.NotEquals(waterMeter.EncoderExtInterface, oldEncoderExtSettings));

                #region Update 2W
                // The extended 2W pulse width is copied into the basic encoder configuration only
                // when the extended group changed. If nothing extended changed, the basic encoder
                // keeps the width written earlier from W2PulseWidth.
                if (outputMask.HasFlag(OctaveOutputMask.EncoderExtended))
                {
                    // This write comes after the Encoder bit was computed, so on its own it does
                    // not mark the Encoder group as changed.
                    waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.Pulse2WWidth = ExtEncW2PulseWidth;
                }
                #endregion
                #endregion

                // All groups are sent in one call. The mask tells SetOutputSettings which groups
                // differ from their snapshots, and the second argument is always true here.
                IOCContainer.Get<MeterServiceManager>().SetOutputSettings(outputMask, true);
            }
        }

    }
}

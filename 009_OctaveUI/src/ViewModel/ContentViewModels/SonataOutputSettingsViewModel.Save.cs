/*
 * Writes the Sonata output settings edited in this view model back to the current water meter,
 * then passes the result to the meter service. SaveChanges runs the base save and stops if the
 * view model is invalid. If the A3G resolution or the log time between reads would change, it
 * first asks the question whose resource name is LogsErasedQuestion. Every settings section
 * follows one pattern: build a copy of the section from the meter, assign the UI values to the
 * live section, compare the two with NotEquals and record the result as one flag in a
 * SonataOutputMask. The finished mask goes to MeterServiceManager.SetSonataOutputSettings, which
 * is told which sections now differ from their loaded values.
 */
#region

using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Infra.Extensions;
using Octave.UI.IOC;
using Octave.UI.OctaveService;
using Octave.UI.OctaveService.Enums;
using Octave.UI.Properties;
using Octave.UI.SystemNotifications;
using Octave.WaterMeter.MeterLogic;
using Octave.WaterMeter.MeterLogic.DataObjects;
using Octave.WaterMeter.MeterLogic.DataObjects.Sonata;

#endregion

namespace Octave.UI.ViewModel.ContentViewModels
{
    public sealed partial class SonataOutputSettingsViewModel : ContentViewModelBase
    {

        #region Members

        #endregion


        #region Ctor

        #endregion

        #region ContentViewModelBase Impl

        public override void SaveChanges()
        {
            // The base save runs before IsValid is read, so it happens even when this override
            // then writes nothing.
            base.SaveChanges();

            // When IsValid is false the method ends here: no meter field is written and
            // SetSonataOutputSettings is not called.
            if (IsValid)
            {
                // Every assignment below goes into this one object, so the UI values become the
                // meter's in-memory state before the service call at the end.
                IWaterMeter waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();

                // This comparison has to run before the A3G and ADV2 sections below overwrite
                // Resolution and LogTimeBetweenRead; after those writes both sides would be equal
                // and the question would never be asked. Example: the loaded resolution differs
                // from the A3GResolution chosen in the UI, so the user is prompted even if nothing
                // else changed.
                if ((waterMeter.A3GConfiguration.A3GParameters.Resolution != A3GResolution) || (waterMeter.A3GAdv2Cfg.LogTimeBetweenRead != A3GLogTBR))
                {
                    // need to erase logs
                    if (SystemNotification.ShowQuestion(Resources.LogsErasedQuestion) == false)
                    {
                        // Declining leaves the meter as loaded, because no field has been assigned
                        // yet at this point, and no mask is sent.
                        return;
                    }
                }

                // Starts empty, and each section below adds at most one flag, so with no edits the
                // mask reaches the service still None. Example: changing only PulseOneWidth yields
                // a mask with just Pulses set.
                SonataOutputMask sonataOutputMask = SonataOutputMask.None;                

                //communication mode
                CommunicationMode preCommunicationMode = new CommunicationMode(waterMeter.CommunicationMode);
                // The snapshot on the line above is built before this assignment, so NotEquals
                // compares the newly chosen mode with the mode as loaded. SelectedOutputType is
                // cast to the OutputType enum that the model stores.
                waterMeter.CommunicationMode.Mode = (OutputType)SelectedOutputType;
                // SetFlag receives the comparison result as the flag's state; because the mask
                // starts at None, CommunicationMode ends up set only when the mode differs from
                // the loaded one.
                sonataOutputMask = sonataOutputMask.SetFlag(SonataOutputMask.CommunicationMode, CommunicationMode.NotEquals(waterMeter.CommunicationMode, preCommunicationMode));
                //encoder interface
                EncoderInterface preEncoderInterface = new EncoderInterface(waterMeter.EncoderInterface);
                // Every encoder field is written on each save, changed or not; whether the section
                // counts as changed is decided only by the NotEquals check after the last encoder
                // assignment.
                waterMeter.EncoderInterface.EncoderMode.EncoderModeType = SelectedEncoderModeType;
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.AMRSerialNumber = AmrSerialNumber;
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.ExternalPower = SelectedExternalPower;

                // No range checks happen here; format, timing and threshold values arrive exactly
                // as the view model holds them.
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
                // Each call starts from the value left by the previous one, so the four calls
                // build UISendFlags up step by step. Only the Alarm, Unit, Flow and Volume bits
                // are driven by checkboxes here.
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.UISendFlags =
                  waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.UISendFlags.SetFlag(SendFlags.Alarm, AlarmSelected);
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.UISendFlags =
                    waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.UISendFlags.SetFlag(SendFlags.Unit, UnitSelected);
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.UISendFlags =
                  waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.UISendFlags.SetFlag(SendFlags.Flow, FlowSelected);
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.UISendFlags =
                  waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.UISendFlags.SetFlag(SendFlags.Volume, VolumeSelected);

                // CounterType, Resolution, the alarm bits and the alarm times in this block come
                // from the same view-model properties that the extended encoder section reuses
                // further down, so one set of controls drives both interfaces.
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.CounterType = SelectedCounterType;
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.Resolution = SelectedParametersResolution;
                // AlarmsDisEn is built up in the same step-by-step way, with eight alarm bits
                // taken from eight checkboxes.
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn =
                    waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn.SetFlag(AlarmDef.MeasurementFail, MeasurementFailSelected);
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn =
                    waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn.SetFlag(AlarmDef.Battery, LowBatterySelected);
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn =
                    waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn.SetFlag(AlarmDef.Tamper, TamperDetectionSelected);
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn =
                    waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn.SetFlag(AlarmDef.Leakage, LeakageSelected);
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn =
                    waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn.SetFlag(AlarmDef.PipeBurst, WaterBurstSelected);
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn =
                    waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn.SetFlag(AlarmDef.Dry, DryPipeSelected);
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn =
                    waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn.SetFlag(AlarmDef.ReverseFlow, ReverseFlowSelected);
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn =
                    waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn.SetFlag(AlarmDef.CriticalCnfg, CriticalChangeSelected);
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.TimeUpdateMode = SelectedUpdateMode;
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.EachAlarmMinutes = InMinutes;
                // FromDateTime is called on the existing FirstAlarm and SecondAlarm values instead
                // of assigning new ones, and no return value is used.
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.FirstAlarm.FromDateTime(FirstTime);
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.SecondAlarm.FromDateTime(SecondTime);

                // Encoder is one flag for the whole interface, so a change in any mode,
                // configuration, send-flag, alarm or time field above sets the same bit.
                sonataOutputMask = sonataOutputMask.SetFlag(SonataOutputMask.Encoder, EncoderInterface.NotEquals(waterMeter.EncoderInterface, preEncoderInterface));
                //A3G
                A3GConfiguration preA3GConfiguration = new A3GConfiguration(waterMeter.A3GConfiguration);
                // This block stores Resolution, which was already compared with A3GResolution
                // before the log question.
                waterMeter.A3GConfiguration.A3GParameters.TxMode = A3GTxMode;
                waterMeter.A3GConfiguration.A3GParameters.AutoAlertReset = A3GAutoAlertReset;
                waterMeter.A3GConfiguration.A3GParameters.AutoResetAlarmMode = A3GAutoAlertResetMode;
                waterMeter.A3GConfiguration.A3GParameters.TxInterval = A3GTxInterval;
                waterMeter.A3GConfiguration.A3GParameters.OperationMode = A3GOperationMode;
                waterMeter.A3GConfiguration.A3GParameters.Resolution = A3GResolution;
                // FactorId, UserId, FwVersion and ModuleId are written back from the view model
                // like the editable fields, so A3g is flagged if any of them differs from the
                // loaded value.
                waterMeter.A3GConfiguration.A3GParameters.FactorId = A3GSerialNumber;
                waterMeter.A3GConfiguration.A3GParameters.UserId = A3GUserId;
                waterMeter.A3GConfiguration.A3GParameters.FwVersion = A3GFwVersion;
                waterMeter.A3GConfiguration.A3GParameters.ModuleId = A3GModuleId;
                waterMeter.A3GConfiguration.A3GAppParameters.TxCounter = A3GTxCounter;
                waterMeter.A3GConfiguration.A3GAppParameters.Units = A3GUnits;
                // A3G alarm bits live in A3GAppParameters.AlarmDef, a field separate from the
                // encoder's AlarmsDisEn, so the A3G checkboxes are applied here on their own; six
                // bits are driven.
                waterMeter.A3GConfiguration.A3GAppParameters.AlarmDef =
                    waterMeter.A3GConfiguration.A3GAppParameters.AlarmDef.SetFlag(AlarmDef.Battery, A3GLowBatterySelected);
                waterMeter.A3GConfiguration.A3GAppParameters.AlarmDef =
                    waterMeter.A3GConfiguration.A3GAppParameters.AlarmDef.SetFlag(AlarmDef.Leakage, A3GLeakageSelected);
                waterMeter.A3GConfiguration.A3GAppParameters.AlarmDef =
                    waterMeter.A3GConfiguration.A3GAppParameters.AlarmDef.SetFlag(AlarmDef.MeasurementFail, A3GMeasurementFailSelected);
                waterMeter.A3GConfiguration.A3GAppParameters.AlarmDef =
                    waterMeter.A3GConfiguration.A3GAppParameters.AlarmDef.SetFlag(AlarmDef.ReverseFlow, A3GReverseFlowSelected);
                waterMeter.A3GConfiguration.A3GAppParameters.AlarmDef =
                    waterMeter.A3GConfiguration.A3GAppParameters.AlarmDef.SetFlag(AlarmDef.Tamper, A3GTamperSelected);
                waterMeter.A3GConfiguration.A3GAppParameters.AlarmDef =
                    waterMeter.A3GConfiguration.A3GAppParameters.AlarmDef.SetFlag(AlarmDef.PipeBurst, A3GPipeBurstSelected);
                // The snapshot and the comparison both use the whole A3GConfiguration, so an edit
                // in either A3GParameters or A3GAppParameters sets A3g.
                sonataOutputMask = sonataOutputMask.SetFlag(SonataOutputMask.A3g, A3GConfiguration.NotEquals(waterMeter.A3GConfiguration, preA3GConfiguration));
                //A3G DS
                A3GDsParameters preA3GDsParameters = new A3GDsParameters(waterMeter.A3GDsParameters);
                // Frequency is the only field written in this section.
                waterMeter.A3GDsParameters.Frequency = A3GDsFrequencySelected;
                sonataOutputMask = sonataOutputMask.SetFlag(SonataOutputMask.A3gDs, A3GDsParameters.NotEquals(waterMeter.A3GDsParameters, preA3GDsParameters));
                //A3G ADV
                A3GAdvCfg preA3GAdvCfg = new A3GAdvCfg(waterMeter.A3GAdvCfg);
                // Only the self-activation mode and volume are written in this section.
                waterMeter.A3GAdvCfg.SelfActiveMode = A3GAutoActivationSelected;
                waterMeter.A3GAdvCfg.SelfActiveVolume = A3GSelfActiveVolume;
                sonataOutputMask = sonataOutputMask.SetFlag(SonataOutputMask.A3gAdv, A3GAdvCfg.NotEquals(waterMeter.A3GAdvCfg, preA3GAdvCfg));
                //A3G ADV2
                A3GAdv2Cfg preA3GAdv2Cfg = new A3GAdv2Cfg(waterMeter.A3GAdv2Cfg);
                // This is where the new log time between reads is stored, after the earlier log
                // question compared it with A3GLogTBR.
                waterMeter.A3GAdv2Cfg.LogTimeBetweenRead = A3GLogTBR;
                // The reading schedule holds a first time, plus second, third and fourth times
                // that each come with their own mode; all of them are written on every save.
                waterMeter.A3GAdv2Cfg.RtcParam.BeaconType = A3GBeaconType;
                waterMeter.A3GAdv2Cfg.RtcParam.ReadingTime.FirstTime = A3GFirstTime;
                waterMeter.A3GAdv2Cfg.RtcParam.ReadingTime.SecondTimeMode = A3GSecondTimeMode;
                waterMeter.A3GAdv2Cfg.RtcParam.ReadingTime.SecondTime = A3GSecondTime;
                waterMeter.A3GAdv2Cfg.RtcParam.ReadingTime.ThirdTimeMode = A3GThirdTimeMode;
                waterMeter.A3GAdv2Cfg.RtcParam.ReadingTime.ThirdTime = A3GThirdTime;
                waterMeter.A3GAdv2Cfg.RtcParam.ReadingTime.FourthTimeMode = A3GFourthTimeMode;
                waterMeter.A3GAdv2Cfg.RtcParam.ReadingTime.FourthTime = A3GFourthTime;
                // CcwParam takes a mode and a period, and both count toward A3gAdv2.
                waterMeter.A3GAdv2Cfg.CcwParam.Mode = A3GCcwUpdateMode;
                waterMeter.A3GAdv2Cfg.CcwParam.Period = A3GCcwUpdatePeriod;
                // A3gAdv2 is first set from its own comparison and may then be forced on by the
                // check just below.
                sonataOutputMask = sonataOutputMask.SetFlag(SonataOutputMask.A3gAdv2, A3GAdv2Cfg.NotEquals(waterMeter.A3GAdv2Cfg, preA3GAdv2Cfg));
                // A change in the DS frequency also sets A3gAdv2, even if no ADV2 field differs.
                // Example: only A3GDsFrequencySelected changed, so the mask ends with both A3gDs
                // and A3gAdv2 set. The check comes after the ADV2 comparison, so the forced bit is
                // applied last.
                if (sonataOutputMask.HasFlag(SonataOutputMask.A3gDs))
                {
                    sonataOutputMask = sonataOutputMask.SetFlag(SonataOutputMask.A3gAdv2, true);
                }
                //Pulse
                PulseParameters prePulseParameters = new PulseParameters(waterMeter.PulseParameters);
                // Two pulse outputs are configured here. Each has its own mode, resolution and
                // width, and they share one Units value.
                waterMeter.PulseParameters.Units = SelectedPulseUnit;
                waterMeter.PulseParameters.FirstPulseMode = SelectedPulseOneMode;
                waterMeter.PulseParameters.FirstPulseResolution = SelectedPulseOneResolution;
                waterMeter.PulseParameters.FirstPulseWidth = PulseOneWidth;
                waterMeter.PulseParameters.SecondPulseMode = SelectedPulseTwoMode;
                waterMeter.PulseParameters.SecondPulseResolution = SelectedPulseTwoResolution;
                waterMeter.PulseParameters.SecondPulseWidth = PulseTwoWidth;
                waterMeter.PulseParameters.SecondPulseResolution = SelectedPulseTwoResolution;
                waterMeter.PulseParameters.SecondPulseWidth = PulseTwoWidth;
                // Pulses and PulsesAdv are separate mask bits, so changing PulseMaxFlow alone
                // leaves Pulses clear.
                sonataOutputMask = sonataOutputMask.SetFlag(SonataOutputMask.Pulses, PulseParameters.NotEquals(waterMeter.PulseParameters, prePulseParameters));
                //PulseAdv
                PulseAdvParameters preAdvPulseParameters = new PulseAdvParameters(waterMeter.PulseAdvParameters);
                // PulseMaxFlow is the only value written in the advanced pulse section.
                waterMeter.PulseAdvParameters.PulseMaxFlow = PulseMaxFlow;
                sonataOutputMask = sonataOutputMask.SetFlag(SonataOutputMask.PulsesAdv, PulseAdvParameters.NotEquals(waterMeter.PulseAdvParameters, preAdvPulseParameters));
                //AlarmOverPulse
                AlarmOverPulse preAlarmOverPulse = new AlarmOverPulse(waterMeter.AlarmOverPulse);
                // Only the first AlarmPulse entry is edited; any further entries keep their loaded
                // values.
                waterMeter.AlarmOverPulse.AlarmPulse[0].Mode = SelectedPulseAlarmMode;
                waterMeter.AlarmOverPulse.AlarmPulse[0].Duration = PulseAlarmPeriod;
                waterMeter.AlarmOverPulse.AlarmPulse[0].Polling = PulseAlarmRepeatTime;
                // Twelve alarm bits are driven for this pulse alarm. That is a wider set than the
                // encoder's eight and includes the service, watchdog, units-change and flow-rate
                // alarms.
                waterMeter.AlarmOverPulse.AlarmPulse[0].AlarmEnable =
                    waterMeter.AlarmOverPulse.AlarmPulse[0].AlarmEnable.SetFlag(AlarmDef.ServiceRequired, PulseAlarmServiceSelected);
                waterMeter.AlarmOverPulse.AlarmPulse[0].AlarmEnable =
                    waterMeter.AlarmOverPulse.AlarmPulse[0].AlarmEnable.SetFlag(AlarmDef.Battery, PulseAlarmLowBatterySelected);
                waterMeter.AlarmOverPulse.AlarmPulse[0].AlarmEnable =
                    waterMeter.AlarmOverPulse.AlarmPulse[0].AlarmEnable.SetFlag(AlarmDef.WatchDog, PulseAlarmWatchdogSelected);
                waterMeter.AlarmOverPulse.AlarmPulse[0].AlarmEnable =
                    waterMeter.AlarmOverPulse.AlarmPulse[0].AlarmEnable.SetFlag(AlarmDef.Tamper, PulseAlarmTamperSelected);
                waterMeter.AlarmOverPulse.AlarmPulse[0].AlarmEnable =
                    waterMeter.AlarmOverPulse.AlarmPulse[0].AlarmEnable.SetFlag(AlarmDef.Leakage, PulseAlarmLeakageSelected);
                waterMeter.AlarmOverPulse.AlarmPulse[0].AlarmEnable =
                    waterMeter.AlarmOverPulse.AlarmPulse[0].AlarmEnable.SetFlag(AlarmDef.PipeBurst, PulseAlarmWaterBurstSelected);
                waterMeter.AlarmOverPulse.AlarmPulse[0].AlarmEnable =
                    waterMeter.AlarmOverPulse.AlarmPulse[0].AlarmEnable.SetFlag(AlarmDef.Dry, PulseAlarmDryPipeSelected);
                waterMeter.AlarmOverPulse.AlarmPulse[0].AlarmEnable =
                    waterMeter.AlarmOverPulse.AlarmPulse[0].AlarmEnable.SetFlag(AlarmDef.ReverseFlow, PulseAlarmReverseSelected);
                waterMeter.AlarmOverPulse.AlarmPulse[0].AlarmEnable =
                    waterMeter.AlarmOverPulse.AlarmPulse[0].AlarmEnable.SetFlag(AlarmDef.UnitsChange, PulseAlarmUnitsChangeSelected);
                waterMeter.AlarmOverPulse.AlarmPulse[0].AlarmEnable =
                    waterMeter.AlarmOverPulse.AlarmPulse[0].AlarmEnable.SetFlag(AlarmDef.CriticalCnfg, PulseAlarmCriticalSelected);
                waterMeter.AlarmOverPulse.AlarmPulse[0].AlarmEnable =
                    waterMeter.AlarmOverPulse.AlarmPulse[0].AlarmEnable.SetFlag(AlarmDef.MeasurementFail, PulseMeasFailAlarmsSelected);
                waterMeter.AlarmOverPulse.AlarmPulse[0].AlarmEnable =
                    waterMeter.AlarmOverPulse.AlarmPulse[0].AlarmEnable.SetFlag(AlarmDef.FlowAlarm, PulseFlowRateAlarmSelected);
                // The whole AlarmOverPulse object, not only entry 0, is snapshotted and compared.
                sonataOutputMask = sonataOutputMask.SetFlag(SonataOutputMask.AlermOverPulses, AlarmOverPulse.NotEquals(waterMeter.AlarmOverPulse, preAlarmOverPulse));
                //Encoder Extended
                if (waterMeter.MeterType == MeterType.Sonata)
                {
                    // The extended encoder section runs only for Sonata meters whose device
                    // firmware is at least SonataVersion_5_3. For any other meter
                    // EncoderExtInterface is neither written nor compared, so EncoderExtended
                    // stays clear.
                    if (waterMeter.FWSoftwareVersion.Device >= DeviceVersion.SonataVersion_5_3)
                    {
                        // The snapshot is built inside the version check, so EncoderExtInterface
                        // is read only on devices where this section applies.
                        EncoderExtInterface preEncoderExtInterface = new EncoderExtInterface(waterMeter.EncoderExtInterface);
                        // The mode is always EncoderOnly and is not taken from the UI, so
                        // SelectedEncoderModeType has no effect on the extended interface.
                        waterMeter.EncoderExtInterface.EncoderExtMode.EncoderModeType = EncoderModeType.EncoderOnly;
                        waterMeter.EncoderExtInterface.EncoderExtConfig.AMRSerialNumber = ExtEncAmrSerialNumber;
                        waterMeter.EncoderExtInterface.EncoderExtConfig.Format = ExtEncSelectedFormat;
                        waterMeter.EncoderExtInterface.EncoderExtConfig.MessageType = ExtEncMessageType;
                        waterMeter.EncoderExtInterface.EncoderExtConfig.TPOR = ExtEncTPOR;
                        waterMeter.EncoderExtInterface.EncoderExtConfig.Pulse2WWidth = ExtEncW2PulseWidth;
                        // The cast to EncoderExtNumDigits does not check that the value is a
                        // defined member of that enum.
                        waterMeter.EncoderExtInterface.EncoderExtConfig.NumOfDigits = (EncoderExtNumDigits)ExtEncNumberOfDigits;
                        waterMeter.EncoderExtInterface.EncoderExtConfig.ManufacturerID = ExtEncSelectedManufacturer;
                        waterMeter.EncoderExtInterface.EncoderExtConfig.Units = ExtEncSelectedEncoderUnits;
                        // Pressure and temperature units are kept apart from the volume Units
                        // field on the line above.
                        waterMeter.EncoderExtInterface.EncoderExtConfig.PressureUnits = ExtEncPressureUnits;
                        waterMeter.EncoderExtInterface.EncoderExtConfig.TemperatureUnits = ExtEncTemperatureUnits;
                        waterMeter.EncoderExtInterface.EncoderExtConfig.SendFlags =
                          waterMeter.EncoderExtInterface.EncoderExtConfig.SendFlags.SetFlag(EncoderExtSendFlags.Volume, ExtEncVolumeSelected);
                        waterMeter.EncoderExtInterface.EncoderExtConfig.SendFlags =
                            waterMeter.EncoderExtInterface.EncoderExtConfig.SendFlags.SetFlag(EncoderExtSendFlags.Alarms, ExtEncAlarmSelected);
                        // F708 takes the same ExtEncAlarmSelected value as the Alarms bit on the
                        // previous call, so one checkbox drives both bits.
                        waterMeter.EncoderExtInterface.EncoderExtConfig.SendFlags =
                            waterMeter.EncoderExtInterface.EncoderExtConfig.SendFlags.SetFlag(EncoderExtSendFlags.F708, ExtEncAlarmSelected);
                        waterMeter.EncoderExtInterface.EncoderExtConfig.SendFlags =
                            waterMeter.EncoderExtInterface.EncoderExtConfig.SendFlags.SetFlag(EncoderExtSendFlags.Units, ExtEncUnitsSelected);
                        waterMeter.EncoderExtInterface.EncoderExtConfig.SendFlags =
                          waterMeter.EncoderExtInterface.EncoderExtConfig.SendFlags.SetFlag(EncoderExtSendFlags.PressureValue, ExtEncPressureSelected);
                        waterMeter.EncoderExtInterface.EncoderExtConfig.SendFlags =
                            waterMeter.EncoderExtInterface.EncoderExtConfig.SendFlags.SetFlag(EncoderExtSendFlags.TemperatureValue, ExtEncTemperatureSelected);
                        // The MaxFlow bit sits at a different position depending on firmware. From
                        // 5.60.31 on, the current enum member is used. Older devices get the
                        // CurrentFlow bit the load reads, so the same checkbox sets the bit that
                        // firmware expects.
                        if (DeviceVersion >= DeviceVersion.SonataVersion_5_60_31)
                        {
                            waterMeter.EncoderExtInterface.EncoderExtConfig.SendFlags =
                                waterMeter.EncoderExtInterface.EncoderExtConfig.SendFlags.SetFlag(EncoderExtSendFlags.MaxFlow, ExtEncMaxFlowSelected);
                        }
                        else
                        {
                            waterMeter.EncoderExtInterface.EncoderExtConfig.SendFlags =
                                waterMeter.EncoderExtInterface.EncoderExtConfig.SendFlags.SetFlag(EncoderExtSendFlags.CurrentFlow, ExtEncMaxFlowSelected);
                        }
                        // These parameters repeat the main encoder's counter type, resolution,
                        // alarm bits, update mode and alarm times from the same view-model
                        // properties, so on this screen the extended interface always receives the
                        // same values as the main one.
                        waterMeter.EncoderExtInterface.EncoderParams.CounterType = SelectedCounterType;
                        waterMeter.EncoderExtInterface.EncoderParams.Resolution = SelectedParametersResolution;
                        waterMeter.EncoderExtInterface.EncoderParams.AlarmsDisEn =
                            waterMeter.EncoderExtInterface.EncoderParams.AlarmsDisEn.SetFlag(AlarmDef.MeasurementFail, MeasurementFailSelected);
                        waterMeter.EncoderExtInterface.EncoderParams.AlarmsDisEn =
                            waterMeter.EncoderExtInterface.EncoderParams.AlarmsDisEn.SetFlag(AlarmDef.Battery, LowBatterySelected);
                        waterMeter.EncoderExtInterface.EncoderParams.AlarmsDisEn =
                            waterMeter.EncoderExtInterface.EncoderParams.AlarmsDisEn.SetFlag(AlarmDef.Tamper, TamperDetectionSelected);
                        waterMeter.EncoderExtInterface.EncoderParams.AlarmsDisEn =
                            waterMeter.EncoderExtInterface.EncoderParams.AlarmsDisEn.SetFlag(AlarmDef.Leakage, LeakageSelected);
                        waterMeter.EncoderExtInterface.EncoderParams.AlarmsDisEn =
                            waterMeter.EncoderExtInterface.EncoderParams.AlarmsDisEn.SetFlag(AlarmDef.PipeBurst, WaterBurstSelected);
                        waterMeter.EncoderExtInterface.EncoderParams.AlarmsDisEn =
                            waterMeter.EncoderExtInterface.EncoderParams.AlarmsDisEn.SetFlag(AlarmDef.Dry, DryPipeSelected);
                        waterMeter.EncoderExtInterface.EncoderParams.AlarmsDisEn =
                            waterMeter.EncoderExtInterface.EncoderParams.AlarmsDisEn.SetFlag(AlarmDef.ReverseFlow, ReverseFlowSelected);
                        waterMeter.EncoderExtInterface.EncoderParams.AlarmsDisEn =
                            waterMeter.EncoderExtInterface.EncoderParams.AlarmsDisEn.SetFlag(AlarmDef.CriticalCnfg, CriticalChangeSelected);
                        waterMeter.EncoderExtInterface.EncoderParams.TimeUpdateMode = SelectedUpdateMode;
                        waterMeter.EncoderExtInterface.EncoderParams.EachAlarmMinutes = InMinutes;
                        waterMeter.EncoderExtInterface.EncoderParams.FirstAlarm.FromDateTime(FirstTime);
                        waterMeter.EncoderExtInterface.EncoderParams.SecondAlarm.FromDateTime(SecondTime);
                        // EncoderExtended is set only inside both checks, so on meters that fail
                        // either check the bit stays clear, as the mask was initialised.
                        sonataOutputMask = sonataOutputMask.SetFlag(SonataOutputMask.EncoderExtended, EncoderExtInterface.NotEquals(waterMeter.EncoderExtInterface,
                          preEncoderExtInterface));
                    }
                }
                //Main_Host_Configuration
                if (waterMeter.MainHostConfiguration != null)
                {
                    // When MainHostConfiguration is null the whole block is skipped and
                    // MainHostCfg never enters the mask. The copy here is named mainHostCfg rather
                    // than using a pre- name like the other sections, but it plays the same
                    // snapshot role.
                    MainHostCfg mainHostCfg = new MainHostCfg(waterMeter.MainHostConfiguration);
                    // The explicit cast narrows LoraResolutionDisplay to a byte before it is
                    // stored in amr_factor.
                    waterMeter.MainHostConfiguration.MainExtraHostConfiguration.amr_factor = (byte)LoraResolutionDisplay;
                    // Twelve alarm bits are driven from the Lora checkboxes, each call reassigning
                    // AlarmsEnable from its previous value; note that the Temperature bit follows
                    // LoraFreezeAlarmSelected.
                    waterMeter.MainHostConfiguration.AlarmsEnable = waterMeter.MainHostConfiguration.AlarmsEnable.SetFlag(AlarmDef.Leakage, LoraLeakageSelected);
                    waterMeter.MainHostConfiguration.AlarmsEnable = waterMeter.MainHostConfiguration.AlarmsEnable.SetFlag(AlarmDef.PipeBurst, LoraPipeBurstSelected);
                    waterMeter.MainHostConfiguration.AlarmsEnable = waterMeter.MainHostConfiguration.AlarmsEnable.SetFlag(AlarmDef.ReverseFlow, LoraReverseFlowSelected);
                    waterMeter.MainHostConfiguration.AlarmsEnable = waterMeter.MainHostConfiguration.AlarmsEnable.SetFlag(AlarmDef.Dry, LoraAlarmDryPipeSelected);
                    waterMeter.MainHostConfiguration.AlarmsEnable = waterMeter.MainHostConfiguration.AlarmsEnable.SetFlag(AlarmDef.CriticalCnfg, LoraAlarmCriticalSelected);
                    waterMeter.MainHostConfiguration.AlarmsEnable = waterMeter.MainHostConfiguration.AlarmsEnable.SetFlag(AlarmDef.MeasurementFail, LoraMeasurementFailSelected);
                    waterMeter.MainHostConfiguration.AlarmsEnable = waterMeter.MainHostConfiguration.AlarmsEnable.SetFlag(AlarmDef.WatchDog, LoraAlarmWatchdogSelected);
                    waterMeter.MainHostConfiguration.AlarmsEnable = waterMeter.MainHostConfiguration.AlarmsEnable.SetFlag(AlarmDef.FlowAlarm, LoraFlowRateAlarmSelected);
                    waterMeter.MainHostConfiguration.AlarmsEnable = waterMeter.MainHostConfiguration.AlarmsEnable.SetFlag(AlarmDef.Temperature, LoraFreezeAlarmSelected);
                    waterMeter.MainHostConfiguration.AlarmsEnable = waterMeter.MainHostConfiguration.AlarmsEnable.SetFlag(AlarmDef.Battery, LoraLowBatterySelected);
                    waterMeter.MainHostConfiguration.AlarmsEnable = waterMeter.MainHostConfiguration.AlarmsEnable.SetFlag(AlarmDef.UnitsChange, LoraAlarmUnitsChangeSelected);
                    waterMeter.MainHostConfiguration.AlarmsEnable = waterMeter.MainHostConfiguration.AlarmsEnable.SetFlag(AlarmDef.ServiceRequired, LoraAlarmServiceRequiredSelected);

                    bool changedLoraSettings = MainHostCfg.NotEquals(waterMeter.MainHostConfiguration, mainHostCfg);
                    // This is the last section. The mask then goes to SetSonataOutputSettings,
                    // which receives only the mask, while the edited values stay on the meter
                    // object fetched at the start. The call is made even when no section changed.
                    sonataOutputMask = sonataOutputMask.SetFlag(SonataOutputMask.MainHostCfg, changedLoraSettings);
                }
                //save
                IOCContainer.Get<MeterServiceManager>().SetSonataOutputSettings(sonataOutputMask);
            }
        }


        #endregion
    }
}

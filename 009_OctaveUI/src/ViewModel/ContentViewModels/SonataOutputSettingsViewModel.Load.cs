/*
 * Fills the Sonata output settings screen from the meter model returned by MeterServiceManager,
 * copying each stored parameter into a bindable view-model property. Data flows one way, from the
 * meter object to the properties, with a single write back for the LoRa resolution factor.
 * Sections are read in order: pulse width limits, output mode, wired encoder, A3G, pulse and
 * pulse-alarm, extended encoder, then LoRa. Parts of the model that are not always present are
 * read only when their version or validity checks pass, and the dirty state is reset after every
 * section has been read.
 */
using Octave.UI.Converters;
using Octave.UI.CustomControls;
using Octave.UI.IOC;
using Octave.UI.OctaveService;
using Octave.WaterMeter.MeterLogic;
using Octave.WaterMeter.MeterLogic.DataObjects;
using System;
using System.IO.Ports;
using System.Linq;
using System.Timers;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.WaterMeter.Security;
using System.Runtime.CompilerServices;
using Ionic.Zip;

namespace Octave.UI.ViewModel.ContentViewModels
{
    /// <summary>
    /// Implemention of <see cref="SonataOutputSettingsViewModel"/>.
    /// </summary>
    public sealed partial class SonataOutputSettingsViewModel : ContentViewModelBase
    {
        /// <summary>
        /// Reads the current meter once and assigns every editable property from it, turning each
        /// alarm or send-flag bit into its own boolean checkbox value. It ends with ClearDirty, so
        /// the assignments made here count as the loaded baseline and are not treated as user
        /// edits.
        /// </summary>
        private void UpdateUIFromData()
        {
            // Every later line dereferences this meter without a null check, so a current meter
            // must already be loaded when this method is called.
            var waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();

            // The width limits for both pulse channels are set first, from the units, the
            // resolution of each channel and the high flow limit. That way they match the meter
            // before PulseOneWidth and PulseTwoWidth are assigned further down.
            UpdatePulse1WidthLimits(waterMeter.PulseParameters.Units, waterMeter.PulseParameters.FirstPulseResolution, waterMeter.FlowLimit.High);
            UpdatePulse2WidthLimits(waterMeter.PulseParameters.Units, waterMeter.PulseParameters.SecondPulseResolution, waterMeter.FlowLimit.High);
            // A plain enum cast: a numeric mode with no matching SonataOutputType member is passed
            // through unchanged rather than rejected.
            SelectedOutputType = (SonataOutputType)waterMeter.CommunicationMode.Mode;
            SelectedEncoderModeType = waterMeter.EncoderInterface.EncoderMode.EncoderModeType;
            AmrSerialNumber = waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.AMRSerialNumber;
            SelectedExternalPower = waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.ExternalPower;
            SelectedEncoderUnits = waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.Units;
            SelectedFormat = waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.Format;
            TPOR = waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.TPOR;
            W2ClockFreq = waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.Clock2WFreq;
            W2PulseWidth = waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.Pulse2WWidth;
            VSenseThreshold = waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.FvSenseThreshold;
            BatteryAccThreshold = waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.BatteryAccessThreshold;
            PointPosition = waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.PointPosition;
            NumberOfDigits = waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.NumOfDigits;
            SelectedManufacturer = waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.ManufacturerID;
            SelectedFlowType = waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.FlowType;
            // Each UISendFlags bit drives one checkbox. For example, flags holding Alarm and
            // Volume set AlarmSelected and VolumeSelected to true and leave UnitSelected and
            // FlowSelected false.
            AlarmSelected = waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.UISendFlags.HasFlag(SendFlags.Alarm);
            UnitSelected = waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.UISendFlags.HasFlag(SendFlags.Unit);
            FlowSelected = waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.UISendFlags.HasFlag(SendFlags.Flow);
            VolumeSelected = waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.UISendFlags.HasFlag(SendFlags.Volume);
            // Always reset to false on load, whatever was shown before.
            UnsupportedEnabled = false;
            // True for every user level except Distributor.
            PrivilegeUserVisible = !(waterMeter.SecurityManager.UserLevel == UserLevel.Distributor);
            SelectedCounterType = waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.CounterType;

            // A stored resolution that is not one of the offered ResolutionValues falls back to
            // the list's first entry, so the selector never holds a value it cannot display. This
            // assumes ResolutionValues has at least one entry, since index 0 is read without a
            // check.
            if (ResolutionValues.Contains(waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.Resolution))
                SelectedParametersResolution = waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.Resolution;
            else
                SelectedParametersResolution = ResolutionValues[0];

            // Each AlarmDef bit in AlarmsDisEn maps to one encoder alarm checkbox. A bit that is
            // clear leaves its checkbox unselected.
            MeasurementFailSelected = waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn.HasFlag(AlarmDef.MeasurementFail);
            LowBatterySelected = waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn.HasFlag(AlarmDef.Battery);
            TamperDetectionSelected = waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn.HasFlag(AlarmDef.Tamper);
            LeakageSelected = waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn.HasFlag(AlarmDef.Leakage);
            WaterBurstSelected = waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn.HasFlag(AlarmDef.PipeBurst);
            DryPipeSelected = waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn.HasFlag(AlarmDef.Dry);
            ReverseFlowSelected = waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn.HasFlag(AlarmDef.ReverseFlow);
            CriticalChangeSelected = waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn.HasFlag(AlarmDef.CriticalCnfg);

            SelectedUpdateMode = waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.TimeUpdateMode;
            InMinutes = waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.EachAlarmMinutes;
            // Both alarm times are converted with ToDateTime so they can bind to date-time
            // pickers.
            FirstTime = waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.FirstAlarm.ToDateTime();
            SecondTime = waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.SecondAlarm.ToDateTime();


            //A3G
            A3GTxMode = waterMeter.A3GConfiguration.A3GParameters.TxMode;
            // The A3G section copies transmit, alert-reset, interval, mode and identity fields
            // from A3GParameters. Counter and units come from A3GAppParameters.
            A3GAutoAlertReset = waterMeter.A3GConfiguration.A3GParameters.AutoAlertReset;
            A3GAutoAlertResetMode = waterMeter.A3GConfiguration.A3GParameters.AutoResetAlarmMode; ;
            A3GTxInterval = waterMeter.A3GConfiguration.A3GParameters.TxInterval;
            A3GOperationMode = waterMeter.A3GConfiguration.A3GParameters.OperationMode;
            A3GResolution = waterMeter.A3GConfiguration.A3GParameters.Resolution;
            A3GSerialNumber = waterMeter.A3GConfiguration.A3GParameters.FactorId;
            A3GUserId = waterMeter.A3GConfiguration.A3GParameters.UserId;
            A3GFwVersion = waterMeter.A3GConfiguration.A3GParameters.FwVersion;
            A3GModuleId = waterMeter.A3GConfiguration.A3GParameters.ModuleId;
            A3GTxCounter = waterMeter.A3GConfiguration.A3GAppParameters.TxCounter;
            A3GUnits = waterMeter.A3GConfiguration.A3GAppParameters.Units;

            // Only six AlarmDef bits are read for A3G: Battery, Leakage, MeasurementFail,
            // ReverseFlow, Tamper and PipeBurst. Any other bit in the stored value has no checkbox
            // here.
            A3GLowBatterySelected = waterMeter.A3GConfiguration.A3GAppParameters.AlarmDef.HasFlag(AlarmDef.Battery);
            A3GLeakageSelected = waterMeter.A3GConfiguration.A3GAppParameters.AlarmDef.HasFlag(AlarmDef.Leakage);
            A3GMeasurementFailSelected = waterMeter.A3GConfiguration.A3GAppParameters.AlarmDef.HasFlag(AlarmDef.MeasurementFail);
            A3GReverseFlowSelected = waterMeter.A3GConfiguration.A3GAppParameters.AlarmDef.HasFlag(AlarmDef.ReverseFlow);
            A3GTamperSelected = waterMeter.A3GConfiguration.A3GAppParameters.AlarmDef.HasFlag(AlarmDef.Tamper);
            A3GPipeBurstSelected = waterMeter.A3GConfiguration.A3GAppParameters.AlarmDef.HasFlag(AlarmDef.PipeBurst);

            // The downlink frequency and self-activation settings come from two separate
            // configuration blocks, A3GDsParameters and A3GAdvCfg.
            A3GDsFrequencySelected = waterMeter.A3GDsParameters.Frequency;
            A3GAutoActivationSelected = waterMeter.A3GAdvCfg.SelfActiveMode;
            A3GSelfActiveVolume = waterMeter.A3GAdvCfg.SelfActiveVolume;

            // Each reading time after the first is loaded together with its own mode value, taken
            // from the RTC parameters of A3GAdv2Cfg.
            A3GLogTBR = waterMeter.A3GAdv2Cfg.LogTimeBetweenRead;
            A3GBeaconType = waterMeter.A3GAdv2Cfg.RtcParam.BeaconType;
            A3GFirstTime = waterMeter.A3GAdv2Cfg.RtcParam.ReadingTime.FirstTime;
            A3GSecondTimeMode = waterMeter.A3GAdv2Cfg.RtcParam.ReadingTime.SecondTimeMode;
            A3GSecondTime = waterMeter.A3GAdv2Cfg.RtcParam.ReadingTime.SecondTime;
            A3GThirdTimeMode = waterMeter.A3GAdv2Cfg.RtcParam.ReadingTime.ThirdTimeMode;
            A3GThirdTime = waterMeter.A3GAdv2Cfg.RtcParam.ReadingTime.ThirdTime;
            A3GFourthTimeMode = waterMeter.A3GAdv2Cfg.RtcParam.ReadingTime.FourthTimeMode;
            A3GFourthTime = waterMeter.A3GAdv2Cfg.RtcParam.ReadingTime.FourthTime;

            // The CCW update mode and period are loaded together from CcwParam.
            A3GCcwUpdateMode = waterMeter.A3GAdv2Cfg.CcwParam.Mode;
            A3GCcwUpdatePeriod = waterMeter.A3GAdv2Cfg.CcwParam.Period;

            //Pulse
            SelectedPulseUnit = waterMeter.PulseParameters.Units;
            // Channel-one and channel-two mode, resolution and width are assigned after the width
            // limits computed at the top of the method.
            SelectedPulseOneMode = waterMeter.PulseParameters.FirstPulseMode;
            SelectedPulseOneResolution = waterMeter.PulseParameters.FirstPulseResolution;
            PulseOneWidth = waterMeter.PulseParameters.FirstPulseWidth;
            SelectedPulseTwoMode = waterMeter.PulseParameters.SecondPulseMode;
            SelectedPulseTwoResolution = waterMeter.PulseParameters.SecondPulseResolution;
            PulseTwoWidth = waterMeter.PulseParameters.SecondPulseWidth;
            PulseMaxFlow = waterMeter.PulseAdvParameters.PulseMaxFlow;
            // The flow unit comes from the display converter's current setting, not from the meter
            // object.
            PulseFlowUnits = DisplayUnitsConverter.CurrentFlowUnit();

            // Only the first AlarmPulse entry is read, so the collection must contain at least one
            // element.
            SelectedPulseAlarmMode = waterMeter.AlarmOverPulse.AlarmPulse[0].Mode;
            PulseAlarmPeriod = waterMeter.AlarmOverPulse.AlarmPulse[0].Duration;
            PulseAlarmRepeatTime = waterMeter.AlarmOverPulse.AlarmPulse[0].Polling;
            // The service checkbox maps to ServiceRequired. The long-range radio section below uses
            // the same mapping.
            PulseAlarmServiceSelected = waterMeter.AlarmOverPulse.AlarmPulse[0].AlarmEnable.HasFlag(AlarmDef.ServiceRequired);
            // Each remaining AlarmEnable bit maps to one pulse-alarm checkbox. For example, an
            // AlarmEnable holding Battery and Tamper selects only the low-battery and tamper boxes
            // in this group.
            PulseAlarmLowBatterySelected = waterMeter.AlarmOverPulse.AlarmPulse[0].AlarmEnable.HasFlag(AlarmDef.Battery);
            PulseAlarmWatchdogSelected = waterMeter.AlarmOverPulse.AlarmPulse[0].AlarmEnable.HasFlag(AlarmDef.WatchDog);
            PulseAlarmTamperSelected = waterMeter.AlarmOverPulse.AlarmPulse[0].AlarmEnable.HasFlag(AlarmDef.Tamper);
            PulseAlarmLeakageSelected = waterMeter.AlarmOverPulse.AlarmPulse[0].AlarmEnable.HasFlag(AlarmDef.Leakage);
            PulseAlarmWaterBurstSelected = waterMeter.AlarmOverPulse.AlarmPulse[0].AlarmEnable.HasFlag(AlarmDef.PipeBurst);
            PulseAlarmDryPipeSelected = waterMeter.AlarmOverPulse.AlarmPulse[0].AlarmEnable.HasFlag(AlarmDef.Dry);
            PulseAlarmReverseSelected = waterMeter.AlarmOverPulse.AlarmPulse[0].AlarmEnable.HasFlag(AlarmDef.ReverseFlow);
            PulseAlarmUnitsChangeSelected = waterMeter.AlarmOverPulse.AlarmPulse[0].AlarmEnable.HasFlag(AlarmDef.UnitsChange);
            PulseAlarmCriticalSelected = waterMeter.AlarmOverPulse.AlarmPulse[0].AlarmEnable.HasFlag(AlarmDef.CriticalCnfg);
            PulseMeasFailAlarmsSelected = waterMeter.AlarmOverPulse.AlarmPulse[0].AlarmEnable.HasFlag(AlarmDef.MeasurementFail);
            PulseFlowRateAlarmSelected = waterMeter.AlarmOverPulse.AlarmPulse[0].AlarmEnable.HasFlag(AlarmDef.FlowAlarm);
            //Encoder-Ext
            if (waterMeter.FWSoftwareVersion.Device >= DeviceVersion.SonataVersion_5_3)
            {
                // The extended encoder's identity, units, format, timing and manufacturer fields
                // are copied straight from EncoderExtConfig.
                ExtEncAmrSerialNumber = waterMeter.EncoderExtInterface.EncoderExtConfig.AMRSerialNumber;
                ExtEncSelectedEncoderUnits = waterMeter.EncoderExtInterface.EncoderExtConfig.Units;
                ExtEncSelectedFormat = waterMeter.EncoderExtInterface.EncoderExtConfig.Format;
                ExtEncMessageType = waterMeter.EncoderExtInterface.EncoderExtConfig.MessageType;
                ExtEncTPOR = waterMeter.EncoderExtInterface.EncoderExtConfig.TPOR;
                ExtEncW2PulseWidth = waterMeter.EncoderExtInterface.EncoderExtConfig.Pulse2WWidth;
                // NumOfDigits is narrowed to byte. An explicit cast outside a checked context
                // keeps only the low eight bits.
                ExtEncNumberOfDigits = (byte)waterMeter.EncoderExtInterface.EncoderExtConfig.NumOfDigits;
                ExtEncSelectedManufacturer = waterMeter.EncoderExtInterface.EncoderExtConfig.ManufacturerID;
                ExtEncPressureUnits = waterMeter.EncoderExtInterface.EncoderExtConfig.PressureUnits;
                ExtEncTemperatureUnits = waterMeter.EncoderExtInterface.EncoderExtConfig.TemperatureUnits;
                // Each EncoderExtSendFlags bit drives one extended-encoder checkbox, in the same
                // way as the wired encoder's send flags.
                ExtEncUnitsSelected = waterMeter.EncoderExtInterface.EncoderExtConfig.SendFlags
                    .HasFlag(EncoderExtSendFlags.Units);
                ExtEncVolumeSelected = waterMeter.EncoderExtInterface.EncoderExtConfig.SendFlags
                    .HasFlag(EncoderExtSendFlags.Volume);
                ExtEncAlarmSelected = waterMeter.EncoderExtInterface.EncoderExtConfig.SendFlags
                    .HasFlag(EncoderExtSendFlags.Alarms);
                ExtEncPressureSelected = waterMeter.EncoderExtInterface.EncoderExtConfig.SendFlags
                    .HasFlag(EncoderExtSendFlags.PressureValue);
                ExtEncTemperatureSelected = waterMeter.EncoderExtInterface.EncoderExtConfig.SendFlags
                    .HasFlag(EncoderExtSendFlags.TemperatureValue);

                // This inner check reads the view model's own DeviceVersion property, not
                // waterMeter.FWSoftwareVersion.Device as the outer check does.
                if (DeviceVersion >= DeviceVersion.SonataVersion_5_60_31)
                {
                    // From SonataVersion_5_60_31 onward the max-flow checkbox reflects the MaxFlow
                    // bit.
                    ExtEncMaxFlowSelected = waterMeter.EncoderExtInterface.EncoderExtConfig.SendFlags
                    .HasFlag(EncoderExtSendFlags.MaxFlow);
                }
                else
                {
                    // Before SonataVersion_5_60_31 the same checkbox reflects the CurrentFlow bit
                    // instead.
                    ExtEncMaxFlowSelected = waterMeter.EncoderExtInterface.EncoderExtConfig.SendFlags
                    .HasFlag(EncoderExtSendFlags.CurrentFlow);
                }


                // For meters that reach this block, the encoder fields are assigned again from
                // EncoderParameters, with the same sources used earlier in the method.
                UnsupportedEnabled = false;
                PrivilegeUserVisible = !(waterMeter.SecurityManager.UserLevel == UserLevel.Distributor);
                SelectedCounterType = waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.CounterType;
                MeasurementFailSelected = waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn.HasFlag(AlarmDef.MeasurementFail);
                LowBatterySelected = waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn.HasFlag(AlarmDef.Battery);
                TamperDetectionSelected = waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn.HasFlag(AlarmDef.Tamper);
                LeakageSelected = waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn.HasFlag(AlarmDef.Leakage);
                WaterBurstSelected = waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn.HasFlag(AlarmDef.PipeBurst);
                DryPipeSelected = waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn.HasFlag(AlarmDef.Dry);
                ReverseFlowSelected = waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn.HasFlag(AlarmDef.ReverseFlow);
                CriticalChangeSelected = waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.AlarmsDisEn.HasFlag(AlarmDef.CriticalCnfg);
                SelectedUpdateMode = waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.TimeUpdateMode;
                InMinutes = waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.EachAlarmMinutes;
                FirstTime = waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.FirstAlarm.ToDateTime();
                SecondTime = waterMeter.EncoderInterface.EncoderConfigParams.EncoderParameters.SecondAlarm.ToDateTime();
            }





            //Lora
            if (waterMeter.LoraRTCDateTime != null && waterMeter.LoraRTCDateTime.IsValid)
                ZoneInfo = ZoneInfos[(int)waterMeter.LoraRTCDateTime.TimeZoneInfo];

            // The unit id and radio status are loaded only when LoraInfo exists and reports itself
            // valid. Otherwise the previous values stay on screen.
            if (waterMeter.LoraInfo != null && waterMeter.LoraInfo.IsValid)
            {
                LoraUnitId = waterMeter.LoraInfo.Id;
                LoraRadioModuleStatus = waterMeter.LoraInfo.RadioModuleStatus;
            }

            // The OMS id is guarded only by a null check, with no IsValid test.
            if (waterMeter.LoraOMSParams != null)
                LoraOmsId = waterMeter.LoraOMSParams.OMDId;

            // The RTC fields are read only when the RTC data exists and is valid. This is the same
            // condition used for the time zone above.
            if (waterMeter.LoraRTCDateTime != null && waterMeter.LoraRTCDateTime.IsValid)
            {
                // The offset is kept in minutes, as stored.
                LoraTimeZoneOffset = waterMeter.LoraRTCDateTime.TimeZoneOffsetInMinutes;
                LoraDayLightMode = waterMeter.LoraRTCDateTime.DayLight;
                // LoraTime and LoraDate both receive the full SystemDateTime value.
                LoraTime = waterMeter.LoraRTCDateTime.SystemDateTime;
                LoraDate = waterMeter.LoraRTCDateTime.SystemDateTime;
            }

            // Only MainHostConfiguration is null-checked. MainExtraHostConfiguration inside it is
            // dereferenced directly.
            if (waterMeter.MainHostConfiguration != null)
            {
                // The stored factor byte is cast to the LoraResolutionDisplay enum for display.
                LoraResolutionDisplay = (LoraResolutionDisplay)waterMeter.MainHostConfiguration.MainExtraHostConfiguration.amr_factor;
                // The property's value is written back into amr_factor, so the meter model and the
                // selector agree once loading is done.
                waterMeter.MainHostConfiguration.MainExtraHostConfiguration.amr_factor = (byte)LoraResolutionDisplay;
                // Each AlarmsEnable bit maps to one LoRa alarm checkbox, in the same way as the
                // pulse-alarm group.
                LoraLeakageSelected = waterMeter.MainHostConfiguration.AlarmsEnable.HasFlag(AlarmDef.Leakage);
                LoraPipeBurstSelected = waterMeter.MainHostConfiguration.AlarmsEnable.HasFlag(AlarmDef.PipeBurst);
                LoraReverseFlowSelected = waterMeter.MainHostConfiguration.AlarmsEnable.HasFlag(AlarmDef.ReverseFlow);
                LoraAlarmDryPipeSelected = waterMeter.MainHostConfiguration.AlarmsEnable.HasFlag(AlarmDef.Dry);
                LoraAlarmCriticalSelected = waterMeter.MainHostConfiguration.AlarmsEnable.HasFlag(AlarmDef.CriticalCnfg);
                LoraMeasurementFailSelected = waterMeter.MainHostConfiguration.AlarmsEnable.HasFlag(AlarmDef.MeasurementFail);
                LoraAlarmWatchdogSelected = waterMeter.MainHostConfiguration.AlarmsEnable.HasFlag(AlarmDef.WatchDog);
                LoraFlowRateAlarmSelected = waterMeter.MainHostConfiguration.AlarmsEnable.HasFlag(AlarmDef.FlowAlarm);
                // The freeze checkbox is driven by the Temperature bit, the one SaveChanges writes for
                // it.
                LoraFreezeAlarmSelected = waterMeter.MainHostConfiguration.AlarmsEnable.HasFlag(AlarmDef.Temperature);
                // Battery, UnitsChange and ServiceRequired complete the LoRa alarm set. The
                // ServiceRequired mapping matches the one used for the pulse-alarm service
                // checkbox.
                LoraLowBatterySelected = waterMeter.MainHostConfiguration.AlarmsEnable.HasFlag(AlarmDef.Battery);
                LoraAlarmUnitsChangeSelected = waterMeter.MainHostConfiguration.AlarmsEnable.HasFlag(AlarmDef.UnitsChange);
                LoraAlarmServiceRequiredSelected = waterMeter.MainHostConfiguration.AlarmsEnable.HasFlag(AlarmDef.ServiceRequired);
            }

            // Called only after every property above has been assigned, so any later dirty state
            // comes from user edits rather than from loading.
            ClearDirty();
        }


    }
}

/*
 * Builds the choice lists behind the Sonata output settings screen and provides helpers for change
 * notices and validation. InitializeViewModel reads the current meter from the service container
 * once. It narrows the output types in several passes, using the DeviceVersion ranges and whether
 * the meter reports a low-cost external encoder; each later pass can clear or trim what an earlier
 * one left. It also fills every other picker from its enum values and relabels some enum entries
 * for display. The Update helpers raise property-changed notices so bindings read the visibility
 * and enabled properties again, and SelfValidate runs the view model's FluentValidation validator
 * on this instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using GalaSoft.MvvmLight.Command;
using Octave.UI.ViewModel.ContentViewModels;
using Octave.UI.CustomControls;
using GalaSoft.MvvmLight;
using Octave.UI.Properties;
using Octave.WaterMeter.MeterLogic;
using Octave.WaterMeter.MeterLogic.DataObjects;
using Octave.WaterMeter.Security;
using Octave.UI.IOC;
using Octave.UI.Enums;
using Octave.WaterMeter;
using System.Xml.Serialization;
using Octave.UI.Services;
using Octave.UI.OctaveService;
using FluentValidation.Results;
using Octave.UI.Validation;
using Octave.UI.Validation.ViewModelValidation;
using System.Timers;
using FluentValidation;

namespace Octave.UI.ViewModel.ContentViewModels
{
    public sealed partial class SonataOutputSettingsViewModel : ContentViewModelBase
    {
        #region Methods

        #region Initialization
        private void InitializeViewModel()
        {
            // The one meter instance is used below for the external encoder settings, the user
            // level, the pulse units and the high flow limit. DeviceVersion is read from this view
            // model, not from the meter.
            var service = IOCContainer.Get<MeterServiceManager>();
            var meter = service.GetCurrentWaterMeter();

            // Base list: every SonataOutputType except QMOD and Q4_20. It stands unless a version
            // or encoder rule below clears it, and Q4_20 comes back only through the 5_60_12
            // branch.
            OutputTypes = new ObservableCollection<SonataOutputType>(Enum.GetValues(typeof(SonataOutputType)).Cast<SonataOutputType>().Where(o => o != SonataOutputType.QMOD && o != SonataOutputType.Q4_20));

            // Each version range replaces the whole list with a fixed set rather than filtering
            // the base list, so the order shown is the order of the Add calls.
            if (DeviceVersion >= DeviceVersion.SonataVersion_5_1_46 && DeviceVersion < DeviceVersion.SonataVersion_5_1_50)
            {
                OutputTypes.Clear();
                OutputTypes.Add(SonataOutputType.Pulse);
                OutputTypes.Add(SonataOutputType.Encoder);
                OutputTypes.Add(SonataOutputType.WMbusHeat);
                OutputTypes.Add(SonataOutputType.Contazara);
                OutputTypes.Add(SonataOutputType.LORA);
            }
            else if (DeviceVersion > DeviceVersion.SonataVersion_5_30_0 && DeviceVersion < DeviceVersion.SonataVersion_5_30_99)
            {
                OutputTypes.Clear();
                OutputTypes.Add(SonataOutputType.Pulse);
                OutputTypes.Add(SonataOutputType.Contazara);
                OutputTypes.Add(SonataOutputType.LORA);
            }

            // Stays false when the meter has no external encoder interface, so the encoder block
            // is skipped and the message-type rules further down use the non-encoder branches.
            bool isExtEncoder = false;
           
            if (meter.EncoderExtInterface != null)
            {
                // The LowCostEncoder bit in SendFlags decides which path is taken, whatever the
                // device version.
                isExtEncoder = meter.EncoderExtInterface.EncoderExtConfig.SendFlags.HasFlag(EncoderExtSendFlags.LowCostEncoder);
                
                // With a low-cost encoder the only output choice is ExtendedEncoder, and the
                // Extended message type gets the ExtendedEncoder resource text. The old
                // translation is removed before the new one is added.
                if (isExtEncoder)
                {
                    OutputTypes.Clear();
                    OutputTypes.Add(SonataOutputType.ExtendedEncoder);
                    EnumTranslator.RemoveTranslation(EncoderExtMessageType.Extended);
                    EnumTranslator.AddTranslation(EncoderExtMessageType.Extended, Resources.ExtendedEncoder);
                }
                else
                {
                    // These three checks are separate ifs, not else-ifs. For example, 5_60_12 or
                    // later fails the first two ranges, so the third sets the nine-entry list.
                    if (DeviceVersion >= DeviceVersion.SonataVersion_5_60_00 && DeviceVersion <= DeviceVersion.SonataVersion_5_60_06)
                    {
                        OutputTypes.Clear();
                        OutputTypes.Add(SonataOutputType.Pulse);
                        OutputTypes.Add(SonataOutputType.WtNBIoT);
                    }

                    if (DeviceVersion >= DeviceVersion.SonataVersion_5_60_07 && DeviceVersion <= DeviceVersion.SonataVersion_5_60_11)
                    {
                        OutputTypes.Clear();
                        OutputTypes.Add(SonataOutputType.Pulse);
                        OutputTypes.Add(SonataOutputType.Encoder);
                        OutputTypes.Add(SonataOutputType.WtNBIoT);
                        OutputTypes.Add(SonataOutputType.Contazara);
                        OutputTypes.Add(SonataOutputType.ExtendedEncoder);
                    }

                    if (DeviceVersion >= DeviceVersion.SonataVersion_5_60_12)
                    {
                        OutputTypes.Clear();
                        OutputTypes.Add(SonataOutputType.Pulse);
                        OutputTypes.Add(SonataOutputType.Encoder);
                        OutputTypes.Add(SonataOutputType.Q4_20);
                        OutputTypes.Add(SonataOutputType.Contazara);
                        OutputTypes.Add(SonataOutputType.LORA);
                        OutputTypes.Add(SonataOutputType.ExtendedEncoder);
                        OutputTypes.Add(SonataOutputType.CzNBIoT);
                        OutputTypes.Add(SonataOutputType.Allegro);
                        OutputTypes.Add(SonataOutputType.WtNBIoT);
                    }
                }
            }

            // These trims run after the encoder block and affect any list it built. For a version
            // below 5_1_50, the three NB-IoT and Allegro types are removed wherever they came
            // from. Remove does nothing when a type is already absent.
            if (DeviceVersion < DeviceVersion.SonataVersion_5_1_50)
            {
                OutputTypes.Remove(SonataOutputType.CzNBIoT);
                OutputTypes.Remove(SonataOutputType.Allegro);
                OutputTypes.Remove(SonataOutputType.WtNBIoT);
            }
            if (DeviceVersion < DeviceVersion.SonataVersion_5_3)
            {
                OutputTypes.Remove(SonataOutputType.ExtendedEncoder);
            }
            // From 5_3 on, WMbusHeat is dropped and ExtendedEncoder is shown with the plain
            // Encoder resource text. For a low-cost encoder on such a version, this replaces
            // nothing in the list but changes the label of its one entry.
            if (DeviceVersion >= DeviceVersion.SonataVersion_5_3)
            {
                OutputTypes.Remove(SonataOutputType.WMbusHeat);
                EnumTranslator.RemoveTranslation(SonataOutputType.ExtendedEncoder);
                EnumTranslator.AddTranslation(SonataOutputType.ExtendedEncoder, Resources.Encoder);
            }

            if (DeviceVersion >= DeviceVersion.SonataVersion_5_30_0 && DeviceVersion <= DeviceVersion.SonataVersion_5_30_12)
            {
                OutputTypes.Clear();
                OutputTypes.Add(SonataOutputType.Pulse);
                OutputTypes.Add(SonataOutputType.Contazara);
                OutputTypes.Add(SonataOutputType.LORA);
            }

            EncoderModeTypes = new ObservableCollection<EncoderModeType>(Enum.GetValues(typeof(EncoderModeType)).Cast<EncoderModeType>());
            ResolutionValues = GetResolutions();
            ExternalPowerValues = new ObservableCollection<ExternalPower>(Enum.GetValues(typeof(ExternalPower)).Cast<ExternalPower>());
            FormatValues = new ObservableCollection<Format>(Enum.GetValues(typeof(Format)).Cast<Format>());
            ManufacturerValues = new ObservableCollection<Manufacturer>(Enum.GetValues(typeof(Manufacturer)).Cast<Manufacturer>());
            FlowTypeValues = new ObservableCollection<FlowType>(Enum.GetValues(typeof(FlowType)).Cast<FlowType>());
            CounterTypeValues = new ObservableCollection<CounterType>(Enum.GetValues(typeof(CounterType)).Cast<CounterType>());
            // NetUnsigned is never offered as a counter type.
            CounterTypeValues.Remove(CounterType.NetUnsigned);
            UpdateModeValues = new ObservableCollection<UpdateMode>(Enum.GetValues(typeof(UpdateMode)).Cast<UpdateMode>());
            ModuleUnitsValues = new ObservableCollection<DisplayUnit>(Enum.GetValues(typeof(DisplayUnit)).Cast<DisplayUnit>());
            A3GTxModeValues = new ObservableCollection<A3GTxMode>(Enum.GetValues(typeof(A3GTxMode)).Cast<A3GTxMode>());
            A3GResolutionValues = new ObservableCollection<A3GResolutionDisplay>(Enum.GetValues(typeof(A3GResolutionDisplay)).Cast<A3GResolutionDisplay>());
            A3GDsFrequencyValues = new ObservableCollection<A3GDsFrequency>(Enum.GetValues(typeof(A3GDsFrequency)).Cast<A3GDsFrequency>());
            A3GAutoActivationValues = new ObservableCollection<A3GSelfActiveMode>(Enum.GetValues(typeof(A3GSelfActiveMode)).Cast<A3GSelfActiveMode>());
            A3GAutoAlertResetModeValues = new ObservableCollection<A3GAutoResetAlarmMode>(Enum.GetValues(typeof(A3GAutoResetAlarmMode)).Cast<A3GAutoResetAlarmMode>());
            A3GBeaconTypeValues = new ObservableCollection<A3GBeaconType>(Enum.GetValues(typeof(A3GBeaconType)).Cast<A3GBeaconType>());
            A3GReadTimeModeValues = new ObservableCollection<A3GReadTimeMode>(Enum.GetValues(typeof(A3GReadTimeMode)).Cast<A3GReadTimeMode>());
            A3GCcwUpdateModeValues = new ObservableCollection<A3GCcwUpdateMode>(Enum.GetValues(typeof(A3GCcwUpdateMode)).Cast<A3GCcwUpdateMode>());
            PulseUnitValues = new ObservableCollection<PulseUnit>(Enum.GetValues(typeof(PulseUnit)).Cast<PulseUnit>());
            // Four unit values are taken out of the pulse unit picker, so only the remaining
            // PulseUnit members can be chosen.
            PulseUnitValues.Remove(PulseUnit.LIT);
            PulseUnitValues.Remove(PulseUnit._0_01m3);
            PulseUnitValues.Remove(PulseUnit._0_001m3);
            PulseUnitValues.Remove(PulseUnit.M3);
            PulseModeValues = new ObservableCollection<PulseOneMode>(Enum.GetValues(typeof(PulseOneMode)).Cast<PulseOneMode>());
            // PulseOneMode.None is not selectable, while PulseTwoMode keeps all its values.
            PulseModeValues.Remove(PulseOneMode.None);
            PulseTwoModeValues = new ObservableCollection<PulseTwoMode>(Enum.GetValues(typeof(PulseTwoMode)).Cast<PulseTwoMode>());

            // Users other than Distributor can pick any Resolution. A Distributor gets a list that
            // InitPulsesResolution derives from the meter's current pulse units and high flow
            // limit.
            if (meter.SecurityManager.UserLevel != UserLevel.Distributor)
            {
                PulsesResolutionValues = new ObservableCollection<Resolution>(Enum.GetValues(typeof(Resolution)).Cast<Resolution>());
            }
            else
            {
                InitPulsesResolution(meter.PulseParameters.Units, meter.FlowLimit.High);
            }

            AlarmPulseModeValues = new ObservableCollection<AlarmOverPulseMode>(Enum.GetValues(typeof(AlarmOverPulseMode)).Cast<AlarmOverPulseMode>());
            WmbusResolutionValues = new ObservableCollection<WmbusResolution>(Enum.GetValues(typeof(WmbusResolution)).Cast<WmbusResolution>());

            WmbusModeValues = new ObservableCollection<WmbusMode>(Enum.GetValues(typeof(WmbusMode)).Cast<WmbusMode>());
            WmbusHeaderDataValues = new ObservableCollection<WmbusHeaderData>(Enum.GetValues(typeof(WmbusHeaderData)).Cast<WmbusHeaderData>());
            WmbusTxEnableValues = new ObservableCollection<WmbusTxEnableMode>(Enum.GetValues(typeof(WmbusTxEnableMode)).Cast<WmbusTxEnableMode>());
            WmbusSelfActiveModeValues = new ObservableCollection<WmbusSelfActiveMode>(Enum.GetValues(typeof(WmbusSelfActiveMode)).Cast<WmbusSelfActiveMode>());
            ExtEncMessageTypeValues = new ObservableCollection<EncoderExtMessageType>(Enum.GetValues(typeof(EncoderExtMessageType)).Cast<EncoderExtMessageType>());

            // App.IsRnd matters only in the third message-type rule below.
            bool isRnd = App.IsRnd;
            // These three rules apply in order, and a later match clears the earlier result.
            // Without an external encoder on 5_60_07 or later, only Standard is offered. With an
            // R&D build on 5_60_12 or later, the third rule restores Extended. With a low-cost
            // encoder on 5_60_11 or later, both Standard and Extended are offered. Below 5_60_07
            // every EncoderExtMessageType value stays.
            if (DeviceVersion >= DeviceVersion.SonataVersion_5_60_07 && !isExtEncoder)
            {
                ExtEncMessageTypeValues.Clear();
                ExtEncMessageTypeValues.Add(EncoderExtMessageType.Standard);
            }
            if (DeviceVersion >= DeviceVersion.SonataVersion_5_60_11 & isExtEncoder)
            {
                ExtEncMessageTypeValues.Clear();
                ExtEncMessageTypeValues.Add(EncoderExtMessageType.Standard);
                ExtEncMessageTypeValues.Add(EncoderExtMessageType.Extended);
            }
            if (DeviceVersion >= DeviceVersion.SonataVersion_5_60_12 && !isExtEncoder && isRnd)
            {
                ExtEncMessageTypeValues.Clear();
                ExtEncMessageTypeValues.Add(EncoderExtMessageType.Standard);
                ExtEncMessageTypeValues.Add(EncoderExtMessageType.Extended);
            }

            ExtEncTemperatureUnitsValues = new ObservableCollection<TemperatureMode>(Enum.GetValues(typeof(TemperatureMode)).Cast<TemperatureMode>());

            LoraResolutionValues = new ObservableCollection<LoraResolutionDisplay>(Enum.GetValues(typeof(LoraResolutionDisplay)).Cast<LoraResolutionDisplay>());
            LoraDayLightModes = new ObservableCollection<LoraDayLightMode>(Enum.GetValues(typeof(LoraDayLightMode)).Cast<LoraDayLightMode>());

            // Time zones come from an XML file embedded as a resource in the assembly, not from
            // the system.
            ZoneInfos = new ObservableCollection<ZoneInfo>(ZoneInfoList.LoadZoneInfoListFromResource("Octave.UI.Resources.ZoneInfoList.xml").Zones);

            LoraRadioModuleStatusValues = new ObservableCollection<RadioModuleStatus>(Enum.GetValues(typeof(RadioModuleStatus)).Cast<RadioModuleStatus>());
        }
        #endregion

        /// <summary>
        /// Raises a notice for each output-section visibility property so bound panels check again
        /// whether they should be shown. Call it after anything those properties depend on changes,
        /// since without it the view keeps its old state.
        /// </summary>
        private void UpdateOutputViewsVisibility()
        {
            RaisePropertyChanged(() => EncoderOutputViewVisible);
            RaisePropertyChanged(() => ModulModeViewVisible);
            RaisePropertyChanged(() => A3GOutputViewVisible);
            RaisePropertyChanged(() => A3GDsViewVisible);
            RaisePropertyChanged(() => A3GLogTBRIlKLevelVisible);
            RaisePropertyChanged(() => PulsesViewVisible);
            RaisePropertyChanged(() => WmbusOutputViewVisible);
            RaisePropertyChanged(() => LoraViewVisible);
        }

        /// <summary>
        /// Same as above for the encoder panels. EncoderOutputViewVisible is raised by both
        /// helpers.
        /// </summary>
        private void UpdateEncoderViewsVisibility()
        {
            RaisePropertyChanged(() => EncoderViewVisible);
            RaisePropertyChanged(() => EncoderOutputViewVisible);
            RaisePropertyChanged(() => ExtendedEncoderViewVisible);
            RaisePropertyChanged(() => EncoderParamsViewVisible);
            RaisePropertyChanged(() => EncoderConfigViewVisible);
            RaisePropertyChanged(() => EncoderParamatersViewVisible);
        }
        /// <summary>
        /// Raises notices for the enabled state of the four 3G time slots and their modes. Each
        /// later slot has a separate mode flag and time flag.
        /// </summary>
        private void Update3GTimesEnabled()
        {
            RaisePropertyChanged(() => A3GFirstTimeEnabled);
            RaisePropertyChanged(() => A3GSecondTimeModeEnabled);
            RaisePropertyChanged(() => A3GSecondTimeEnabled);
            RaisePropertyChanged(() => A3GThirdTimeModeEnabled);
            RaisePropertyChanged(() => A3GThirdTimeEnabled);
            RaisePropertyChanged(() => A3GFourthTimeModeEnabled);
            RaisePropertyChanged(() => A3GFourthTimeEnabled);
        }
        /// <summary>
        /// Raises the beacon-type and log enable notices, then refreshes all the time-slot enabled
        /// states.
        /// </summary>
        private void Update3GDsParameters()
        {
            RaisePropertyChanged(() => A3GBeaconTypeEnable);
            RaisePropertyChanged(() => A3GLogTBREnable);
            Update3GTimesEnabled();
        }

        /// <summary>
        /// Runs SonataOutputSettingsViewModelValidator on this instance through ValidationHelper
        /// and returns its FluentValidation result as is.
        /// </summary>
        public override ValidationResult SelfValidate()
        {
            return ValidationHelper.Validate<SonataOutputSettingsViewModelValidator, SonataOutputSettingsViewModel>(this);
        }

        #endregion
    }
}

/*
 * Builds the option lists that the output-settings screen binds to, then narrows them by device
 * firmware version, supported meter fields and the user's security level. InitializeViewModel
 * fills each collection from its enum and removes entries the connected meter cannot use. For
 * Distributor users it swaps the full pulse-resolution lists for ones computed from the meter's
 * display units, high flow limit and the pulse unit currently stored on the meter. The Init
 * helpers each fetch the current meter from the IOC container and rebuild one list or limit from
 * its present state. The visibility methods compute nothing; they only raise property-changed
 * notifications so bound views re-read the visibility getters.
 */
namespace Octave.UI.ViewModel.ContentViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    using Octave.UI.Enums;
    using Octave.UI.IOC;
    using global::WaterMeter.Validation.Limits;
    using Octave.UI.OctaveService;
    using Octave.UI.OctaveService.MeterDataFields;
    using Octave.UI.Properties;
    using Octave.WaterMeter.MeterLogic;
    using Octave.WaterMeter.MeterLogic.DataObjects;
    using Octave.WaterMeter.MeterLogic.Pulses;

    using MessageBoxResult = System.Windows.MessageBoxResult;

    public sealed partial class OutputSettingsViewModel : ContentViewModelBase
    {
        /// <summary>
        /// Assigns every option collection that the settings view binds to. The current meter is
        /// read once at the top and reused for the firmware comparison, the user-level branch and
        /// the pulse units passed to the resolution helpers.
        /// </summary>
        private void InitializeViewModel()
        {
            IWaterMeter waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();

            // The list comes ordered from EnumHelper. Allegro is always removed, while
            // PulseAndMA420 and ExtendedEncoder are removed only when the meter reports that the
            // matching field is unsupported.
            this.OutputTypes = EnumHelper.ToOrderedEnumObservableCollection<OutputType>();
            this.OutputTypes.Remove(OutputType.Allegro);
            if (!MeterFieldSupportManager.IsFieldSupport(MeterFieldType.PulseAndQ420Type))
            {
                this.OutputTypes.Remove(OutputType.PulseAndMA420);
            }

            if (!MeterFieldSupportManager.IsFieldSupport(MeterFieldType.ExtEncManufacturer))
            {
                this.OutputTypes.Remove(OutputType.ExtendedEncoder);
            }

            this.EncoderModeTypes =
                new ObservableCollection<EncoderModeType>(Enum.GetValues(typeof(EncoderModeType)).Cast<EncoderModeType>());

            // This fills ResolutionValues with the unfiltered GetResolutions result; for
            // Distributors, InitResolution below rebuilds it and then narrows it.
            this.InitResolutionValues();
            this.ModulPulseUnits =
                new ObservableCollection<ModulVolumeUnit>(
                    Enum.GetValues(typeof(ModulVolumeUnit)).Cast<ModulVolumeUnit>());
            // Ft3 is never offered as a module pulse unit.
            this.ModulPulseUnits.Remove(ModulVolumeUnit.Ft3);
            this.ModulePulseModes =
                new ObservableCollection<ModulePulseMode>(Enum.GetValues(typeof(ModulePulseMode)).Cast<ModulePulseMode>());
            this.ExternalPowerValues =
                new ObservableCollection<ExternalPower>(Enum.GetValues(typeof(ExternalPower)).Cast<ExternalPower>());
            this.FormatValues = new ObservableCollection<Format>(Enum.GetValues(typeof(Format)).Cast<Format>());
            this.ManufacturerValues =
                new ObservableCollection<Manufacturer>(Enum.GetValues(typeof(Manufacturer)).Cast<Manufacturer>());
            this.FlowTypeValues =
                new ObservableCollection<FlowType>(Enum.GetValues(typeof(FlowType)).Cast<FlowType>());
            this.CounterTypeValues =
                new ObservableCollection<CounterType>(Enum.GetValues(typeof(CounterType)).Cast<CounterType>());
            this.UpdateModeValues =
                new ObservableCollection<UpdateMode>(Enum.GetValues(typeof(UpdateMode)).Cast<UpdateMode>());

            this.PulseUnitValues = new ObservableCollection<PulseUnit>(Enum.GetValues(typeof(PulseUnit)).Cast<PulseUnit>());
            this.PulseOneModeValues =
                new ObservableCollection<PulseOneMode>(Enum.GetValues(typeof(PulseOneMode)).Cast<PulseOneMode>());
            // A negative CompareVersion result means the firmware is older than 4.2.12, so
            // ScalingDelivery is hidden. For example, firmware 4.2.11 compares below and the mode
            // is removed, while 4.2.12 compares equal (0) and the mode stays.
            if (waterMeter.FWSoftwareVersion.Device.CompareVersion(new DeviceVersion() { Major = 4, Minor = 2, Build = 12 }) < 0)
            {
                this.PulseOneModeValues.Remove(PulseOneMode.ScalingDelivery);
            }

            this.PulseTwoModeValues =
                new ObservableCollection<PulseTwoMode>(Enum.GetValues(typeof(PulseTwoMode)).Cast<PulseTwoMode>());
            // A separate collection instance from PulseTwoModeValues, built from the same enum.
            // Removing the two scaling modes here leaves the full list above unchanged.
            this.Pulse4Two0ModeValues =
                new ObservableCollection<PulseTwoMode>(Enum.GetValues(typeof(PulseTwoMode)).Cast<PulseTwoMode>());
            this.Pulse4Two0ModeValues.Remove(PulseTwoMode.ScalingFlow);
            this.Pulse4Two0ModeValues.Remove(PulseTwoMode.ScalingDelivery);
            this.ModbusProtocolValues =
                new ObservableCollection<ModbusProtocol>(Enum.GetValues(typeof(ModbusProtocol)).Cast<ModbusProtocol>());
            this.ModbusParityValues = new ObservableCollection<ModbusParity>(Enum.GetValues(typeof(ModbusParity)).Cast<ModbusParity>());
            this.ModuleUnitsValues = new ObservableCollection<DisplayUnit>(Enum.GetValues(typeof(DisplayUnit)).Cast<DisplayUnit>());
            // The three BTU-based display units are left out of the module units list.
            this.ModuleUnitsValues.Remove(DisplayUnit.MBTU);
            this.ModuleUnitsValues.Remove(DisplayUnit.KBTU);
            this.ModuleUnitsValues.Remove(DisplayUnit.MkBTU_J);
            this.ModbusBaudRateValues =
                new ObservableCollection<ModbusBaudRate>(Enum.GetValues(typeof(ModbusBaudRate)).Cast<ModbusBaudRate>());
            this.ModbusModeValues = new ObservableCollection<ModbusModeType>(Enum.GetValues(typeof(ModbusModeType)).Cast<ModbusModeType>());
            this.ModbusStopBitValues =
                new ObservableCollection<ModbusStopBit>(Enum.GetValues(typeof(ModbusStopBit)).Cast<ModbusStopBit>());

            this.AlarmPulseModeValues =
                new ObservableCollection<AlarmOverPulseMode>(Enum.GetValues(typeof(AlarmOverPulseMode)).Cast<AlarmOverPulseMode>());
            this.CZUnitsValues = new ObservableCollection<CzUnits>(Enum.GetValues(typeof(CzUnits)).Cast<CzUnits>());
            this.CzSavePeriodValues = new ObservableCollection<CzSavePeriod>(Enum.GetValues(typeof(CzSavePeriod)).Cast<CzSavePeriod>());
            this.CzDayLightModeValues = new ObservableCollection<DayLightMode>(Enum.GetValues(typeof(DayLightMode)).Cast<DayLightMode>());
            this.CzAlarmPeriodValues = new ObservableCollection<CzAlarmPeriod>(Enum.GetValues(typeof(CzAlarmPeriod)).Cast<CzAlarmPeriod>());
            this.CzAlarmTypeValues = new ObservableCollection<CzAlarmType>(Enum.GetValues(typeof(CzAlarmType)).Cast<CzAlarmType>());

            // The CZ unit selector starts disabled whatever the meter holds.
            this.CZSelectedUnitsEnabled = false;

            this.MbusDisplayUnitsValues = new ObservableCollection<MbusDisplayUnit>(Enum.GetValues(typeof(MbusDisplayUnit)).Cast<MbusDisplayUnit>());

            this.ModbusFlowResolutionValues = new ObservableCollection<Resolution>(Enum.GetValues(typeof(Resolution)).Cast<Resolution>());
            // Point3Zero1 is removed only from the Modbus flow list; the pulse resolution lists
            // built later for non-Distributors still contain it.
            this.ModbusFlowResolutionValues.Remove(Resolution.Point3Zero1);
            this.MbusBaudRateValues = new ObservableCollection<MbusBaudRate>(Enum.GetValues(typeof(MbusBaudRate)).Cast<MbusBaudRate>());
            this.MbusModeValues = new ObservableCollection<MbusModeType>(Enum.GetValues(typeof(MbusModeType)).Cast<MbusModeType>());
            this.MbusFlowResolutionValues = new ObservableCollection<MbusFlowResolution>(Enum.GetValues(typeof(MbusFlowResolution)).Cast<MbusFlowResolution>());
            // Modbus and M-Bus each get their own collection of the same work-mode enum, so a
            // change to one list does not affect the other.
            this.MbusWorkingModeValues = new ObservableCollection<ModbusMbusWorkMode>(Enum.GetValues(typeof(ModbusMbusWorkMode)).Cast<ModbusMbusWorkMode>());
            this.ModbusWorkingModeValues = new ObservableCollection<ModbusMbusWorkMode>(Enum.GetValues(typeof(ModbusMbusWorkMode)).Cast<ModbusMbusWorkMode>());

            this.PulseAndQ420TypeValues = new ObservableCollection<PulseAndQ420Type>(Enum.GetValues(typeof(PulseAndQ420Type)).Cast<PulseAndQ420Type>());
            // NotConfigured is not offered as a choice, so users can only pick an actual
            // pulse/4-20 combination.
            this.PulseAndQ420TypeValues.Remove(PulseAndQ420Type.NotConfigured);

            this.ExtEncPressureUnitsValues = new ObservableCollection<PressureValueType>(
                Enum.GetValues(typeof(PressureValueType)).Cast<PressureValueType>());
            this.ExtEncTemperatureUnitsValues =
                new ObservableCollection<TemperatureMode>(Enum.GetValues(typeof(TemperatureMode)).Cast<TemperatureMode>());
            this.ExtEncMessageTypeValues = new ObservableCollection<EncoderExtMessageType>(
                Enum.GetValues(typeof(EncoderExtMessageType)).Cast<EncoderExtMessageType>());

            // Remove this extended message type for 4.2.21 and lower and 4.02.95 and newer
            if (this.DeviceVersion <= DeviceVersion.OctaveVersion_4_2_21 || this.DeviceVersion >= DeviceVersion.OctaveVersion_4_02_95)
            {
                this.ExtEncMessageTypeValues.Remove(EncoderExtMessageType.Extended);
            }

            // Users who are not Distributors get every Resolution value in all four pulse lists,
            // with no filtering. Distributors get lists computed from the meter's own settings in
            // the else branch.
            if (waterMeter.SecurityManager.UserLevel != Octave.WaterMeter.Security.UserLevel.Distributor)
            {
                this.PulsesResolutionValues =
                    new ObservableCollection<Resolution>(Enum.GetValues(typeof(Resolution)).Cast<Resolution>());
                this.EncoderPulsesResolutionValues =
                    new ObservableCollection<Resolution>(Enum.GetValues(typeof(Resolution)).Cast<Resolution>());
                this.ModbusPulsesResolutionValues =
                    new ObservableCollection<Resolution>(Enum.GetValues(typeof(Resolution)).Cast<Resolution>());
                this.MbusPulsesResolutionValues =
                    new ObservableCollection<Resolution>(Enum.GetValues(typeof(Resolution)).Cast<Resolution>());
            }
            else
            {
                // Each helper receives the unit currently stored on the meter for its interface,
                // so the offered resolutions match the saved configuration. InitPulsesResolution
                // also reads PulseMaxFlow, SelectedOutputType and SelectedPulseAndQ420Type, so its
                // result depends on whatever those properties hold at this point.
                this.InitResolution();
                this.InitEncoderPulsesResolution(waterMeter.EncoderInterface.EncoderPulses.UchUnit);
                this.InitModbusPulsesResolution(waterMeter.ModbusInterface.ModbusPulses.UchUnit);
                this.InitMbusPulsesResolution(waterMeter.MbusInterface.MbusPulses.UchUnit);
                this.InitPulsesResolution(waterMeter.PulseParameters.Units);
            }

            // From firmware 4.2.17 on, the display text for both extended message types is taken
            // from resources. Each translation is removed before it is added, so the new text
            // replaces whatever was registered earlier.
            if (DeviceVersion >= DeviceVersion.OctaveVersion_4_2_17)
            {
                EnumTranslator.RemoveTranslation(EncoderExtMessageType.Extended);
                EnumTranslator.AddTranslation(EncoderExtMessageType.Extended, Resources.ExtendedEncoder);

                EnumTranslator.RemoveTranslation(EncoderExtMessageType.ExtendedMM);
                EnumTranslator.AddTranslation(EncoderExtMessageType.ExtendedMM, Resources.ExtendedEncoderXTR);
            }
        }

        /// <summary>
        /// Only Distributor users are affected; for any other level the list is left as it is. When
        /// the meter's communication mode is ExtendedEncoder, the extended-encoder variant of the
        /// helper is used. Both variants take the display units, the high flow limit and the given
        /// module unit.
        /// </summary>
        private void InitEncoderPulsesResolution(ModulVolumeUnit modulUnit)
        {
            var meterSerwiceManager = IOCContainer.Get<MeterServiceManager>();
            var meter = meterSerwiceManager.GetCurrentWaterMeter();

            if (meter.SecurityManager.UserLevel == Octave.WaterMeter.Security.UserLevel.Distributor)
            {
                if (meter.CommunicationMode.Mode != OutputType.ExtendedEncoder)
                {
                    this.EncoderPulsesResolutionValues =
                        new ObservableCollection<Resolution>(PulsesHelper.GetValidPulseResolution(meter.DisplayProperties.Units, meter.FlowLimit.High, modulUnit));
                }
                else
                {
                    this.EncoderPulsesResolutionValues =
                        new ObservableCollection<Resolution>(PulsesHelper.GetValidEncoderExtPulseResolution(meter.DisplayProperties.Units, meter.FlowLimit.High, modulUnit));
                }
            }
        }

        /// <summary>
        /// Only Distributors get a recomputed list; other levels keep the existing one. Modbus and
        /// M-Bus share the same PulsesHelper calculation.
        /// </summary>
        private void InitModbusPulsesResolution(ModulVolumeUnit modulUnit)
        {
            var meterSerwiceManager = IOCContainer.Get<MeterServiceManager>();
            var meter = meterSerwiceManager.GetCurrentWaterMeter();

            if (meter.SecurityManager.UserLevel == Octave.WaterMeter.Security.UserLevel.Distributor)
            {
                this.ModbusPulsesResolutionValues =
                    new ObservableCollection<Resolution>(PulsesHelper.GetValidModbusMbusPulseResolution(meter.DisplayProperties.Units, meter.FlowLimit.High, modulUnit));
            }
        }

        /// <summary>
        /// This is the M-Bus counterpart of InitModbusPulsesResolution and uses the same helper and
        /// inputs. It does nothing for users who are not Distributors.
        /// </summary>
        private void InitMbusPulsesResolution(ModulVolumeUnit modulUnit)
        {
            var meterSerwiceManager = IOCContainer.Get<MeterServiceManager>();
            var meter = meterSerwiceManager.GetCurrentWaterMeter();

            if (meter.SecurityManager.UserLevel == Octave.WaterMeter.Security.UserLevel.Distributor)
            {
                this.MbusPulsesResolutionValues =
                    new ObservableCollection<Resolution>(PulsesHelper.GetValidModbusMbusPulseResolution(meter.DisplayProperties.Units, meter.FlowLimit.High, modulUnit));
            }
        }

        /// <summary>
        /// For Distributors the list is built in two stages. First the max flow is chosen: the
        /// PulseMaxFlow property when the meter supports that field, otherwise the meter's high
        /// flow limit. The 4-20 helper is used when the meter is in PulseAndMA420 mode, and the
        /// plain pulse helper otherwise.
        /// </summary>
        private void InitPulsesResolution(PulseUnit pulseUnit)
        {
            var meterSerwiceManager = IOCContainer.Get<MeterServiceManager>();
            var meter = meterSerwiceManager.GetCurrentWaterMeter();
            if (meter.SecurityManager.UserLevel == Octave.WaterMeter.Security.UserLevel.Distributor)
            {
                if (meter.CommunicationMode.Mode != OutputType.PulseAndMA420)
                {
                    var pulseMaxFlow = MeterFieldSupportManager.IsFieldSupport(MeterFieldType.PulseMaxFlow)
                        ? PulseMaxFlow
                        : meter.FlowLimit.High;

                    this.PulsesResolutionValues =
                    new ObservableCollection<Resolution>(PulsesHelper.GetValidPulseResolution(meter.DisplayProperties.Units, pulseMaxFlow, pulseUnit));
                }
                else
                {
                    var pulseMaxFlow = MeterFieldSupportManager.IsFieldSupport(MeterFieldType.PulseMaxFlow)
                        ? PulseMaxFlow
                        : meter.FlowLimit.High;

                    this.PulsesResolutionValues =
                    new ObservableCollection<Resolution>(PulsesHelper.GetValid4_20PulseResolution(meter.DisplayProperties.Units, pulseMaxFlow, pulseUnit));
                }

                // This second narrowing applies to both branches above. FlowService can cut the
                // list further based on the selected output type and the selected pulse/4-20 type.
                this.PulsesResolutionValues = FlowService.LimitResolutionValues(
                    meter,
                    this.PulsesResolutionValues,
                    this.SelectedOutputType,
                    this.SelectedPulseAndQ420Type);
            }
        }

        /// <summary>
        /// ResolutionValues is reset to the full GetResolutions list before limiting, so repeated
        /// calls start from the complete set rather than narrowing an already limited list.
        /// </summary>
        private void InitResolution()
        {
            var meterSerwiceManager = IOCContainer.Get<MeterServiceManager>();
            var meter = meterSerwiceManager.GetCurrentWaterMeter();

            this.InitResolutionValues();

            if (meter.SecurityManager.UserLevel == Octave.WaterMeter.Security.UserLevel.Distributor)
            {
                this.ResolutionValues = FlowService.LimitResolutionValues(
                    meter,
                    this.ResolutionValues,
                    this.SelectedOutputType,
                    this.SelectedPulseAndQ420Type);
            }
        }

        private void InitResolutionValues()
        {
            this.ResolutionValues = this.GetResolutions();
        }

        /// <summary>
        /// The range starts from a default of 1 to 120 with an empty message. For Distributors it
        /// is then passed through FlowService together with the selected Modbus mode, which can
        /// return a different limit.
        /// </summary>
        private void InitModbusPollingPeriodLimit()
        {
            var meterSerwiceManager = IOCContainer.Get<MeterServiceManager>();
            var meter = meterSerwiceManager.GetCurrentWaterMeter();

            // The limit is reassigned on every call, so a previously narrowed range does not carry
            // over into the next calculation.
            this.ModbusPollingPeriodLimit = new Limit<byte>(1, 120, string.Empty);
            if (this.CurrentMeter.SecurityManager.UserLevel == Octave.WaterMeter.Security.UserLevel.Distributor)
            {
                this.ModbusPollingPeriodLimit = FlowService.LimitModbusPollingPeriod(
                    meter,
                    this.ModbusPollingPeriodLimit,
                    this.SelectedModbusMode);
            }
        }

        /// <summary>
        /// This is the M-Bus counterpart of InitModbusPollingPeriodLimit. It uses the same 1 to 120
        /// default and the selected M-Bus mode.
        /// </summary>
        private void InitMbusPollingPeriodLimit()
        {
            var meterSerwiceManager = IOCContainer.Get<MeterServiceManager>();
            var meter = meterSerwiceManager.GetCurrentWaterMeter();

            // The limit is reset on every call so that limiting always begins from the default
            // range.
            this.MbusPollingPeriodLimit = new Limit<byte>(1, 120, string.Empty);
            if (this.CurrentMeter.SecurityManager.UserLevel == Octave.WaterMeter.Security.UserLevel.Distributor)
            {
                this.MbusPollingPeriodLimit = FlowService.LimitMbusPollingPeriod(
                    meter,
                    this.MbusPollingPeriodLimit,
                    this.SelectedMbusMode);
            }
        }

        /// <summary>
        /// The pulse-related flags are raised first, then each output section's flag. The property
        /// getters decide the actual visibility; this method only tells bindings to re-read them.
        /// </summary>
        private void UpdateOutputViewsVisibility()
        {
            // Update all visibility
            this.UpdatePulsesViewsVisibility();
            this.RaisePropertyChanged(() => this.MA420ViewVisible);
            this.RaisePropertyChanged(() => this.EncoderOutputViewVisible);
            this.RaisePropertyChanged(() => this.ModbusOutputViewVisible);
            this.RaisePropertyChanged(() => this.ModulModeViewVisible);
            this.RaisePropertyChanged(() => this.ContazaraOutputViewVisible);
            this.RaisePropertyChanged(() => this.MbusOutputViewVisible);
        }

        /// <summary>
        /// Notifies only the pulse section's three visibility properties.
        /// UpdateOutputViewsVisibility calls it as part of a full refresh.
        /// </summary>
        private void UpdatePulsesViewsVisibility()
        {
            this.RaisePropertyChanged(() => this.PulsesViewVisible);
            this.RaisePropertyChanged(() => this.PulseAlarmViewVisible);
            this.RaisePropertyChanged(() => this.PulsesMaxFlowVisible);
        }
    }
}

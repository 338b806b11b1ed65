/*
 * Builds a FluentValidation rule set for the output settings screen, picked by the output type of
 * the meter currently held by MeterServiceManager. The meter's mode, user level and, for the
 * combined pulse and 4-20 mA output, its sub-type are read once in the constructor, so the
 * registered rules reflect the meter state at the moment the validator is created, not at
 * validation time. Two if/else chains run one after the other: the first covers the encoder, mA,
 * pulse and Modbus outputs, and the second adds pulse alarm rules and covers the remaining output
 * types. Rules flag range, allowed-list and character-set violations with resource messages.
 */
using Octave.UI.IOC;
using FluentValidation;
using System;
using Octave.WaterMeter.MeterLogic.DataObjects;
using Octave.WaterMeter.Security;
using Octave.UI.ViewModel.ContentViewModels;
using Octave.UI.OctaveService;
using System.Linq;
using Octave.UI.Properties;

namespace Octave.UI.Validation.ViewModelValidation
{
    /// <summary>
    /// Each rule registered here is evaluated by FluentValidation against the view model instance
    /// passed to Validate, so limits and allowed lists come from that instance, not from the meter.
    /// </summary>
    public class OutputSettingsViewModelValidator : AbstractValidator<OutputSettingsViewModel>
    {
        public OutputSettingsViewModelValidator()
        {
            // outputType selects which branch below registers rules; if it matches none of the
            // tested values, the validator has no rules and every instance passes.
            OutputType outputType=IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().CommunicationMode.Mode;
            // userLevel is only consulted to decide whether W2 pulse width range rules are
            // registered; Administrator users get no such rule.
            UserLevel userLevel = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().SecurityManager.UserLevel;
            EncoderExtMessageType encoderMessageType = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().EncoderExtInterface.EncoderExtConfig.MessageType;
            string swVersion = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().FWSoftwareVersion.Device.ToString();

            if (outputType == OutputType.Encoder)
            {
                RuleFor(p => p.AmrSerialNumber).NotNull().NotEmpty();
                // The null check lets this rule pass on null so a missing value is reported only
                // by the rule above; an empty string also passes here because All is true for no
                // characters, while "12A4" fails on the letter.
                RuleFor(p => p.AmrSerialNumber).Must(p => p == null || p.All(char.IsDigit)).WithMessage(Resources.ValueOnlyDigits);
                if (userLevel != UserLevel.Administrator) RuleFor(p => p.W2PulseWidth).Must((p, value) => p.W2PulseWidthLimit.CheckIn(value)).WithMessage(Resources.ValueOutRange);
                    // Despite its indentation this rule is not under the preceding if, so the
                    // digit count is range-checked for every user level.
                    RuleFor(p => p.NumberOfDigits).Must((p, value) => p.NumberOfDigitsLimit.CheckIn(value)).WithMessage(Resources.ValueOutRange);
                // Only hour and minute are compared, so 08:30:15 against 08:30:45 counts as the
                // same time and fails, while 08:30 against 08:31 passes; if the instance cannot be
                // read as the view model the check passes.
                RuleFor(p => p.FirstTime).SetValidator(new FluentValidation.Validators.PredicateValidator((pValidate, pValue, pContext) =>
                {
                    OutputSettingsViewModel settingViewModel = pValidate as OutputSettingsViewModel;
                    DateTime valueCurrent = (DateTime)pValue;
                    if (settingViewModel != null) return (settingViewModel.SecondTime.Hour != valueCurrent.Hour) || (settingViewModel.SecondTime.Minute != valueCurrent.Minute);
                    return true;
                })).WithMessage(Resources.FirstSecondUpdateTimeDifferent)
                .When(p => p.SelectedUpdateMode == UpdateMode.Twice);
                // Mirror of the FirstTime rule, so when both times match the error is attached to
                // both fields rather than just one.
                RuleFor(p => p.SecondTime).SetValidator(new FluentValidation.Validators.PredicateValidator((pValidate, pValue, pContext) =>
                {
                    OutputSettingsViewModel settingViewModel = pValidate as OutputSettingsViewModel;
                    DateTime valueCurrent = (DateTime)pValue;
                    if (settingViewModel != null) return (settingViewModel.FirstTime.Hour != valueCurrent.Hour) || (settingViewModel.FirstTime.Minute != valueCurrent.Minute);
                    return true;
                })).WithMessage(Resources.FirstSecondUpdateTimeDifferent)
                .When(p => p.SelectedUpdateMode == UpdateMode.Twice);

                // Width and resolution are only checked when the encoder mode is anything other
                // than EncoderOnly, so their values are ignored in that mode.
                RuleFor(p => p.HighWidth).Must((p, value) => p.HighWidthLimit.CheckIn(value)).WithMessage(Resources.ValueOutRange)
                    .When(p => p.SelectedEncoderModeType != EncoderModeType.EncoderOnly);

                    // The resolution must be one of the values in the view model's own list; a
                    // number outside that list fails even if it looks reasonable.
                    RuleFor(p => p.SelectedResolution).Must((p, value) => p.EncoderPulsesResolutionValues.Contains(value)).WithMessage(Resources.ValueOutRange)
                .When(p => p.SelectedEncoderModeType != EncoderModeType.EncoderOnly);
            }
            else if (outputType == OutputType.MA420)
            {
                // Minimum and Maximum are each tested against their own limit object; no rule here
                // compares the two with each other.
                RuleFor(p => p.Minimum).Must((p, value) => p.MinimumLimit.CheckIn(value)).WithMessage(Resources.ValueOutRange);
                RuleFor(p => p.Maximum).Must((p, value) => p.MaximumLimit.CheckIn(value)).WithMessage(Resources.ValueOutRange);
            }
            else if (outputType == OutputType.Pulse)
            {
                RuleFor(p => p.PulseOneWidth).Must((p, value) => p.PulseOneWidthLimit.CheckIn(value)).WithMessage(Resources.ValueOutRange);
                // Both pulse channels draw their resolution from the same PulsesResolutionValues
                // list, while widths use separate limits per channel.
                RuleFor(p => p.SelectedPulseOneResolution).Must((p, value) => p.PulsesResolutionValues.Contains(value)).WithMessage(Resources.ValueOutRange);
                RuleFor(p => p.PulseTwoWidth).Must((p, value) => p.PulseTwoWidthLimit.CheckIn(value)).WithMessage(Resources.ValueOutRange);
                RuleFor(p => p.SelectedPulseTwoResolution).Must((p, value) => p.PulsesResolutionValues.Contains(value)).WithMessage(Resources.ValueOutRange);
            }
            else if (outputType == OutputType.Modbus)
            {
                RuleFor(p => p.ModbusAmrSerialNumber).NotNull().NotEmpty();
                // char.IsLetterOrDigit accepts any Unicode letter or digit, not just ASCII; null
                // passes here so the NotNull rule above is the one that reports it.
                RuleFor(p => p.ModbusAmrSerialNumber).SetValidator(new FluentValidation.Validators.PredicateValidator((pValidate, pValue, pContext) =>
                {
                    String value = (String)pValue;
                    return value == null || value.All(char.IsLetterOrDigit);
                })).WithMessage(Resources.ValueOnlyDigitsLetters);
                RuleFor(p => p.ModbusSlaveAddress).Must((p, value) => p.ModbusSlaveAddressLimit.CheckIn(value)).WithMessage(Resources.ValueOutRange);
                // As with the encoder, width and pulse resolution only matter when the Modbus mode
                // is not ModbusOnly.
                RuleFor(p => p.ModbusHighWidth).Must((p, value) => p.ModbusHighWidthLimit.CheckIn(value)).WithMessage(Resources.ValueOutRange)
                    .When(p => p.SelectedModbusMode != ModbusModeType.ModbusOnly);
                RuleFor(p => p.SelectedModbusPulseResolution).Must((p, value) => p.ModbusPulsesResolutionValues.Contains(value)).WithMessage(Resources.ValueOutRange)
                .When(p => p.SelectedModbusMode != ModbusModeType.ModbusOnly);
            }
            // This is a second, separate chain: a Pulse meter gets the alarm rules below in
            // addition to the pulse rules above, while Encoder, MA420 and Modbus meters match
            // nothing here.
            if (outputType == OutputType.Pulse)
            {
                // Period and repeat time are range-checked only while the pulse alarm mode is On;
                // with any other mode they pass whatever their value.
                RuleFor(p => p.PulseAlarmPeriod).Must((p, value) => p.PulseAlarmPeriodLimit.CheckIn(value)).WithMessage(Resources.ValueOutRange)
                    .When(p => p.SelectedPulseAlarmMode == AlarmOverPulseMode.On);
                RuleFor(p => p.PulseAlarmRepeatTime).Must((p, value) => p.PulseAlarmRepeatTimeLimit.CheckIn(value)).WithMessage(Resources.ValueOutRange)
                    .When(p => p.SelectedPulseAlarmMode == AlarmOverPulseMode.On);
            }
            else if (outputType == OutputType.Mbus)
            {
                // The M-Bus serial number allows letters and digits, while the device id below
                // allows digits only; both must be present and non-empty.
                RuleFor(p => p.MbusAmrSerialNumber).NotNull().NotEmpty();
                RuleFor(p => p.MbusAmrSerialNumber).SetValidator(new FluentValidation.Validators.PredicateValidator((pValidate, pValue, pContext) =>
                {
                    String value = (String)pValue;
                    return value == null || value.All(char.IsLetterOrDigit);
                })).WithMessage(Resources.ValueOnlyDigitsLetters);
                RuleFor(p => p.MbusSlaveAddress).Must((p, value) => p.MbusSlaveAddressLimit.CheckIn(value)).WithMessage(Resources.ValueOutRange);
                // Width and resolution checks are skipped when the M-Bus mode is MbusOnly.
                RuleFor(p => p.MbusHighWidth).Must((p, value) => p.MbusHighWidthLimit.CheckIn(value)).WithMessage(Resources.ValueOutRange)
                    .When(p => p.SelectedMbusMode != MbusModeType.MbusOnly);
                RuleFor(p => p.SelectedMbusPulseResolution).Must((p, value) => p.MbusPulsesResolutionValues.Contains(value)).WithMessage(Resources.ValueOutRange)
                .When(p => p.SelectedMbusMode != MbusModeType.MbusOnly);
                RuleFor(p => p.MbusDeviceId).NotNull().NotEmpty();
                RuleFor(p => p.MbusDeviceId).SetValidator(new FluentValidation.Validators.PredicateValidator((pValidate, pValue, pContext) =>
                {
                    String value = (String)pValue;
                    return value == null || value.All(char.IsDigit);
                })).WithMessage(Resources.ValueOnlyDigits);
            }
            else if (outputType == OutputType.Contazara)
            {
                // Both identifiers must be non-empty and letters or digits only; a value such as
                // "AB-12" fails on the hyphen.
                RuleFor(p => p.CZManufactorSN).NotNull().NotEmpty();
                RuleFor(p => p.CZManufactorSN).SetValidator(new FluentValidation.Validators.PredicateValidator((pValidate, pValue, pContext) =>
                {
                    String value = (String)pValue;
                    return value == null || value.All(char.IsLetterOrDigit);
                })).WithMessage(Resources.ValueOnlyDigitsLetters);
                RuleFor(p => p.CZSerialNumber).NotNull().NotEmpty();
                RuleFor(p => p.CZSerialNumber).SetValidator(new FluentValidation.Validators.PredicateValidator((pValidate, pValue, pContext) =>
                {
                    String value = (String)pValue;
                    return value == null || value.All(char.IsLetterOrDigit);
                })).WithMessage(Resources.ValueOnlyDigitsLetters);
                // The five numeric fields are each checked against their own limit object, with no
                // rule relating the maximum and minimum alarm thresholds.
                RuleFor(p => p.CZLeakTime).Must((p, value) => p.CZLeakTimeLimit.CheckIn(value)).WithMessage(Resources.ValueOutRange);
                RuleFor(p => p.CZLeakThreshold).Must((p, value) => p.CZLeakThresholdLimit.CheckIn(value)).WithMessage(Resources.ValueOutRange);
                RuleFor(p => p.CzMaxAlarmThreshold).Must((p, value) => p.CzMaxAlarmThresholdLimit.CheckIn(value)).WithMessage(Resources.ValueOutRange);
                RuleFor(p => p.CzMaxAlarmScale).Must((p, value) => p.CzMaxAlarmScaleLimit.CheckIn(value)).WithMessage(Resources.ValueOutRange);
                RuleFor(p => p.CzMinAlarmThreshold).Must((p, value) => p.CzMinAlarmThresholdLimit.CheckIn(value)).WithMessage(Resources.ValueOutRange);

            }
            else if (outputType == OutputType.PulseAndMA420)
            {
                // The sub-type is read from the meter, not the view model, so changing it on
                // screen does not change which rules were registered.
                PulseAndQ420Type currentMode = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().PulseAndQ420.Type;
                // Any sub-type other than PulseOnly gets the mA range rules, and any other than
                // Q420mAOnly gets the pulse rules, so a sub-type that is neither gets both sets.
                if (currentMode != PulseAndQ420Type.PulseOnly)
                {
                    RuleFor(p => p.Minimum).Must((p, value) => p.MinimumLimit.CheckIn(value)).WithMessage(Resources.ValueOutRange);
                    RuleFor(p => p.Maximum).Must((p, value) => p.MaximumLimit.CheckIn(value)).WithMessage(Resources.ValueOutRange);
                }

                if (currentMode != PulseAndQ420Type.Q420mAOnly)
                {
                    // Only pulse channel two is validated in this combined mode; PulseOneWidth and
                    // its resolution have no rule here.
                    RuleFor(p => p.PulseTwoWidth).Must((p, value) => p.PulseTwoWidthLimit.CheckIn(value)).WithMessage(Resources.ValueOutRange);
                    RuleFor(p => p.SelectedPulseTwoResolution).Must((p, value) => p.PulsesResolutionValues.Contains(value)).WithMessage(Resources.ValueOutRange);
                }
            }
            else  if (outputType == OutputType.ExtendedEncoder)
            {
                // Unlike the standard encoder, this serial number has no NotNull or NotEmpty rule,
                // so null and empty values pass and only non-digit characters fail.
                RuleFor(p => p.ExtEncAmrSerialNumber).SetValidator(new FluentValidation.Validators.PredicateValidator((pValidate, pValue, pContext) =>
                {
                    String value = (String)pValue;
                    return value == null || value.All(char.IsDigit);
                })).WithMessage(Resources.ValueOnlyDigits);
                // The extended encoder width is checked against the same W2PulseWidthLimit as the
                // standard encoder, and again only for non-Administrator users.
                if (userLevel != UserLevel.Administrator) RuleFor(p => p.ExtEncW2PulseWidth).Must((p, value) => p.W2PulseWidthLimit.CheckIn(value)).WithMessage(Resources.ValueOutRange);
                RuleFor(p => p.ExtEncNumberOfDigits).Must((p, value) => p.ExtEncNumberOfDigitsLimit.CheckIn(value)).WithMessage(Resources.ValueOutRange);
                // The update time, high width and resolution rules below repeat the standard
                // encoder ones on the same properties, so both output types share those fields.
                RuleFor(p => p.FirstTime).SetValidator(new FluentValidation.Validators.PredicateValidator((pValidate, pValue, pContext) =>
                {
                    OutputSettingsViewModel settingViewModel = pValidate as OutputSettingsViewModel;
                    DateTime valueCurrent = (DateTime)pValue;
                    if (settingViewModel != null) return (settingViewModel.SecondTime.Hour != valueCurrent.Hour) || (settingViewModel.SecondTime.Minute != valueCurrent.Minute);
                    return true;
                })).WithMessage(Resources.FirstSecondUpdateTimeDifferent)
                .When(p => p.SelectedUpdateMode == UpdateMode.Twice);
                RuleFor(p => p.SecondTime).SetValidator(new FluentValidation.Validators.PredicateValidator((pValidate, pValue, pContext) =>
                {
                    OutputSettingsViewModel settingViewModel = pValidate as OutputSettingsViewModel;
                    DateTime valueCurrent = (DateTime)pValue;
                    if (settingViewModel != null) return (settingViewModel.FirstTime.Hour != valueCurrent.Hour) || (settingViewModel.FirstTime.Minute != valueCurrent.Minute);
                    return true;
                })).WithMessage(Resources.FirstSecondUpdateTimeDifferent)
                .When(p => p.SelectedUpdateMode == UpdateMode.Twice);

                RuleFor(p => p.HighWidth).Must((p, value) => p.HighWidthLimit.CheckIn(value)).WithMessage(Resources.ValueOutRange)
                    .When(p => p.SelectedEncoderModeType != EncoderModeType.EncoderOnly);

                RuleFor(p => p.SelectedResolution).Must((p, value) => p.EncoderPulsesResolutionValues.Contains(value)).WithMessage(Resources.ValueOutRange)
                .When(p => p.SelectedEncoderModeType != EncoderModeType.EncoderOnly);
            }
        }
    }
}

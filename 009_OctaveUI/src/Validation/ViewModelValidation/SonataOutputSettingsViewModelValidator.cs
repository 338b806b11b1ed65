/*
 * Builds FluentValidation rules for the Sonata output settings view model, choosing which rules to
 * register from the current water meter fetched through the IOC container. The meter's
 * communication mode, cast to SonataOutputType, picks one group of rules. The login level and, for
 * the extended encoder, the configured message type refine that group. All of this is read once,
 * in the constructor, so a validator instance keeps the rules for the meter state it saw then and
 * does not follow later changes. Most range rules defer to limit objects carried on the view model
 * itself.
 */
using FluentValidation;
using Octave.UI.IOC;
using Octave.UI.OctaveService;
using Octave.UI.Properties;
using Octave.UI.ViewModel.ContentViewModels;
using Octave.WaterMeter.MeterLogic.DataObjects;
using Octave.WaterMeter.Security;
using System;
using System.Linq;

namespace Octave.UI.Validation.ViewModelValidation
{
    public class SonataOutputSettingsViewModelValidator : AbstractValidator<SonataOutputSettingsViewModel>
    {
        public SonataOutputSettingsViewModelValidator()
        {
            ValidateParameters();
        }

        private void ValidateParameters()
        {
            // The mode is cast straight to SonataOutputType; a value matching none of the branches
            // below leaves the validator with no rules at all.
            SonataOutputType selectedOutputType = (SonataOutputType)IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().CommunicationMode.Mode;
            UserLevel CurrentLogin = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().SecurityManager.UserLevel;

            // Standard is the default, so the pressure rule stays off unless the extended encoder
            // branch reads an Extended message type from the meter.
            EncoderExtMessageType extEndMsgType = EncoderExtMessageType.Standard;

            if(selectedOutputType == SonataOutputType.ExtendedEncoder)
            {
                extEndMsgType = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().EncoderExtInterface.EncoderExtConfig.MessageType;
            }

            if (selectedOutputType == SonataOutputType.Encoder)
            {
                // Allowed characters depend on the format: with Format.Back only digits pass
                // ("00123" passes, "A0123" fails), otherwise letters and digits both pass; exactly
                // one of the two When conditions holds, so at most one of these messages appears.
                RuleFor(p => p.AmrSerialNumber).SetValidator(new FluentValidation.Validators.PredicateValidator(
                 (pValidate, pValue, pContext) => ((string)pValue).All(char.IsDigit)))
                 .WithMessage(Resources.ValueOnlyDigits).When(p => (p.SelectedFormat == Format.Back));
                RuleFor(p => p.AmrSerialNumber).SetValidator(new FluentValidation.Validators.PredicateValidator(
                    (pValidate, pValue, pContext) => ((string)pValue).All(char.IsLetterOrDigit)))
                    .WithMessage(Resources.ValueOnlyDigitsLetters).When(p => (p.SelectedFormat != Format.Back));
                // Administrators skip the W2 pulse width range check; every other user level is
                // held to W2PulseWidthLimit.
                if (CurrentLogin != UserLevel.Administrator)
                {
                    RuleFor(p => p.W2PulseWidth).Must((p, value) => p.W2PulseWidthLimit.CheckIn(value)).WithMessage(Resources.ValueOutRange);
                }
                RuleFor(p => p.NumberOfDigits).Must((p, value) => p.NumberOfDigitsLimit.CheckIn(value)).WithMessage(Resources.ValueOutRange);
                // This rule and the next mirror each other so the error shows on both fields. Only
                // hour and minute are compared, so 06:30:10 and 06:30:45 count as equal and fail,
                // while 06:30 and 06:31 pass. They apply only in UpdateMode.Twice, and an instance
                // that is not this view model passes.
                RuleFor(p => p.FirstTime).SetValidator(new FluentValidation.Validators.PredicateValidator(
                    (pValidate, pValue, pContext) =>
                    {
                        SonataOutputSettingsViewModel ViewModel = pValidate as SonataOutputSettingsViewModel;
                        DateTime FirstTime = (DateTime)pValue;
                        if (ViewModel != null)
                        {
                            return (ViewModel.SecondTime.Hour != FirstTime.Hour || ViewModel.SecondTime.Minute != FirstTime.Minute);
                        }
                        else
                        {
                            return true;
                        }
                    })).WithMessage(Resources.FirstSecondUpdateTimeDifferent).When(p => p.SelectedUpdateMode == UpdateMode.Twice);
                RuleFor(p => p.SecondTime).SetValidator(new FluentValidation.Validators.PredicateValidator(
                    (pValidate, pValue, pContext) =>
                    {
                        SonataOutputSettingsViewModel ViewModel = pValidate as SonataOutputSettingsViewModel;
                        DateTime SecondTime = (DateTime)pValue;
                        if (ViewModel != null)
                        {
                            return (ViewModel.FirstTime.Hour != SecondTime.Hour || ViewModel.FirstTime.Minute != SecondTime.Minute);
                        }
                        else
                        {
                            return true;
                        }
                    })).WithMessage(Resources.FirstSecondUpdateTimeDifferent).When(p => p.SelectedUpdateMode == UpdateMode.Twice);
            }

            // Both A3G variants share the same three range checks.
            if (selectedOutputType == SonataOutputType.A3gDS || selectedOutputType == SonataOutputType.A3gNB)
            {
                RuleFor(p => p.A3GUserId).Must((p, value) => p.A3GUserIdLimit.CheckIn(value)).WithMessage(Resources.ValueOutRange);
                RuleFor(p => p.A3GTxCounter).Must((p, value) => p.A3GTxCounterLimit.CheckIn(value)).WithMessage(Resources.ValueOutRange);
                RuleFor(p => p.A3GSelfActiveVolume).Must((p, value) => p.A3GSelfActiveVolumeLimit.CheckIn(value)).WithMessage(Resources.ValueOutRange);
            }

            if (selectedOutputType == SonataOutputType.Pulse)
            {
                RuleFor(p => p.PulseOneWidth).Must((p, value) => p.PulseOneWidthLimit.CheckIn(value)).WithMessage(Resources.ValueOutRange);
                RuleFor(p => p.PulseTwoWidth).Must((p, value) => p.PulseTwoWidthLimit.CheckIn(value)).WithMessage(Resources.ValueOutRange);
                // Resolutions are checked by membership in the offered list rather than by a
                // range.
                RuleFor(p => p.SelectedPulseOneResolution).Must((p, value) => p.PulsesResolutionValues.Contains(value)).WithMessage(Resources.ValueOutRange);
                RuleFor(p => p.SelectedPulseTwoResolution).Must((p, value) => p.PulsesResolutionValues.Contains(value)).WithMessage(Resources.ValueOutRange);
                RuleFor(p => p.PulseMaxFlow).Must((p, value) => p.PulseMaxFlowLimit.CheckIn(value)).WithMessage(Resources.ValueOutRange);
            }

            if (selectedOutputType == SonataOutputType.ExtendedEncoder)
            {
                RuleFor(p => p.ExtEncNumberOfDigits).Must((p, value) => p.ExtEncNumberOfDigitsLimit.CheckIn(value)).WithMessage(Resources.ValueOutRange);
                if (extEndMsgType == EncoderExtMessageType.Extended)
                {
                    // Under the Extended message type the pressure option must be cleared; with
                    // any other type it is not checked.
                    RuleFor(p => p.ExtEncPressureSelected).Must((p, value) => !value).WithMessage(string.Format(Resources.MustNotBeSelected,Resources.Pressure));
                }
                RuleFor(p => p.ExtEncAmrSerialNumber).NotNull().NotEmpty().WithMessage("AMR Serial Number should not be empty");
            }
        }
    }
}

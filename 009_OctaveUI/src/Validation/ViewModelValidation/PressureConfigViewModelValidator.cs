/*
 * Validates pressure configuration input, checking read mode period and activation quantity
 * against limit objects held on the same view model.
 */
using FluentValidation;
using Octave.UI.IOC;
using Octave.UI.OctaveService;
using Octave.UI.ViewModel.ContentViewModels;
using Octave.WaterMeter.MeterLogic.DataObjects;

namespace Octave.UI.Validation.ViewModelValidation
{
    public class PressureConfigViewModelValidator : AbstractValidator<PressureConfigurationViewModel>
    {
        public PressureConfigViewModelValidator()
        {
            // The meter type is read once, at construction; for non-Octave meters no rules exist,
            // so any values pass.
            if (IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().MeterType == MeterType.Octave)
            {
                RuleFor(p => p.ReadModePeriod).Must((p, value) => p.ReadPeriodLimit.CheckIn(value))
                    .WithMessage(Properties.Resources.ValueOutRange);

                RuleFor(p => p.ActivationQuantity)
                    .Must((p, value) => p.ActivationQuantityLimit.CheckIn(value))
                    .WithMessage(Properties.Resources.ValueOutRange);
            }
        }
    }
}

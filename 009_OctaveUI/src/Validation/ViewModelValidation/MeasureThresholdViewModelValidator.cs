/*
 * Checks the high, low and reverse thresholds, each against its own limit object taken from the
 * view model.
 */
namespace Octave.UI.Validation.ViewModelValidation
{
    using FluentValidation;
    using Octave.UI.ViewModel.ContentViewModels;
    using Properties;

    /// <summary>
    /// Class MeasureThresholdViewModelValidator.
    /// Implements the <see cref="FluentValidation.AbstractValidator{MeasureThresholdViewModel}" />
    /// </summary>
    /// <seealso cref="FluentValidation.AbstractValidator{MeasureThresholdViewModel}" />
    public class MeasureThresholdViewModelValidator : AbstractValidator<MeasureThresholdViewModel>
    {
        /// <summary>
        /// The three rules are independent of each other. Nothing here compares High with Low, so
        /// each value only has to fall within its own limit.
        /// </summary>
        public MeasureThresholdViewModelValidator()
        {
            this.RuleFor(p => p.High)
                .Must((p, value) => p.HighLimit.CheckIn(value))
                .WithMessage(Resources.ValueOutRange);

            this.RuleFor(p => p.Low)
                .Must((p, value) => p.LowLimit.CheckIn(value))
                .WithMessage(Resources.ValueOutRange);

            this.RuleFor(p => p.Reverse)
                .Must((p, value) => p.ReverseLimit.CheckIn(value))
                .WithMessage(Resources.ValueOutRange);
        }
    }
}

namespace Octave.UI.Validation.ViewModelValidation
{
    using FluentValidation;
    using Octave.UI.ViewModel.ContentViewModels;
    using Octave.UI.Properties;

    /// <summary>
    /// Class ClockSettingsViewModelValidator.
    /// Implements the <see cref="FluentValidation.AbstractValidator{ClockSettingsViewModel}" />
    /// </summary>
    /// <seealso cref="FluentValidation.AbstractValidator{ClockSettingsViewModel}" />
    public class ClockSettingsViewModelValidator : AbstractValidator<ClockSettingsViewModel>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ClockSettingsViewModelValidator" /> class.
        /// </summary>
        public ClockSettingsViewModelValidator()
        {
            // Each limit is read from the view model being validated, so the allowed range can
            // differ per meter without rebuilding the validator.
            this.RuleFor(p => p.CommTimeout)
                .Must((p, communicationTimeout) => p.CommunicationTimeoutLimit.CheckIn(communicationTimeout))
                .WithMessage(Resources.ValueOutRange);

            // Holiday interval is checked against its own limit, independent of the communication
            // timeout.
            this.RuleFor(p => p.HolidayInterval)
                .Must((p, holidayInterval) => p.HolidayIntervalLimit.CheckIn(holidayInterval))
                .WithMessage(Resources.ValueOutRange);
        }
    }
}

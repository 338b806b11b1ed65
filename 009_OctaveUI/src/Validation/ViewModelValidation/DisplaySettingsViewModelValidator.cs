/*
 * Validates display settings against the options and limits the view model carries, reporting
 * ValueOutRange on any failure. Three properties are checked, one of them only in a particular
 * mode.
 */
namespace Octave.UI.Validation.ViewModelValidation
{
    using FluentValidation;
    using Octave.UI.ViewModel.ContentViewModels;
    using Octave.WaterMeter.MeterLogic.DataObjects;
    using Properties;
    using System.Linq;

    /// <summary>
    /// Class DisplaySettingsViewModelValidator.
    /// Implements the <see cref="FluentValidation.AbstractValidator{DisplaySettingsViewModel}" />
    /// </summary>
    /// <seealso cref="FluentValidation.AbstractValidator{DisplaySettingsViewModel}" />
    public class DisplaySettingsViewModelValidator : AbstractValidator<DisplaySettingsViewModel>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DisplaySettingsViewModelValidator" /> class.
        /// </summary>
        public DisplaySettingsViewModelValidator()
        {
            // DisplayUnit passes only if it appears in the view model's DisplayUnits collection,
            // so an empty collection rejects every unit.
            this.RuleFor(p => p.DisplayUnit)
                .Must((p, value) => p.DisplayUnits.Contains(value))
                .WithMessage(Resources.ValueOutRange);

            // AlternateTimer is validated only while DisplayMode is Alternate. In any other mode
            // an out-of-limit timer value does not make the view model invalid.
            this.When(
                p => p.DisplayMode == DisplayMode.Alternate,
                () =>
                    {
                        this.RuleFor(p => p.AlternateTimer)
                            .Must((p, value) => p.AlternateTimerLimit.CheckIn(value))
                            .WithMessage(Resources.ValueOutRange);
                    });

            // VolumeResolution is checked in every display mode.
            this.RuleFor(p => p.VolumeResolution)
                .Must((p, value) => p.VolumeResolutionLimit.CheckIn(value))
                .WithMessage(Resources.ValueOutRange);
        }
    }
}

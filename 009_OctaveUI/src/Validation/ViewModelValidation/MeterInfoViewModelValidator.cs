/*
 * Validates meter identity text and physical and calibration values. The two identifiers are
 * checked for length and character set. Pipe length, pipe diameter and calibration date are
 * checked against limit objects held by the view model.
 */
namespace Octave.UI.Validation.ViewModelValidation
{
    using FluentValidation;
    using Octave.UI.OctaveService;
    using Octave.UI.Properties;
    using Octave.UI.ViewModel.ContentViewModels;
    using System.Linq;

    /// <summary>
    /// Class MeterInfoViewModelValidator.
    /// Implements the <see cref="FluentValidation.AbstractValidator{MeterInfoViewModel}" />
    /// </summary>
    /// <seealso cref="FluentValidation.AbstractValidator{MeterInfoViewModel}" />
    public class MeterInfoViewModelValidator : AbstractValidator<MeterInfoViewModel>
    {
        /// <summary>
        /// <see cref="MeterInfoViewModelValidator"/>
        /// </summary>
        public MeterInfoViewModelValidator()
        {
            // MeterID must be 1 to 16 characters, all letters or digits. In FluentValidation,
            // WithMessage applies only to the validator just before it, so a length failure
            // reports the library's default message.
            this.RuleFor(p => p.MeterID)
                .Length(1, 16)
                .Must(IsAlphaNumeric)
                .WithMessage(Resources.MustLettersNumbers);

            // HardwareID follows the same pattern but allows up to 19 characters.
            this.RuleFor(p => p.HardwareID)
                .Length(1, 19)
                .Must(IsAlphaNumeric)
                .WithMessage(Resources.MustLettersNumbers);

            this.RuleFor(p => p.PipeLength)
                .Must((p, value) => p.PipeLengthLimit.CheckIn(value))
                .WithMessage(Resources.ValueOutRange);

            this.RuleFor(p => p.PipeDiameter)
                .Must((p, value) => p.PipeDiameterLimit.CheckIn(value))
                .WithMessage(Resources.ValueOutRange);

            // The calibration date goes through a limit check just like the numeric fields.
            this.RuleFor(p => p.CalibrationDate)
                .Must((p, value) => p.CalibrationDateLimit.CheckIn(value))
                .WithMessage(Resources.ValueOutRange);
        }

        private static bool IsAlphaNumeric(string str)
        {
            // Null fails here. An empty string passes this check, but Length rejects it.
            // char.IsLetter and IsNumber accept non-ASCII letters and digits, so "é1" passes while
            // "AB-12" fails because of the hyphen.
            return str != null && str.All(ch => char.IsLetter(ch) || char.IsNumber(ch));
        }
    }
}

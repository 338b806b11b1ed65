namespace Octave.UI.Validation.ViewModelValidation
{
    using Octave.UI.ViewModel.ContentViewModels;
    using FluentValidation;

    /// <summary>
    /// Class LCDTestViewModelValidator.
    /// Implements the <see cref="FluentValidation.AbstractValidator{LCDTestViewModel}" />
    /// </summary>
    /// <seealso cref="FluentValidation.AbstractValidator{LCDTestViewModel}" />
    public class LCDTestViewModelValidator : AbstractValidator<LCDTestViewModel>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LCDTestViewModelValidator" /> class.
        /// </summary>
        public LCDTestViewModelValidator()
        {
        }
    }
}

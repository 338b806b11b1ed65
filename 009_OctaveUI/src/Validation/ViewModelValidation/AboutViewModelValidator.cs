namespace Octave.UI.Validation.ViewModelValidation
{
    using FluentValidation;
    using Octave.UI.ViewModel.ContentViewModels;

    /// <summary>
    /// Class AboutViewModelValidator.
    /// Implements the <see cref="FluentValidation.AbstractValidator{AboutViewModel}" />
    /// </summary>
    /// <seealso cref="FluentValidation.AbstractValidator{AboutViewModel}" />
    public class AboutViewModelValidator : AbstractValidator<AboutViewModel>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AboutViewModelValidator" /> class.
        /// </summary>
        public AboutViewModelValidator()
        {
        }
    }
}

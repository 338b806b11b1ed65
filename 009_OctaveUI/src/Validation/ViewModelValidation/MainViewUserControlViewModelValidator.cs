namespace Octave.UI.Validation.ViewModelValidation
{
    using FluentValidation;
    using Octave.UI.ViewModel.MainViewModels.MainView;

    /// <summary>
    /// Class MainViewUserControlViewModelValidator.
    /// Implements the <see cref="FluentValidation.AbstractValidator{MainViewUserControlViewModel}" />
    /// </summary>
    /// <seealso cref="FluentValidation.AbstractValidator{MainViewUserControlViewModel}" />
    public class MainViewUserControlViewModelValidator : AbstractValidator<MainViewUserControlViewModel>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MainViewUserControlViewModelValidator" /> class.
        /// </summary>
        public MainViewUserControlViewModelValidator()
        {
        }
    }
}

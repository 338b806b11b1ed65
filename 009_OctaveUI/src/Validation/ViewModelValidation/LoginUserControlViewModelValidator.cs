namespace Octave.UI.Validation.ViewModelValidation
{
    using FluentValidation;
    using Octave.UI.ViewModel.MainViewModels.WelcomeView.Login;

    /// <summary>
    /// Class LoginUserControlViewModelValidator.
    /// Implements the <see cref="FluentValidation.AbstractValidator{LoginUserControlViewModel}" />
    /// </summary>
    /// <seealso cref="FluentValidation.AbstractValidator{LoginUserControlViewModel}" />
    public class LoginUserControlViewModelValidator : AbstractValidator<LoginUserControlViewModel>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LoginUserControlViewModelValidator" /> class.
        /// </summary>
        public LoginUserControlViewModelValidator()
        {
        }
    }
}

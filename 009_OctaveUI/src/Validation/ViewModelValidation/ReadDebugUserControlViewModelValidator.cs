/*
 * Validator for the read debug view model; it adds no rules, so validation always succeeds.
 */
using FluentValidation;
using Octave.UI.ViewModel.MainViewModels.WelcomeView.Debug;

namespace Octave.UI.Validation.ViewModelValidation
{
    public class ReadDebugUserControlViewModelValidator:AbstractValidator<ReadDebugUserControlViewModel>
    {
        public ReadDebugUserControlViewModelValidator()
        {
        }
    }
}

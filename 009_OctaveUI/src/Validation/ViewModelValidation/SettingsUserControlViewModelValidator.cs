/*
 * Validator for the settings user control view model with no rules, so validation always passes.
 */
using FluentValidation;
using Octave.UI.ViewModel.MainViewModels.WelcomeView.Settings;

namespace Octave.UI.Validation.ViewModelValidation
{
   public class SettingsUserControlViewModelValidator:AbstractValidator<SettingsUserControlViewModel>
    {
        public SettingsUserControlViewModelValidator(){}
    }
}

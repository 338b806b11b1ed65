/*
 * Validator for the security settings view model; its constructor registers no rules, so every
 * instance validates successfully.
 */
using FluentValidation;
using Octave.UI.Properties;
using Octave.UI.ViewModel.ContentViewModels;

namespace Octave.UI.Validation.ViewModelValidation
{
    public class SecuritySettingsViewModelValidator : AbstractValidator<SecuritySettingsViewModel>
    {
        public SecuritySettingsViewModelValidator()
        {
            
        }
    }
}

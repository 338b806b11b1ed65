/*
 * Validator for the reports view model with no rules, so any instance passes validation.
 */
using FluentValidation;
using Octave.UI.ViewModel.ContentViewModels;

namespace Octave.UI.Validation.ViewModelValidation
{
    public class ReportsViewModelValidator : AbstractValidator<ReportsViewModel>
    {
        public ReportsViewModelValidator()
        {
            
        }
    }
}

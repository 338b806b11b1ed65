/*
 * Validator for the reset view model; no rules are registered, so validation always passes.
 */
using FluentValidation;
using Octave.UI.ViewModel;
using Octave.UI.ViewModel.ContentViewModels;

namespace Octave.UI.Validation.ViewModelValidation
{
    public class ResetViewModelValidator : AbstractValidator<ResetViewModel>
    {
        public ResetViewModelValidator()
        { }
    }
}

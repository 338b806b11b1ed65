/*
 * Validator for EnablePasswordUserControlViewModel with an empty constructor and so no rules; its
 * results carry no failures, whatever the view model holds.
 */
using FluentValidation;
using Octave.UI.ViewModel.CustomControlsViewModel;

namespace Octave.UI.Validation.ViewModelValidation
{
    public class EnablePasswordUserControlViewModelValidator : AbstractValidator<EnablePasswordUserControlViewModel>
    {
        #region Constructor

        public EnablePasswordUserControlViewModelValidator()
        {
        }

        #endregion // Constructor
    }
}

/*
 * Validator for AsicRegistersUserControlViewModel with an empty constructor and so no rules; its
 * results carry no failures, whatever the view model holds.
 */
using FluentValidation;
using Octave.UI.ViewModel.CustomControlsViewModel;

namespace Octave.UI.Validation.ViewModelValidation
{
    public class AsicRegistersUserControlViewModelValidator : AbstractValidator<AsicRegistersUserControlViewModel>
    {
        #region Constructor

        public AsicRegistersUserControlViewModelValidator()
        {
        }

        #endregion // Constructor
    }
}

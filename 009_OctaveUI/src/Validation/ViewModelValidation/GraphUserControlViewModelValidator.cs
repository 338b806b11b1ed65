/*
 * Validator for GraphUserControlViewModel with an empty constructor and so no rules; its results
 * carry no failures, whatever the view model holds.
 */
using FluentValidation;

using Octave.UI.ViewModel.CustomControlsViewModel.GraphWindow;
namespace Octave.UI.Validation.ViewModelValidation
{
    public class GraphUserControlViewModelValidator : AbstractValidator<GraphUserControlViewModel>
    {
        #region Constructor

        public GraphUserControlViewModelValidator()
        {
        }

        #endregion // Constructor
    }
}

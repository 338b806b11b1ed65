/*
 * Despite its summary, this validator for GraphWindowViewModel declares no rules, so its results
 * carry no failures, whatever the view model holds.
 */
using FluentValidation;

using Octave.UI.ViewModel.CustomControlsViewModel.GraphWindow;
namespace Octave.UI.Validation.ViewModelValidation
{
    /// <summary>
    /// validation rules for graph
    /// </summary>
    public class GraphWindowViewModelValidator : AbstractValidator<GraphWindowViewModel>
    {
        #region Constructor

        public GraphWindowViewModelValidator()
        {
        }

        #endregion // Constructor
    }
}

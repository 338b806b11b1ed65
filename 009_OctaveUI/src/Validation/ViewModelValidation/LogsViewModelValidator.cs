/*
 * Validator for LogsViewModel with an empty constructor and so no rules; its results carry no
 * failures, whatever the view model holds.
 */
using FluentValidation;

using Octave.UI.ViewModel.ContentViewModels;
namespace Octave.UI.Validation.ViewModelValidation
{
    /// <summary>
    /// Validator for Logs view
    /// </summary>
    public class LogsViewModelValidator : AbstractValidator<LogsViewModel>
    {
        #region Constructor

        public LogsViewModelValidator()
        {
        }

        #endregion // Constructor
    }
}

namespace Octave.UI.Validation.ViewModelValidation
{
    using FluentValidation;
    using Octave.UI.ViewModel.ContentViewModels;

    /// <summary>
    /// Class ConfigurationFileViewModelValidator.
    /// Implements the <see cref="FluentValidation.AbstractValidator{ConfigurationFileViewModel}" />
    /// </summary>
    /// <seealso cref="FluentValidation.AbstractValidator{ConfigurationFileViewModel}" />
    public class ConfigurationFileViewModelValidator : AbstractValidator<ConfigurationFileViewModel>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationFileViewModelValidator" /> class.
        /// </summary>
        public ConfigurationFileViewModelValidator()
        {
        }
    }
}

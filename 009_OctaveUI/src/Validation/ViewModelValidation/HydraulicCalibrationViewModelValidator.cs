namespace Octave.UI.Validation.ViewModelValidation
{
    using Octave.UI.ViewModel.ContentViewModels;
    using FluentValidation;

    /// <summary>
    /// Class HydraulicCalibrationViewModelValidator.
    /// Implements the <see cref="FluentValidation.AbstractValidator{HydraulicCalibrationViewModel}" />
    /// </summary>
    /// <seealso cref="FluentValidation.AbstractValidator{HydraulicCalibrationViewModel}" />
    public class HydraulicCalibrationViewModelValidator : AbstractValidator<HydraulicCalibrationViewModel>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HydraulicCalibrationViewModelValidator" /> class.
        /// </summary>
        public HydraulicCalibrationViewModelValidator()
        {
        }
    }
}

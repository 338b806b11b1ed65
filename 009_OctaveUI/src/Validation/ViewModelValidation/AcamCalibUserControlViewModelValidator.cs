/*
 * Validator for AcamCalibrationUserControlViewModel that declares no rules, so its results carry
 * no failures.
 */
using FluentValidation;

using Octave.UI.ViewModel.CustomControlsViewModel;

namespace Octave.UI.Validation.ViewModelValidation
{
    public class AcamCalibUserControlViewModelValidator : AbstractValidator<AcamCalibrationUserControlViewModel>
    {
        public AcamCalibUserControlViewModelValidator()
        {
        }
    }
}

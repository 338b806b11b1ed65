/*
 * Declares a validator for the special functions view model that registers no rules, so every
 * instance validates successfully.
 */
using FluentValidation;
using Octave.UI.IOC;
using Octave.UI.OctaveService;
using Octave.UI.ViewModel.ContentViewModels;
using Octave.WaterMeter.MeterLogic.DataObjects;

namespace Octave.UI.Validation.ViewModelValidation
{
    public class SpecialFunctionsViewModelValidator : AbstractValidator<SpecialFunctionsViewModel>
    {
        public SpecialFunctionsViewModelValidator()
        {
        }
    }
}

/*
 * Checks a flow simulation view model's Flow, PosVolume and NegVolume against range limits that
 * the same view model supplies. Each failed field reports the shared out-of-range message.
 */
using FluentValidation;

using Octave.UI.ViewModel.CustomControlsViewModel;

using Octave.UI.Properties;
namespace Octave.UI.Validation.ViewModelValidation
{
    /// <summary>
    /// Validator for flow simulation user control
    /// </summary>
    public class FlowSimulationUserControlViewModelValidator : AbstractValidator<FlowSimulationUserControlViewModel>
    {
        #region Constructor

        public FlowSimulationUserControlViewModelValidator()
        {
            // Must passes the whole view model as p, so each value is tested through CheckIn
            // against that instance's own limit object.
            RuleFor(p => p.Flow).Must((p, value) => p.FlowLimit.CheckIn(value)).WithMessage(Resources.ValueOutRange);
            RuleFor(p => p.PosVolume).Must((p, value) => { return p.PosVolumeLimit.CheckIn(value); }).WithMessage(Resources.ValueOutRange);
            RuleFor(p => p.NegVolume).Must((p, value) =>   { return p.NegVolumeLimit.CheckIn(value); }).WithMessage(Resources.ValueOutRange);
        }

        #endregion // Constructor
    }
}

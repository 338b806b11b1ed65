/*
 * Declares FluentValidation rules for view models. Totalizer flow and volumes, and zero-flow
 * temperature, must pass the limit object each view model carries, and the cycle number must be
 * positive.
 */
using FluentValidation;
using Octave.UI.ViewModel.MainViewModels.WelcomeView;
using Octave.UI.ViewModel.ContentViewModels;
using Octave.UI.Properties;

namespace Octave.UI.Validation.ViewModelValidation
{
    public class TotalizerDataViewModelValidator : AbstractValidator<TotalizerDataViewModel>
    {
        public TotalizerDataViewModelValidator()
        {
            // The two-argument Must passes the whole view model, so the limit used is the one it
            // holds at validation time; every failure shows the shared ValueOutRange message.
            this.RuleFor(p => p.Flow).Must((p, value) =>
            {
                return p.FlowLimit.CheckIn(value);
            }).WithMessage(Resources.ValueOutRange);
            this.RuleFor(p => p.PosVolume).Must((p, value) =>
            {
                return p.PosVolumeLimit.CheckIn(value);
            }).WithMessage(Resources.ValueOutRange);
            this.RuleFor(p => p.NegVolume).Must((p, value) =>
            {
                return p.NegVolumeLimit.CheckIn(value);
            }).WithMessage(Resources.ValueOutRange);
        }
    }

    public class WelcomeViewUserControlViewModelValidator : AbstractValidator<WelcomeViewUserControlViewModel>
    {
        /// <summary>
        /// No rules, so every welcome view model validates as valid.
        /// </summary>
        public WelcomeViewUserControlViewModelValidator()
        {
            
        }
    }    

    public class ZeroFlowCalibrationViewModelValidator : AbstractValidator<ZeroFlowCalibrationViewModel>
    {
        public ZeroFlowCalibrationViewModelValidator()
        {
            this.RuleFor(p => p.Temperature).Must((p, value) =>
            {
                return p.TemperatureLimit.CheckIn(value);
            }).WithMessage(Resources.ValueOutRange);
            // Example: 0 or -1 fails, 1 passes.
            this.RuleFor(p => p.CycleNumber).GreaterThan(0).WithMessage(Resources.ValueOutRange);
        }
    }
}

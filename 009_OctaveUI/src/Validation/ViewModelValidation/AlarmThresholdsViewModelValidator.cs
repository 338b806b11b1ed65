/*
 * Builds FluentValidation rules for the alarm-threshold view model, and which rules exist depends
 * on the meter that is current when the validator is constructed. The constructor asks the meter
 * service manager for the current water meter and adds rules only for the meter type and firmware
 * level it reports. Because the rules are fixed at construction, an instance keeps them even if
 * another meter becomes current later. Each rule passes only when a limit object held by the view
 * model accepts the value.
 */
namespace Octave.UI.Validation.ViewModelValidation
{
    using FluentValidation;
    using Octave.UI.IOC;
    using Octave.UI.ViewModel.ContentViewModels;
    using Octave.UI.OctaveService;
    using Octave.UI.Properties;
    using Octave.WaterMeter.MeterLogic.DataObjects;

    /// <summary>
    /// Class AlarmThresholdsViewModelValidator.
    /// Implements the <see cref="FluentValidation.AbstractValidator{AlarmThresholdsViewModel}" />
    /// </summary>
    /// <seealso cref="FluentValidation.AbstractValidator{AlarmThresholdsViewModel}" />
    public class AlarmThresholdsViewModelValidator : AbstractValidator<AlarmThresholdsViewModel>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AlarmThresholdsViewModelValidator" /> class.
        /// </summary>
        public AlarmThresholdsViewModelValidator()
        {
            // The meter is read once, here, and its type and device firmware version choose the
            // rule set.
            var currentWaterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
            // The pressure average filter rules exist only for Octave meters at or above
            // OctaveVersion_4_3. Other meters get no rule for these properties.
            if (currentWaterMeter.MeterType == MeterType.Octave
                && currentWaterMeter.FWSoftwareVersion.Device >= DeviceVersion.OctaveVersion_4_3)
            {
                this.RuleFor(p => p.PSLowPressureAverageFilter)
                    .Must((p, value) => p.PSLowPressureAverageFilterLimit.CheckIn(value))
                    .WithMessage(Resources.ValueOutRange);

                this.RuleFor(p => p.PSHighPressureAverageFilter)
                    .Must((p, value) => p.PSHighPressureAverageFilterLimit.CheckIn(value))
                    .WithMessage(Resources.ValueOutRange);
            }

            if (currentWaterMeter.MeterType == MeterType.Sonata
                && currentWaterMeter.FWSoftwareVersion.Device >= DeviceVersion.SonataVersion_5_3)
            {
                // The byte.MaxValue test runs first and short-circuits, so a value such as 300
                // fails outright instead of being cast to 44 and possibly passing the limit check.
                this.RuleFor(p => p.MeasurementFailPercentageOff)
                    .Must((p, value) => value <= byte.MaxValue && p.MeasurementFailPercentageOffLimit.CheckIn((byte)value))
                    .WithMessage(Resources.ValueOutRange);
            }
        }
    }
}

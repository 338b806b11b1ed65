/*
 * Validates a measurement-parameters view model with FluentValidation, choosing its rule set once,
 * in the constructor, from the meter currently held by the MeterServiceManager that the IOC
 * container resolves. System and Measurement are always range-checked. A meter of type Octave adds
 * range checks on eight more numeric fields, while an ACAM chip on any other meter type instead
 * adds hex-format checks on its configuration, system, status and register strings. Range rules
 * read their bounds from limit objects on the same view model instance being validated, and each
 * kind of failure reports a shared resource message.
 */
using System.Text.RegularExpressions;
using FluentValidation;
using FluentValidation.Validators;
using Octave.UI.IOC;
using Octave.UI.OctaveService;
using Octave.UI.Properties;
using Octave.UI.ViewModel.ContentViewModels;
using Octave.WaterMeter.MeterLogic.DataObjects;

namespace Octave.UI.Validation.ViewModelValidation
{
    public class MeasurementParametersViewModelValidator : AbstractValidator<MeasurementParametersViewModel>
    {
        /// <summary>
        /// The meter is read only here, so the rules match the meter that is current when this
        /// validator is built. If the current meter changes afterwards, this instance keeps the old
        /// rule set, and a new validator must be built to pick up the new one.
        /// </summary>
        public MeasurementParametersViewModelValidator()
        {
            // The two-argument Must passes the whole view model as p, so the bounds come from
            // SystemLimit on that same instance at validation time rather than being fixed when
            // the rule is built.
            RuleFor(p => p.System).Must((p, system) => p.SystemLimit.CheckIn(system)).WithMessage(Resources.ValueOutRange);
            RuleFor(p => p.Measurement).Must((p, measurement) => p.MeasurementLimit.CheckIn(measurement)).WithMessage(Resources.ValueOutRange);

            // GetCurrentWaterMeter's result is used without a null check, so building this
            // validator needs a current meter to be set.
            if (IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().MeterType == MeterType.Octave)
            {
                // Each rule checks a field against the limit property with the matching name on
                // the view model, for example Smark against SmarkLimit.
                RuleFor(p => p.Smark).Must((p, value) => p.SmarkLimit.CheckIn(value)).WithMessage(Resources.ValueOutRange);
                RuleFor(p => p.Sspace).Must((p, value) => p.SspaceLimit.CheckIn(value)).WithMessage(Resources.ValueOutRange);
                RuleFor(p => p.Anasample).Must((p, value) => p.AnasampleLimit.CheckIn(value)).WithMessage(Resources.ValueOutRange);
                RuleFor(p => p.PWidth).Must((p, value) => p.PWidthLimit.CheckIn(value)).WithMessage(Resources.ValueOutRange);
                RuleFor(p => p.Ptriglev).Must((p, value) => p.PtriglevLimit.CheckIn(value)).WithMessage(Resources.ValueOutRange);
                RuleFor(p => p.Low).Must((p, value) => p.LowLimit.CheckIn(value)).WithMessage(Resources.ValueOutRange);
                RuleFor(p => p.High).Must((p, value) => p.HighLimit.CheckIn(value)).WithMessage(Resources.ValueOutRange);
                RuleFor(p => p.LoopC).Must((p, value) => p.LoopCLimit.CheckIn(value)).WithMessage(Resources.ValueOutRange);
            }
            else
            {
                // The hex rules exist only for ACAM chips on meters that are not OCTAVE5. Any
                // other chip type on a non-OCTAVE5 meter gets only the System and Measurement
                // range checks.
                if (IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().AsicType == Octave.Communication.OctaveComm.Adapter.DataTypes.AsicType.ACAM)
                {
                    // Every hex rule shares HexPredicate and the ValueMustHex message. They cover
                    // AcamConfigValues0 through 14, AcamSystemValues0 through 5, one status value,
                    // and the address and value registers.
                    RuleFor(p=>p.AcamConfigValues0).SetValidator(new PredicateValidator(HexPredicate)).WithMessage(Resources.ValueMustHex);
                    RuleFor(p=>p.AcamConfigValues1).SetValidator(new PredicateValidator(HexPredicate)).WithMessage(Resources.ValueMustHex);
                    RuleFor(p=>p.AcamConfigValues2).SetValidator(new PredicateValidator(HexPredicate)).WithMessage(Resources.ValueMustHex);
                    RuleFor(p=>p.AcamConfigValues3).SetValidator(new PredicateValidator(HexPredicate)).WithMessage(Resources.ValueMustHex);
                    RuleFor(p=>p.AcamConfigValues4).SetValidator(new PredicateValidator(HexPredicate)).WithMessage(Resources.ValueMustHex);
                    RuleFor(p=>p.AcamConfigValues5).SetValidator(new PredicateValidator(HexPredicate)).WithMessage(Resources.ValueMustHex);
                    RuleFor(p=>p.AcamConfigValues6).SetValidator(new PredicateValidator(HexPredicate)).WithMessage(Resources.ValueMustHex);
                    RuleFor(p=>p.AcamConfigValues7).SetValidator(new PredicateValidator(HexPredicate)).WithMessage(Resources.ValueMustHex);
                    RuleFor(p=>p.AcamConfigValues8).SetValidator(new PredicateValidator(HexPredicate)).WithMessage(Resources.ValueMustHex);
                    RuleFor(p=>p.AcamConfigValues9).SetValidator(new PredicateValidator(HexPredicate)).WithMessage(Resources.ValueMustHex);
                    RuleFor(p=>p.AcamConfigValues10).SetValidator(new PredicateValidator(HexPredicate)).WithMessage(Resources.ValueMustHex);
                    RuleFor(p=>p.AcamConfigValues11).SetValidator(new PredicateValidator(HexPredicate)).WithMessage(Resources.ValueMustHex);
                    RuleFor(p=>p.AcamConfigValues12).SetValidator(new PredicateValidator(HexPredicate)).WithMessage(Resources.ValueMustHex);
                    RuleFor(p=>p.AcamConfigValues13).SetValidator(new PredicateValidator(HexPredicate)).WithMessage(Resources.ValueMustHex);
                    RuleFor(p=>p.AcamConfigValues14).SetValidator(new PredicateValidator(HexPredicate)).WithMessage(Resources.ValueMustHex);
                    RuleFor(p=>p.AcamSystemValues0).SetValidator(new PredicateValidator(HexPredicate)).WithMessage(Resources.ValueMustHex);
                    RuleFor(p=>p.AcamSystemValues1).SetValidator(new PredicateValidator(HexPredicate)).WithMessage(Resources.ValueMustHex);
                    RuleFor(p=>p.AcamSystemValues2).SetValidator(new PredicateValidator(HexPredicate)).WithMessage(Resources.ValueMustHex);
                    RuleFor(p=>p.AcamSystemValues3).SetValidator(new PredicateValidator(HexPredicate)).WithMessage(Resources.ValueMustHex);
                    RuleFor(p=>p.AcamSystemValues4).SetValidator(new PredicateValidator(HexPredicate)).WithMessage(Resources.ValueMustHex);
                    RuleFor(p=>p.AcamSystemValues5).SetValidator(new PredicateValidator(HexPredicate)).WithMessage(Resources.ValueMustHex);
                    RuleFor(p=>p.AcamStatusValues0).SetValidator(new PredicateValidator(HexPredicate)).WithMessage(Resources.ValueMustHex);
                    RuleFor(p=>p.AcamAddressRegister).SetValidator(new PredicateValidator(HexPredicate)).WithMessage(Resources.ValueMustHex);
                    RuleFor(p=>p.AcamValueRegister).SetValidator(new PredicateValidator(HexPredicate)).WithMessage(Resources.ValueMustHex);
                }
            }
        }

        /// <summary>
        /// PredicateValidator calls this with the object being validated, the property value and
        /// the context, and only the value is used.
        /// </summary>
        private bool HexPredicate(object pValidate, object pValue, PropertyValidatorContext pContext)
        {
            // A null or non-string value becomes null here and passes, so an unset field, or one
            // of another type, is not reported as invalid.
            string value = pValue as string;
            if (value == null)
                return true;
            // The anchors \A and \Z make the pattern cover the whole string, which must hold one
            // or more hex digits. "1F" and "00ab" pass, while "" fails on the +, "0x1F" fails on
            // the x, and " 1F" fails on the space. \Z also accepts one trailing newline, so "1F\n"
            // passes.
            return Regex.IsMatch(value, @"\A\b[0-9a-fA-F]+\b\Z");
        }
    }
}

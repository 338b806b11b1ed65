/*
 * Checks the screens' validation rules on screens filled through LoadViewModelData from the
 * program's model. Range rules are built as pairs of edits, one inside and one outside a limit,
 * and read through the screen's indexer for that field, which returns an empty string when the
 * value passes and Resources.ValueOutRange when it does not. The ID test goes through SelfValidate
 * and compares its errors with the Error text and IsValid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Octave.UI.Properties;
using Octave.UI.ViewModel.ContentViewModels;
using Octave.WaterMeter.MeterLogic.DataObjects;
using Xunit;

namespace Octave.Tests.UI
{
    // The Validation folder's validators, through the screens' SelfValidate (ValidationHelper) and the
    // IDataErrorInfo members the views bind to, on screens loaded from the meter.
    public class ValidatorTests
    {
        /// <summary>
        /// Lazy runs the connect-and-read once, on first use by any test in the class, so later
        /// screens have a full meter read in the model to load their limits and lists from without
        /// a connection left open.
        /// </summary>
        private static readonly Lazy<bool> Loaded = new Lazy<bool>(() =>
        {
            Ui.Connect();
            Ui.Disconnect();
            return true;
        });

        private static T Screen<T>() where T : ContentViewModelBase
        {
            // Reading Value forces that one-time read before any screen is resolved; the discard
            // keeps only its side effect.
            _ = Loaded.Value;
            var screen = Ui.Run(() => Ui.Get<T>());
            // LoadViewModelData is run explicitly on the UI thread and Settle waits for whatever
            // it queues, so limits and lists are in place before a field is edited.
            Ui.Run(screen.LoadViewModelData);
            Ui.Settle();
            return screen;
        }

        /// <summary>
        /// Each row carries a label such as "ClockSettingsViewModel.HolidayInterval" and a deferred
        /// check that runs only when the theory executes, so no screen is built while xunit
        /// enumerates the data; both edits go to the same screen, inside first.
        /// </summary>
        private static object[] Rule<T>(string field, Action<T> inside, Action<T> outside) where T : ContentViewModelBase =>
            new object[] { $"{typeof(T).Name}.{field}", (Func<(string, string)>)(() =>
            {
                var screen = Screen<T>();
                Ui.Run(() => inside(screen));
                var inError = screen[field];
                Ui.Run(() => outside(screen));
                return (inError, screen[field]);
            }) };

        /// <summary>
        /// Each pair sits on either side of one bound, often by the field's smallest step:
        /// HolidayInterval 23 passes and 24 fails, PipeLength 350 passes and 350.5 fails,
        /// Temperature 74.2 passes and 74.3 fails.
        /// </summary>
        public static IEnumerable<object[]> RangeRules => new[]
        {
            Rule<ClockSettingsViewModel>("HolidayInterval", s => s.HolidayInterval = 23, s => s.HolidayInterval = 24),
            Rule<MeterInfoViewModel>("PipeLength", s => s.PipeLength = 350, s => s.PipeLength = 350.5),
            Rule<MeterInfoViewModel>("PipeDiameter", s => s.PipeDiameter = 1, s => s.PipeDiameter = 0.5),
            Rule<ZeroFlowCalibrationViewModel>("Temperature", s => s.Temperature = 74.2f, s => s.Temperature = 74.3f),
            Rule<ZeroFlowCalibrationViewModel>("CycleNumber", s => s.CycleNumber = 1, s => s.CycleNumber = 0),
            Rule<MeasureThresholdViewModel>("High", s => s.High = 10000, s => s.High = -1),
            Rule<MeasureThresholdViewModel>("Reverse", s => s.Reverse = -10000, s => s.Reverse = 1),
            Rule<DisplaySettingsViewModel>("VolumeResolution", s => s.VolumeResolution = 5, s => s.VolumeResolution = 6),
            Rule<AlarmThresholdsViewModel>("PSLowPressureAverageFilter", s => s.PSLowPressureAverageFilter = 1, s => s.PSLowPressureAverageFilter = 2),
            Rule<MeasurementParametersViewModel>("Sspace", s => s.Sspace = 61439, s => s.Sspace = 0),
            Rule<TotalizerDataViewModel>("Flow", s => s.Flow = -99999, s => s.Flow = 100000),
        };

        [Theory]
        [MemberData(nameof(RangeRules))]
        public void AValueOutsideItsLimit_IsReportedOnItsField_AndOneInsideIsNot(string field, Func<(string Inside, string Outside)> check)
        {
            // Running check builds the screen, applies both edits and returns the two error
            // strings.
            var (inside, outside) = check();

            // A failure message names the rule and the unexpected error, as in
            // "MeterInfoViewModel.PipeLength: " followed by the error text.
            Assert.True(inside == "", field + ": " + inside);
            Assert.Equal(Resources.ValueOutRange, outside);
        }

        /// <summary>
        /// failing lists property names in the order SelfValidate reports them, joined by single
        /// spaces and empty when all pass; the rows cover empty, 17-digit, punctuated and null
        /// meter IDs and 20-character hardware IDs, while "HW1" passes.
        /// </summary>
        [Theory]
        [InlineData("0000000000012345", "HW00000000000000001", "")]
        [InlineData("", "HW1", "MeterID")]
        [InlineData("00000000000123456", "HW1", "MeterID")]
        [InlineData("0000-12345", "HW 1", "MeterID HardwareID")]
        [InlineData(null, null, "MeterID HardwareID")]
        [InlineData("12345", "HW000000000000000001", "HardwareID")]
        public void MeterAndHardwareIds_AreOneToSixteenAndNineteenLettersOrDigits(string meterId, string hardwareId, string failing)
        {
            var screen = Screen<MeterInfoViewModel>();
            Ui.Run(() =>
            {
                // Pipe length and diameter are set to 100, inside the 350 and 1 bounds in
                // RangeRules, so only the two ID fields can fail.
                screen.PipeLength = screen.PipeDiameter = 100;
                screen.MeterID = meterId;
                screen.HardwareID = hardwareId;
            });

            var result = screen.SelfValidate();

            Assert.Equal(failing, string.Join(" ", result.Errors.Select(e => e.PropertyName)));
            // Error holds one line per failing field, so its line count must equal the error
            // count; RemoveEmptyEntries lets an empty Error count as zero.
            Assert.Equal(result.Errors.Count, screen.Error.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).Length);
            Assert.Equal(failing == "", screen.IsValid);
        }

        [Theory]
        [InlineData(DisplayMode.Alternate, true)]
        [InlineData(DisplayMode.Forward, false)]
        [InlineData(DisplayMode.NetSigned, false)]
        public void TheAlternateTimer_IsCheckedOnlyInAlternateMode(DisplayMode mode, bool checkedTimer)
        {
            var screen = Screen<DisplaySettingsViewModel>();
            Ui.Run(() =>
            {
                screen.DisplayMode = mode;
                // One above the limit the loaded screen reports, so the test does not depend on
                // which maximum the meter gives.
                screen.AlternateTimer = (byte)(screen.AlternateTimerLimit.Max + 1);
            });

            Assert.Equal(checkedTimer ? Resources.ValueOutRange : "", screen["AlternateTimer"]);
        }

        [Fact]
        public void ADisplayUnitTheMeterDoesNotOffer_IsRefused()
        {
            var screen = Screen<DisplaySettingsViewModel>();
            var offered = screen.DisplayUnits.First();
            // Picks the first enum member the screen does not offer; First throws and fails the
            // test if every unit is offered.
            var other = Enum.GetValues(typeof(DisplayUnit)).Cast<DisplayUnit>().First(u => !screen.DisplayUnits.Contains(u));

            Ui.Run(() => screen.DisplayUnit = offered);
            Assert.Equal("", screen["DisplayUnit"]);
            Ui.Run(() => screen.DisplayUnit = other);
            Assert.Equal(Resources.ValueOutRange, screen["DisplayUnit"]);
        }
    }
}

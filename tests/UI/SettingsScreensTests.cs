/*
 * Exercises the settings screens end to end: each test edits a new screen, runs its save command
 * on the UI thread, then drops and re-establishes the program's connection so that a new screen
 * loads from a full read of the meter, and compares what comes back. OnMeter wraps every test in
 * Ui.KeepingMeterSettings, so the meter's earlier configuration and functions are written back
 * even when an assertion throws. Save and Reread are meant to run inside OnMeter's job, after
 * Ui.Connect has filled the program's model that the screens load from.
 */
using System;
using System.Linq;
using Octave.Tests.WaterMeter;
using Octave.UI.ViewModel.ContentViewModels;
using Octave.WaterMeter.MeterLogic;
using Octave.WaterMeter.MeterLogic.DataObjects;
using Xunit;

namespace Octave.Tests.UI
{
    // The settings screens' SaveChanges, through MeterServiceManager's Set calls,
    // read back by a new screen after the program reconnects and reads the whole meter again.
    public class SettingsScreensTests
    {
        /// <summary>
        /// Runs a job on the meter the program read (firmware major 4 Octave, 5 Sonata), then puts back the
        /// firmware 4.17.0 and the settings the meter had before.
        /// </summary>
        internal static void OnMeter(byte major, Action<IWaterMeter> job) => Ui.KeepingMeterSettings(() =>
        {
            // Major 4 is used as the firmware already on the meter and is not flashed; any other
            // major flashes version major.17.0 (5 gives 5.17.0), and the assertion stops the test
            // if the update reports failure.
            if (major != 4) Assert.True(MeterSession.UpdateFirmware(MeterSession.FirmwareFile(major, 17, 0)));
            // The tests' own session is dropped before the program connects, so the job works
            // through the program's connection alone.
            MeterSession.Disconnect();
            // The job receives the model the program built from its own full read, not the object
            // held by the tests' session.
            job(Ui.Connect());
        });

        /// <summary>
        /// The screen is resolved on the UI thread but then used from the test thread, which is why
        /// every edit below goes back through Ui.Run.
        /// </summary>
        internal static T Screen<T>() where T : ContentViewModelBase => Ui.Run(() => Ui.Get<T>());

        /// <summary>Edits a new screen and saves it, as its Save button does.</summary>
        internal static void Save<T>(Action<T> edit) where T : ContentViewModelBase
        {
            var screen = Screen<T>();
            Ui.Run(() => edit(screen));
            // Validation is checked before saving; on failure the message lists the failing
            // property names joined by spaces, such as "High Low", so an invalid edit shows up
            // here rather than as a wrong value after the reread.
            Assert.True(screen.IsValid, string.Join(" ", screen.SelfValidate().Errors.Select(e => e.PropertyName)));
            // Execute only starts the save; Settle then waits until the device writes it queued,
            // and whatever their completions queue, have drained from the UI thread, or the reread
            // could run before the meter holds the new values.
            Ui.Run(() => screen.SaveChangesCommand.Execute(null));
            Ui.Settle();
            screen.Cleanup();
        }

        /// <summary>A fresh read: the program reconnects and reads the whole meter, and a new screen loads from it.</summary>
        internal static T Reread<T>() where T : ContentViewModelBase
        {
            // Disconnecting both sessions and connecting again makes ConnectAndAcquireMeterData
            // read everything afresh, so the values asserted come from the meter and not from the
            // screen that saved them.
            Ui.Disconnect();
            Ui.Connect();
            var screen = Screen<T>();
            // Cleanup runs before the assertions because the tests only read the properties the
            // screen loaded when it was created.
            screen.Cleanup();
            return screen;
        }

        [Theory]
        [InlineData(4, MeterType.Octave)]
        [InlineData(5, MeterType.Sonata)]
        public void DisplaySettings_SavedOnTheScreen_AreReadBack(byte major, MeterType family) => OnMeter(major, meter =>
        {
            Assert.Equal(family, meter.MeterType);
            // Octave meters (major 4) are given the display factor, temperature and flow filter
            // fields and Sonata meters (major 5) only the LCD type, so each branch sets and checks
            // just its own family's fields.
            var octave = family == MeterType.Octave;
            Save<DisplaySettingsViewModel>(s =>
            {
                s.DisplayMode = DisplayMode.NetSigned;
                s.SelectedEventType = EventType.Long;
                if (!octave) s.SelectedLCDType = LCDType.Type_7_Digit_LCD;
                else
                {
                    s.SelectedDisplayFactor = DisplayFactorMode.Enable;
                    s.SelectedTemperatureMode = TemperatureMode.Fahrenheit;
                    s.SelectedFlowDispMode = FlowDisplayFilterMode.On;
                    s.FlowDysplayFilterPeriod = 30;
                }
            });

            var screen = Reread<DisplaySettingsViewModel>();
            // Comparing tuples makes a failure show every expected and actual value together.
            Assert.Equal((DisplayMode.NetSigned, EventType.Long), (screen.DisplayMode, screen.SelectedEventType));
            if (!octave) Assert.Equal(LCDType.Type_7_Digit_LCD, screen.SelectedLCDType);
            else Assert.Equal((DisplayFactorMode.Enable, TemperatureMode.Fahrenheit, FlowDisplayFilterMode.On, (byte)30),
                (screen.SelectedDisplayFactor, screen.SelectedTemperatureMode, screen.SelectedFlowDispMode, screen.FlowDysplayFilterPeriod));
        });

        [Fact]
        public void MeasureThresholds_SavedOnTheScreen_AreReadBack() => OnMeter(4, meter =>
        {
            // A negative Reverse and fractional High and Low check that signs and decimals survive
            // the write and the read.
            Save<MeasureThresholdViewModel>(s => { s.High = 120.5; s.Low = 0.25; s.Reverse = -3; });

            var screen = Reread<MeasureThresholdViewModel>();
            Assert.Equal((120.5, 0.25, -3.0), (screen.High, screen.Low, screen.Reverse));
        });

        [Fact]
        public void AlarmThresholds_SavedOnTheScreen_AreReadBack() => OnMeter(4, meter =>
        {
            Save<AlarmThresholdsViewModel>(s =>
            {
                s.High = 80; s.Low = 0.5;
                s.LeakageThreshold = 0.125; s.LeakageStartDuration = 60; s.LeakageStopDuration = 30; s.LeakageAverageFilter = 5;
                s.PipeBurstThreshold = 40; s.PipeBurstStartDuration = 10; s.PipeBurstStopDuration = 20; s.PipeBurstAverageFilter = 3;
                s.ReverseAverageFilter = 2; s.DryStartDuration = 7; s.DryStopDuration = 8;
                s.FlowAlarmStartDuration = 120; s.FlowAlarmStopDuration = 240; s.AlarmsActiveQuantity = 50;
                s.PSLowPressureAverageFilter = s.PSHighPressureAverageFilter = 1; // checked from 4.3 on, written on 4.3 only
            });

            // Only some of the written fields are compared: the reverse and pressure average
            // filters and the dry durations are written but not read back here.
            var screen = Reread<AlarmThresholdsViewModel>();
            Assert.Equal((80.0, 0.5), (screen.High, screen.Low));
            // Each literal is cast to its property's type, such as (ushort)60 or (byte)5, so both
            // tuples have the same type for Equal.
            Assert.Equal((0.125, (ushort)60, (ushort)30, (byte)5), (screen.LeakageThreshold, screen.LeakageStartDuration, screen.LeakageStopDuration, screen.LeakageAverageFilter));
            Assert.Equal((40.0, (ushort)10, (ushort)20), (screen.PipeBurstThreshold, screen.PipeBurstStartDuration, screen.PipeBurstStopDuration));
            Assert.Equal(((ushort)120, (ushort)240, 50u), (screen.FlowAlarmStartDuration, screen.FlowAlarmStopDuration, screen.AlarmsActiveQuantity));
        });

        [Fact]
        public void ClockSettings_SavedOnTheScreen_AreReadBack() => OnMeter(4, meter =>
        {
            Save<ClockSettingsViewModel>(s =>
            {
                s.Date = new DateTime(2024, 6, 1);
                // Only the time of day is taken from Time, and the read-back Date below holds the
                // day from Date joined with this time.
                s.Time = new DateTime(2000, 1, 1, 10, 20, 45);
                s.DayLightMode = DayLightMode.EuZone;
                s.HolidayMode = HolidayMode.Glat;
                s.EnableCommunication = true;
                s.HolidayInterval = 12;
                s.CommTimeout = 30;
            });

            var screen = Reread<ClockSettingsViewModel>();
            // Seconds do not survive the save and read: 10:20:45 written comes back as 10:20:00 in
            // the single Date value.
            Assert.Equal(new DateTime(2024, 6, 1, 10, 20, 0), screen.Date);
            Assert.Equal((DayLightMode.EuZone, HolidayMode.Glat, true), (screen.DayLightMode, screen.HolidayMode, screen.EnableCommunication));
            Assert.Equal(((byte)12, (byte)30), (screen.HolidayInterval, screen.CommTimeout));
        });

        [Fact]
        public void MeterInfo_SavedOnTheScreen_IsReadBack() => OnMeter(4, meter =>
        {
            Save<MeterInfoViewModel>(s =>
            {
                // A 19-character hardware ID, the longest the validator accepts according to
                // ValidatorTests.
                s.HardwareID = "HW00000000000000042";
                s.CalibrationDate = 20240601;
                s.PipeLength = 120.5;
                s.PipeDiameter = 50;
                s.PipeStandardType = "DIN";
            });

            var screen = Reread<MeterInfoViewModel>();
            // MeterID is never edited, so the expected value is the ID the meter already carries,
            // which also shows that saving the other fields leaves it unchanged.
            Assert.Equal(("0000000000012345", "HW00000000000000042", 20240601u), (screen.MeterID, screen.HardwareID, screen.CalibrationDate));
            Assert.Equal((120.5, 50.0, "DIN"), (screen.PipeLength, screen.PipeDiameter, screen.PipeStandardType));
        });
    }
}

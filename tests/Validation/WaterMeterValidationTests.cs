/*
 * Tests the WaterMeterValidation structure checks, which return 0 for a valid structure and 1 for
 * an invalid one. DisableValidation is a static flag: each test instance switches it off... no, on
 * in the constructor and off again in Dispose, and one test flips it within its own body. Check
 * marshals each structure to native memory, runs the IntPtr form of a validator, and asserts that
 * the typed form gives the same result, so every assertion covers both forms. Small helpers build
 * one structure type with all but the fields under test fixed.
 */
using System;
using System.Runtime.InteropServices;
using Octave.Communication.OctaveComm.Wrapper.Structs;
using Octave.WaterMeter.MeterLogic.DataObjects;
using WaterMeter.Validation;
using WaterMeter.Validation.Limits;
using Xunit;
using V = WaterMeter.Validation.WaterMeterValidation;

namespace Octave.Tests.Validation
{
    /// <summary>
    /// The structure checks WaterMeterValidation.*_Validate with validation switched on. Each structure
    /// goes through the typed form and, marshalled to native memory, through the IntPtr form; both must agree.
    /// </summary>
    public class WaterMeterValidationTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with validation switched
        /// on.
        /// </summary>
        public WaterMeterValidationTests() => V.DisableValidation = false;

        /// <summary>
        /// Sets the shared flag back to off after every test, the one that switches it off itself
        /// included.
        /// </summary>
        public void Dispose() => V.DisableValidation = true;

        /// <summary>
        /// Works for any struct; the two validator forms are passed in separately because they are
        /// separate overloads.
        /// </summary>
        private static int Check<T>(T value, Func<T, int> typed, Func<IntPtr, int> pointer) where T : struct
        {
            // The buffer is exactly the marshalled size of T, which may differ from its managed
            // size.
            var native = Marshal.AllocHGlobal(Marshal.SizeOf<T>());
            try
            {
                // fDeleteOld is false because the buffer is new and holds no earlier structure to
                // release.
                Marshal.StructureToPtr(value, native, false);
                var result = pointer(native);
                // The typed form must match the pointer form; the returned code is the pointer
                // form's.
                Assert.Equal(typed(value), result);
                return result;
            }
            finally
            {
                // Freed in finally, so the buffer is released even when a validator throws or the
                // assertion fails.
                Marshal.FreeHGlobal(native);
            }
        }

        private static int Ticks(ushort sys, ushort mes) => Check(new SYS_TICKS { sys_tick = sys, mes_tick = mes }, V.VELMERA_SetSystemTick_Validate, V.VELMERA_SetSystemTick_Validate);
        /// <summary>
        /// The two byte arrays are set to lengths 16 and 19 so every array field is filled before
        /// marshalling; only the calibration date varies.
        /// </summary>
        private static int CalibDate(uint date) => Check(new DEV_ID { FirstMeterID = new byte[16], pcb_id = new byte[19], calib_date = date }, V.VELMERA_SetMeterIDInfo_Validate, V.VELMERA_SetMeterIDInfo_Validate);
        private static int Geometry(double length, double diameter) => Check(new GEOMETRY { length = length, diameter = diameter }, g => V.VELMERA_SetGeometryMeasurement_Validate(MeterType.Octave, g), p => V.VELMERA_SetGeometryMeasurement_Validate(MeterType.Octave, p));
        private static int Calib(double dsos, double dzc) => Check(new CALIB_PARAM_MCU { DSOS = dsos, DZC = dzc }, V.SetCalibParameters_Validate, V.SetCalibParameters_Validate);
        private static int EncoderPulses(ushort width, byte unit) => Check(new ENCODER_PULSES { uchPulseMode = 1, ushPulseWidth = width, uchUnit = unit, Resolution = 2 }, e => V.SetEncoderPulses_Validate(MeterType.Octave, e), p => V.SetEncoderPulses_Validate(MeterType.Octave, p));
        private static int FlowAlarms(double up, double low) => Check(new FLOW_ALARM { fra_up = up, fra_low = low }, f => V.SetFlowAlarms_Validate(MeterType.Octave, DisplayUnit.FlowRateltSVolumem3, f), p => V.SetFlowAlarms_Validate(MeterType.Octave, DisplayUnit.FlowRateltSVolumem3, p));
        private static int FlowLimits(double reverse) => Check(new FLOW_LIMIT { frl_up = 100, frl_low = 1, frl_reverse = reverse }, f => V.SetFlowLimits_Validate(MeterType.Octave, DisplayUnit.FlowRateM3HVolumem3, f), p => V.SetFlowLimits_Validate(MeterType.Octave, DisplayUnit.FlowRateM3HVolumem3, p));
        private static int Holiday(byte mode, byte communication) => Check(new E_HOLIDAY { mode = mode, ucEnDis_Com = communication }, h => V.SetHoliday_Validate(MeterType.Octave, h), p => V.SetHoliday_Validate(MeterType.Octave, p));
        /// <summary>
        /// Four security table entries; only the level 2 entry varies.
        /// </summary>
        private static int Security(uint level2) => Check(new SECURITY_CONFIG { SecurityTable = new uint[] { 0xFFF, 0xC00, level2, 0xFFF } }, V.SetSecurityConfig_Validate, V.SetSecurityConfig_Validate);
        /// <summary>
        /// Four level passwords; only the level 3 password varies.
        /// </summary>
        private static int Passwords(string level3) => Check(new SECURITY_PASSWORDS { SecLevelPassword = new[] { Pw("a"), Pw("b"), Pw("c"), Pw(level3) } }, V.SetSecurityPasswords_Validate, V.SetSecurityPasswords_Validate);
        /// <summary>
        /// Two pulse channels with fixed modes and widths; only the unit varies, and the check is
        /// Sonata's.
        /// </summary>
        private static int Pulses(PulseUnit unit) => Check(new PULSE_PAR { pulse_mode = new uint[] { 1, 6 }, pulse_width = new ushort[] { 450, 1 }, pulse_res = new ushort[2], pulse_units = (byte)unit },
            p => V.SetPulseParameters_Validate(MeterType.Sonata, p), p => V.SetPulseParameters_Validate(MeterType.Sonata, p));
        private static Password Pw(string text) => new Password { PasswordValue = text };

        /// <summary>A valid structure passes and one field out of its range fails, for each check (0 Success, 1 Failure).</summary>
        [Fact]
        public void StructureChecks_PassValidValues_AndFailOutOfRangeOnes()
        {
            // Both tick values set to 1 pass; a system tick of 2 or a measure tick of 0 fails.
            Assert.Equal((0, 1, 1), (Ticks(1, 1), Ticks(2, 1), Ticks(1, 0)));
            Assert.Equal((0, 1), (Check(new EVT_ONOFF { on_off = 1 }, V.VELMERA_EventsMode_Validate, V.VELMERA_EventsMode_Validate), Check(new EVT_ONOFF { on_off = 2 }, V.VELMERA_EventsMode_Validate, V.VELMERA_EventsMode_Validate)));
            // 100 by 50 passes; a length of 251 or 300, a diameter of 0 or 300 fails.
            Assert.Equal((0, 1, 1, 1, 1), (Geometry(100, 50), Geometry(251, 50), Geometry(100, 0), Geometry(300, 50), Geometry(100, 300)));
            // With DSOS 0.5, a DZC of -1 passes and 1.5 fails.
            Assert.Equal((0, 1), (Calib(0.5, -1), Calib(0.5, 1.5)));
            // 456 (0x1c8) and the listed 1500 and 2000 pass; 457 fails; unit 0xb fails even with a
            // width of 10.
            Assert.Equal((0, 0, 0, 1, 1), (EncoderPulses(0x1c8, 0xa), EncoderPulses(1500, 0), EncoderPulses(2000, 0), EncoderPulses(0x1c9, 0), EncoderPulses(10, 0xb)));
            // A unit the enum defines but the list leaves out (litres) is refused.
            Assert.Equal((0, 1), (Pulses(PulseUnit.M3), Pulses(PulseUnit.L)));
            // Event type 3 passes, 4 fails.
            Assert.Equal((0, 1), (Check(new OCTAVE_EVENT_TYPE { event_type = 3 }, e => V.SetEventType_Validate(MeterType.Octave, e), p => V.SetEventType_Validate(MeterType.Octave, p)),
                Check(new OCTAVE_EVENT_TYPE { event_type = 4 }, e => V.SetEventType_Validate(MeterType.Octave, e), p => V.SetEventType_Validate(MeterType.Octave, p))));
            // In l/s the alarm top is 2777.778 (10000 m3/h): 2778 fails, and so does a low alarm
            // of -1.
            Assert.Equal((0, 1, 1), (FlowAlarms(2777.778, 0), FlowAlarms(2778, 0), FlowAlarms(1, -1)));
            // A reverse flow limit of 0 passes; -1 fails.
            Assert.Equal((0, 1), (FlowLimits(0), FlowLimits(-1)));
            // Mode 3 with communication 0x17 passes; mode 4 or communication 0x18 fails.
            Assert.Equal((0, 1, 1), (Holiday(3, 0x17), Holiday(4, 0), Holiday(0, 0x18)));
            // With the other entries fixed, 0xC00 for level 2 passes and 0xBFF fails.
            Assert.Equal((0, 1), (Security(0xC00), Security(0xBFF)));
            // An empty level 3 password fails.
            Assert.Equal((0, 1), (Passwords("d"), Passwords("")));
            // Table 3 point index 23 passes and 24 fails; a size of 23 passes and 0 fails; an
            // extended size of 1 passes and 24 fails.
            Assert.Equal((0, 1), (Check(new TABLE3_POINT { Idx = 23 }, V.SetTable3Point_Validate, V.SetTable3Point_Validate), Check(new TABLE3_POINT { Idx = 24 }, V.SetTable3Point_Validate, V.SetTable3Point_Validate)));
            Assert.Equal((0, 1), (Check(new TABLE3_PARAM { size = 23 }, V.SetTable3Params_Validate, V.SetTable3Params_Validate), Check(new TABLE3_PARAM { size = 0 }, V.SetTable3Params_Validate, V.SetTable3Params_Validate)));
            Assert.Equal((0, 1), (Check(new TABLE3_EX_PARAM { size = 1 }, V.SetTable3ExtendedParams_Validate, V.SetTable3ExtendedParams_Validate), Check(new TABLE3_EX_PARAM { size = 24 }, V.SetTable3ExtendedParams_Validate, V.SetTable3ExtendedParams_Validate)));
        }

        [Fact]
        public void StructureChecks_PassEverythingWhileValidationIsSwitchedOff()
        {
            // Dispose sets the flag again afterwards, so switching it off here does not leak into
            // other tests.
            V.DisableValidation = true;

            // Values of the kind refused above both pass while the flag is set.
            Assert.Equal((0, 0), (Ticks(9, 9), Security(0)));
        }

        /// <summary>Each 4-20 mA field is checked against its own limit: narrowing one limit fails only its field.</summary>
        [Theory]
        [InlineData("min", 1, 0, 0, 0)]
        [InlineData("max", 0, 1, 0, 0)]
        [InlineData("min_Low", 0, 0, 1, 0)]
        [InlineData("min_High", 0, 0, 0, 1)]
        public void Set4_20mParams_ChecksEachFieldAgainstItsOwnLimit(string field, params int[] expected)
        {
            // Fetches the limit object from the static field named by the test data; narrowing it
            // changes what the validator reads, which is why finally puts 9999 back.
            var limit = (Limit<double>)typeof(WaterMeterLimits.Q4_20_PARAM_Limit).GetField(field).GetValue(null);
            int Run(Q4_20_PARAM q) => Check(q, V.Set4_20mParams_Validate, V.Set4_20mParams_Validate);
            // All four fields at the edges of the unnarrowed range pass before the limit is
            // changed.
            Assert.Equal(0, Run(new Q4_20_PARAM { min = -10000, max = 9999, min_Low = -10000, min_High = 9999 }));
            try
            {
                limit.Max = 5;
                // Each structure sets one field to 6 and leaves the rest at 0; 6 is above the
                // narrowed maximum of 5, so only the structure that sets the narrowed field fails.
                Assert.Equal(expected, new[]
                {
                    Run(new Q4_20_PARAM { min = 6 }), Run(new Q4_20_PARAM { max = 6 }), Run(new Q4_20_PARAM { min_Low = 6 }), Run(new Q4_20_PARAM { min_High = 6 })
                });
            }
            finally
            {
                limit.Max = 9999;
            }
        }

        /// <summary>Precision, the alternate timer and, for Allegro and Neptune, the display mode (Sonata's is not checked).</summary>
        [Theory]
        [InlineData(MeterType.Allegro, DisplayMode.M3, 5, 10, 0)]
        [InlineData(MeterType.Allegro, DisplayMode.ACC, 0, 0, 0)]
        [InlineData(MeterType.Allegro, DisplayMode.Forward, 0, 0, 1)]
        [InlineData(MeterType.Neptune, DisplayMode.NetSigned, 0, 0, 1)]
        [InlineData(MeterType.Sonata, DisplayMode.Forward, 0, 0, 0)]
        [InlineData(MeterType.Sonata, DisplayMode.M3, 6, 0, 1)]
        [InlineData(MeterType.Sonata, DisplayMode.M3, 0, 11, 1)]
        public void SetDisplayProperties_ChecksTheFamilysDisplayModes(MeterType family, DisplayMode mode, byte precision, byte timer, int expected)
        {
            var properties = new DISPL_PROP { displ_mode = (byte)mode, precision = precision, alt_mode_timer = timer };

            // Allegro accepts M3 and ACC but fails Forward, as does Neptune with NetSigned; Sonata
            // passes Forward but fails a precision of 6 or a timer of 11.
            Assert.Equal(expected, Check(properties, p => V.SetDisplayProperties_Validate(family, p), p => V.SetDisplayProperties_Validate(family, p)));
        }

        /// <summary>Allegro and Neptune take only defined output types; other families are not checked.</summary>
        [Theory]
        [InlineData(MeterType.Allegro, SonataOutputType.Q4_20, 0)]
        [InlineData(MeterType.Allegro, (SonataOutputType)99, 1)]
        [InlineData(MeterType.Neptune, (SonataOutputType)99, 1)]
        [InlineData(MeterType.Sonata, SonataOutputType.QMOD, 0)]
        [InlineData(MeterType.Sonata, SonataOutputType.LORA, 1)]
        [InlineData(MeterType.Octave, (SonataOutputType)99, 0)]
        public void SetCommMode_ChecksTheOutputTypeOfAllegroAndSonataFamilies(MeterType family, SonataOutputType mode, int expected)
        {
            // An unknown type 99 fails for Allegro and Neptune and passes for Octave; for Sonata,
            // QMOD passes and LORA fails.
            Assert.Equal(expected, Check(new COMM_MODE { mode = (uint)mode }, c => V.SetCommMode_Validate(family, c), p => V.SetCommMode_Validate(family, p)));
        }

        /// <summary>The transmit interval, the display resolution and units, and alarm bits within the mask 0x80AF.</summary>
        [Theory]
        [InlineData(60, AllegroResolutionDisplay.Point3Zero1, 0x80AF, 0)]
        [InlineData(0, AllegroResolutionDisplay.One, 0x80AF, 1)]
        [InlineData(60, (AllegroResolutionDisplay)0, 0x80AF, 1)]
        [InlineData(60, AllegroResolutionDisplay.TenThousand, 0xAF, 0)]
        public void SetAllegroConfig_ChecksIntervalResolutionAndAlarms(ushort interval, AllegroResolutionDisplay resolution, ushort alarms, int expected)
        {
            // Starts from an all-default configuration and sets only the three fields under test.
            var config = new ALLEGRO_CONFIG();
            config.sonata_config.txIntervalInSeconds = interval;
            config.sonata_config.uAlarmEnable = alarms;
            config.common_config.DisplayResolution = (byte)resolution;

            // An interval of 0 or a resolution of 0 fails; alarm bits 0xAF alone pass, as does the
            // full mask.
            Assert.Equal(expected, Check(config, V.SetAllegroConfig_Validate, V.SetAllegroConfig_Validate));
        }

        /// <summary>The calibration date is ddMMyy (a leading zero restored); the clock's date must exist.</summary>
        [Fact]
        public void DateChecks_RejectDaysThatDoNotExist()
        {
            // Builds a clock structure with only the date part filled.
            int Rtc(byte weekDay, byte day, byte month, byte year) =>
                Check(new RTC_DATE_TIME { RTC_DATE_Struct = new RTC_DATE { RTC_WeekDay = weekDay, RTC_Date = day, RTC_Month = month, RTC_Year = year } }, V.SetRTCDataTime_Validate, V.SetRTCDataTime_Validate);

            // 50324 is read as 050324, 5 March 2024, and passes; 311224 passes; 310224 is 31
            // February and fails; 1234 becomes 001234, day 00, and fails.
            Assert.Equal((0, 0, 1, 1), (CalibDate(50324), CalibDate(311224), CalibDate(310224), CalibDate(1234)));
            // 29 February 2024 passes with weekday 4; 29 February 2023, 31 April, month 13,
            // weekday 0 and day 0 each fail.
            Assert.Equal((0, 1, 1, 1, 1, 1), (Rtc(4, 29, 2, 24), Rtc(3, 29, 2, 23), Rtc(1, 31, 4, 24), Rtc(1, 1, 13, 24), Rtc(0, 1, 1, 24), Rtc(1, 0, 1, 24)));
        }
    }
}

/*
 * Tests that read the static limits and option lists of WaterMeterLimits, OctaveMeterLimits and
 * the Octave, Sonata and Allegro validation managers, and probe them with Check, which places a
 * value Below, In, Above or Out. Most tests take a limit or list for a meter family, LCD type,
 * holiday mode or display unit and compare it with values picked at the edges of its range. One
 * test first connects through MeterSession and signs in, because the connection info it sets is
 * static and is read back through each manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.Tests.Communication;
using Octave.Tests.WaterMeter;
using Octave.WaterMeter.MeterLogic.DataObjects;
using WaterMeter.Validation;
using WaterMeter.Validation.Limits;
using Xunit;

namespace Octave.Tests.Validation
{
    /// <summary>The limits and option lists of WaterMeterLimits and the Octave, Sonata and Allegro validation managers.</summary>
    public class ValidationLimitsTests
    {
        /// <summary>
        /// Lists every value of an enum in declaration order, so expected lists can be written as
        /// "all but" a few members.
        /// </summary>
        private static IEnumerable<T> All<T>() => Enum.GetValues(typeof(T)).Cast<T>();

        [Fact]
        public void SetConnectionInfo_SharesTheSignedInLevelAndVersionWithEveryManager()
        {
            // The session must be connected before AuthenticateUser can use Meter.Connection.
            MeterSession.Connect();
            // Collects the status and the authentication parameters from the callback as one
            // tuple.
            var parameters = MeterSession.First<(ResponseStatus, Octave.Communication.Service.Delegates.AuthenticateParameters)>(done =>
                Meter.Service.AuthenticateUser(new List<string> { "admin2" }, Meter.Connection, (t, s, p) => done((s, p))));
            var (level, version) = (parameters.Item2.SecurityLevel.SecLevel, parameters.Item2.DeviceVersion);

            ValidationMananer.SetConnectionInfo(level, version.Major, version.Minor, version.Build);

            // Reading the level from Sonata, the major from Allegro, the minor from Octave and the
            // build from ValidationMananer shows that one call sets the values seen through every
            // manager.
            Assert.Equal((2, 4, 17, 0), (SonataValidationManager.UserLevel, AllegroValidationManager.Major, OctaveValidationManager.Minor, ValidationMananer.Build));
        }

        [Theory]
        [InlineData(1, LimitResult.Below)]
        [InlineData(2, LimitResult.In)]
        [InlineData(0x1c8, LimitResult.In)]
        [InlineData(0x1c9, LimitResult.Above)]
        [InlineData(1500, LimitResult.In)]
        public void Limit_Check_PlacesAValueAgainstTheRange_AndLetsListedValuesIn(ushort width, LimitResult expected)
        {
            // Sonata's encoder pulse width limit: a range plus a list of extra values accepted
            // outside it.
            var limit = WaterMeterLimits.Get_ENCODER_PULSES_Limit(MeterType.Sonata).ushPulseWidth;

            // 0x1c8 is 456, the range's top, and passes; 0x1c9 (457) is Above; 1500 passes
            // although it is above 456, because it is listed.
            Assert.Equal(expected, limit.Check(width));
            // ToString writes the range first, then the listed values.
            Assert.Equal("[2 - 456, 1500, 2000]", limit.ToString());
        }

        /// <summary>All four 4-20 mA limits, in both copies, take -10000 to 9999.</summary>
        [Fact]
        public void Q4_20Limits_TakeMinus10000To9999()
        {
            // Eight limits: the four Q4_20 fields of WaterMeterLimits and the four of
            // OctaveMeterLimits.
            var limits = new[]
            {
                WaterMeterLimits.Q4_20_PARAM_Limit.min, WaterMeterLimits.Q4_20_PARAM_Limit.max, WaterMeterLimits.Q4_20_PARAM_Limit.min_Low,
                WaterMeterLimits.Q4_20_PARAM_Limit.min_High, OctaveMeterLimits.GetQ4_20_PARAM_Limit.MinLimit, OctaveMeterLimits.GetQ4_20_PARAM_Limit.MaxLimit,
                OctaveMeterLimits.GetQ4_20_PARAM_Limit.MinLowLimit, OctaveMeterLimits.GetQ4_20_PARAM_Limit.MinHighLimit
            };

            // Both ends are inclusive: -10000 and 9999 are In, one step beyond either end is out.
            Assert.All(limits, l => Assert.Equal(new[] { LimitResult.Below, LimitResult.In, LimitResult.In, LimitResult.Above },
                new[] { -10001d, -10000d, 9999d, 10000d }.Select(l.Check).ToArray()));
        }

        /// <summary>Flow limits and flow alarms run up to 10000 m3/h in the display unit, to three decimals.</summary>
        [Theory]
        [InlineData(DisplayUnit.FlowRateM3HVolumem3, 10000)]
        [InlineData(DisplayUnit.FlowRateltSVolumem3, 2777.778)]
        [InlineData(DisplayUnit.FlowRateGPMVolumeGal, 44028.675)]
        [InlineData(DisplayUnit.FlowRateLtHVolumeL, 10000000)]
        public void FlowLimits_Reach10000CubicMetresPerHourInTheDisplayUnit(DisplayUnit unit, double max)
        {
            // Each maximum is 10000 m3/h in the given unit: 10000 / 3.6 = 2777.778 l/s and 10000 ×
            // 1000 = 10,000,000 l/h; the minimum is always 0.
            Assert.Equal((0d, max), (WaterMeterLimits.GetFlowLimits(MeterType.Octave, unit).Min, WaterMeterLimits.GetFlowLimits(MeterType.Octave, unit).Max));
            // Sonata's high flow alarm limit has the same maximum as Octave's flow limits.
            Assert.Equal(max, WaterMeterLimits.GetFlowAlarmHighLimit(MeterType.Sonata, unit).Max);
        }

        [Theory]
        [InlineData(LCDType.Type_4_Digit_LCD, 3)]
        [InlineData(LCDType.Type_7_Digit_LCD, 5)]
        [InlineData(LCDType.Alpha, 5)]
        public void AccumulatorPrecision_StopsAtThreeDecimalsOnAFourDigitLcd(LCDType lcd, byte max)
        {
            // A 4-digit LCD caps the precision at 3, the 7-digit and alphanumeric LCDs at 5.
            Assert.Equal(max, WaterMeterLimits.GetAccumulatorPrecisionLimit(MeterType.Allegro, lcd).Max);
        }

        /// <summary>
        /// Supplies every HolidayMode, so the display unit test runs once per mode.
        /// </summary>
        public static TheoryData<HolidayMode> HolidayModes()
        {
            var data = new TheoryData<HolidayMode>();
            foreach (var mode in All<HolidayMode>()) data.Add(mode);
            return data;
        }

        /// <summary>Octave's two copies of the rule agree; test modes offer m3 and MBTU, other modes all but the BTU units.</summary>
        [Theory]
        [MemberData(nameof(HolidayModes))]
        public void OctaveDisplayUnits_BothCopiesGiveTheSameList(HolidayMode mode)
        {
            var units = OctaveValidationManager.GetDisplayUnits(mode).ToArray();
            // TEST and NORMAL_TEST are the two test modes.
            var test = mode == HolidayMode.TEST || mode == HolidayMode.NORMAL_TEST;

            // OctaveValidationManager and OctaveMeterLimits must give the same list, order
            // included.
            Assert.Equal(OctaveMeterLimits.GetDisplayUnits(mode).ToArray(), units);
            Assert.Equal(test ? new[] { DisplayUnit.FlowRateM3HVolumem3, DisplayUnit.MBTU }
                : All<DisplayUnit>().Except(new[] { DisplayUnit.MBTU, DisplayUnit.KBTU, DisplayUnit.MkBTU_J }).ToArray(), units);
            var fixedMode = mode == HolidayMode.En_FixedFlow || mode == HolidayMode.En_FixedReadingOnLcd;
            // WaterMeterLimits' user-level list: the two fixed modes offer only m3/h and
            // SEPERATOR_B; every other mode offers all units but SEPERATOR_B, PERCENT and mA.
            Assert.Equal(fixedMode ? new[] { DisplayUnit.FlowRateM3HVolumem3, DisplayUnit.SEPERATOR_B }
                : All<DisplayUnit>().Except(new[] { DisplayUnit.SEPERATOR_B, DisplayUnit.PERCENT, DisplayUnit.mA }).ToArray(),
                WaterMeterLimits.GetOctaveDisplayUnits(SecLevel.User, mode).ToArray());
        }

        /// <summary>
        /// Sonata and Allegro drop the 3-digit and Gcal/GBTU units; test modes drop the energy units, the Allegro-Sonata
        /// LCD the kBTU ones; Allegro never offers MBTU.
        /// </summary>
        [Theory]
        [InlineData(MeterType.Sonata, LCDType.Alpha, HolidayMode.Off, "MBTU KBTU Kwh", "Gcal GBTU Usgal_3")]
        [InlineData(MeterType.Sonata, LCDType.Alpha, HolidayMode.TEST, "MBTU", "KBTU Kwh Mwh GJ")]
        [InlineData(MeterType.Sonata, LCDType.ALLEGRO_SONATA, HolidayMode.Off, "MBTU Kwh", "KBTU MkBTU_J")]
        [InlineData(MeterType.Allegro, LCDType.Alpha, HolidayMode.Off, "Kwh", "MBTU KBTU Gcal Igal_3")]
        [InlineData(MeterType.Allegro, LCDType.Alpha, HolidayMode.NORMAL_TEST, "N_m3", "Kwh MBTU")]
        public void SonataAndAllegroDisplayUnits_FollowTheLcdAndHolidayMode(MeterType family, LCDType lcd, HolidayMode mode, string offered, string left)
        {
            // Picks the manager by family; only Sonata and Allegro appear in the data.
            var units = family == MeterType.Sonata ? SonataValidationManager.GetDisplayUnits(lcd, mode) : AllegroValidationManager.GetDisplayUnits(lcd, mode);

            // Unit names are parsed with Enum.Parse, so a name not in DisplayUnit throws rather
            // than failing the assertion.
            Assert.All(offered.Split(' '), u => Assert.Contains((DisplayUnit)Enum.Parse(typeof(DisplayUnit), u), units));
            Assert.All(left.Split(' '), u => Assert.DoesNotContain((DisplayUnit)Enum.Parse(typeof(DisplayUnit), u), units));
        }

        /// <summary>WaterMeterLimits' lists: Sonata keeps PERCENT and mA unless a fixed mode or the 7-digit LCD drops them; Allegro never offers them.</summary>
        [Theory]
        [InlineData(MeterType.Sonata, LCDType.Alpha, HolidayMode.Off, true)]
        [InlineData(MeterType.Sonata, LCDType.Type_7_Digit_LCD, HolidayMode.Off, false)]
        [InlineData(MeterType.Sonata, LCDType.Alpha, HolidayMode.En_FixedFlow, false)]
        [InlineData(MeterType.Allegro, LCDType.Alpha, HolidayMode.Off, false)]
        public void WaterMeterLimitsDisplayUnits_OfferPercentAndMilliampsOnlyWhereTheDisplayCanShowThem(MeterType family, LCDType lcd, HolidayMode mode, bool offered)
        {
            // Both lists are asked for at the User security level.
            var units = family == MeterType.Sonata ? WaterMeterLimits.GetSonataDisplayUnits(lcd, SecLevel.User, mode) : WaterMeterLimits.GetAllegroDisplayUnits(lcd, SecLevel.User, mode);

            // Counts as offered only when both PERCENT and mA are in the list.
            Assert.Equal(offered, units.Contains(DisplayUnit.PERCENT) && units.Contains(DisplayUnit.mA));
            Assert.DoesNotContain(DisplayUnit.Rsvd1, units);
            Assert.Equal(mode != HolidayMode.En_FixedFlow, units.Contains(DisplayUnit.I));
        }

        [Fact]
        public void SonataOptionLists_LeaveOutTheUnsupportedChoices()
        {
            // Every pulse one mode except None, in enum order.
            Assert.Equal(All<PulseOneMode>().Where(m => m != PulseOneMode.None).ToArray(), SonataValidationManager.GetPulseOneModeValues().ToArray());
            // Every pulse unit except litres and the two small cubic metre units.
            Assert.Equal(All<PulseUnit>().Except(new[] { PulseUnit.L, PulseUnit.LIT, PulseUnit._0_01m3, PulseUnit._0_001m3 }).ToArray(), SonataValidationManager.GetPulseUnitValues().ToArray());
            // Pulse two width runs from above 0 to 450; 1500 and 2000 pass as listed values.
            Assert.Equal(new[] { LimitResult.Below, LimitResult.In, LimitResult.Above, LimitResult.In, LimitResult.In },
                new ushort[] { 0, 450, 451, 1500, 2000 }.Select(w => SonataValidationManager.PulseTwoWidthLimit.Check(w)).ToArray());
        }

        /// <summary>The shared Allegro alarm mask is 0x80AF and any of its bits may be set; GetAlarms builds its limit from 0xAF.</summary>
        [Fact]
        public void AllegroAlarms_MayUseAnyBitsOfTheMask()
        {
            // 0x80AF (the whole mask) and 0x0005 (a subset) are In; 0x0100 has a bit outside the
            // mask and is Out.
            Assert.Equal(new[] { LimitResult.In, LimitResult.In, LimitResult.Out }, new ushort[] { 0x80AF, 0x0005, 0x0100 }.Select(AllegroValidationManager.Alarms.Check).ToArray());
            // GetAlarms' limit is built from 0xAF, so 0x80AF is Out there, its 0x8000 bit not
            // being allowed.
            Assert.Equal((LimitResult.In, LimitResult.Out), (new AllegroValidationManager().GetAlarms().Check(0xAF), new AllegroValidationManager().GetAlarms().Check(0x80AF)));
            // Allegro offers only these two display modes, in this order.
            Assert.Equal(new[] { DisplayMode.M3, DisplayMode.ACC }, AllegroValidationManager.DisplayModes.ToArray());
        }
    }
}

/*
 * Checks the meter's unit arithmetic against fixed numbers. It covers display units split into
 * flow and volume units and joined back, and values converted from m3/h and m3. It also covers the
 * longest pulse width an output allows for a flow, a resolution and a firmware version, the long
 * widths offered at low flow, the resolutions valid at a high flow, and BCD bytes. Every test
 * calls static helpers only, with no meter connection.
 */
using System;
using System.Linq;
using Octave.WaterMeter.MeterLogic.Converters;
using Octave.WaterMeter.MeterLogic.DataObjects;
using Octave.WaterMeter.MeterLogic.Pulses;
using Xunit;

namespace Octave.Tests.WaterMeter
{
    /// <summary>Unit conversion (UnitsConverter), pulse widths and resolutions (PulsesHelper) and BCD.</summary>
    public class UnitsTests
    {
        /// <summary>
        /// Takes every DisplayUnit whose numeric value is at most FlowRateLtSVolumeL, so the set
        /// depends on the enum's declaration order; a unit declared after it is not tested here.
        /// </summary>
        public static TheoryData<DisplayUnit> FlowAndVolumeUnits()
        {
            var data = new TheoryData<DisplayUnit>();
            foreach (var unit in Enum.GetValues(typeof(DisplayUnit)).Cast<DisplayUnit>().Where(u => u <= DisplayUnit.FlowRateLtSVolumeL)) data.Add(unit);
            return data;
        }

        [Theory]
        [MemberData(nameof(FlowAndVolumeUnits))]
        public void ToDisplayUnit_JoinsTheFlowAndVolumeUnitsItIsSplitInto(DisplayUnit unit)
        {
            // Splitting a unit into its flow and volume parts and joining them again must give the
            // same unit, which also means no two of these units may map to the same pair.
            Assert.Equal(unit, UnitsConverter.ToDisplayUnit(UnitsConverter.FlowRateUnitsFromDisplayUnits(unit), UnitsConverter.VolumeUnitsFromDisplayUnits(unit)));
        }

        [Fact]
        public void ToDisplayUnit_FallsBackToCubicMetresForAPairWithoutADisplayUnit()
        {
            Assert.Equal(DisplayUnit.FlowRateM3HVolumem3, UnitsConverter.ToDisplayUnit(FlowUnit.GalMin, ModulVolumeUnit.M3));
        }

        /// <summary>Flow from m3/h and volume from m3 into the display unit; units past the tables give 0.</summary>
        [Theory]
        [InlineData(DisplayUnit.FlowRateM3HVolumem3, 7.2, 1)]
        [InlineData(DisplayUnit.FlowRateltSVolumem3, 2, 1)]
        [InlineData(DisplayUnit.FlowRateGPMVolumeGal, 31.7006, 264.1721)]
        [InlineData(DisplayUnit.FlowRateGPMVolumeAF, 31.7006, 0.000811)]
        [InlineData(DisplayUnit.FlowRateLtHVolumeL, 7200, 1000)]
        [InlineData(DisplayUnit.FlowRateBPMVolumeBarrel, 0.7548, 6.2898)]
        [InlineData(DisplayUnit.Kwh, 0, 0)]
        public void FromMeterHour_AndFromMeterCubicHour_ConvertIntoTheDisplayUnit(DisplayUnit unit, double flow, double volume)
        {
            // 7.2 m3/h is 7200 l/h and 2 l/s (7.2 × 1000 / 3600); the last argument compares to 4
            // decimal places, so the expected gallon and barrel figures are rounded.
            Assert.Equal(flow, UnitsConverter.FromMeterHour(unit, 7.2), 4);
            // 1 m3 is 1000 l; Kwh lies outside the conversion tables, so both calls give 0 for it.
            Assert.Equal(volume, UnitsConverter.FromMeterCubicHour(unit, 1), 4);
        }

        /// <summary>
        /// Width = budget / pulses per second (rounded up) / 2, at most 450 ms: 900 ms, but 850 ms on 4.2.26 and
        /// 4.2.29-4.2.94, where a width of 425 is reported as 450.
        /// </summary>
        [Theory]
        [InlineData(36, Resolution.Point1Zero1, 4, 17, 0, 450)]
        [InlineData(36, Resolution.Point2Zero1, 4, 17, 0, 45)]
        [InlineData(40, Resolution.Point2Zero1, 4, 17, 0, 37)]
        [InlineData(36, Resolution.Point2Zero1, 4, 2, 26, 42)]
        [InlineData(36, Resolution.Point1Zero1, 4, 2, 30, 450)]
        [InlineData(36, Resolution.Point1Zero1, 4, 2, 26, 425)]
        public void GetMaxPulseWidth_FitsAPulseAndItsPauseIntoTheFirmwaresBudget(double flow, Resolution resolution, int major, int minor, int build, int width)
        {
            var version = new DeviceVersion { Major = major, Minor = minor, Build = build };

            // At 36 m3/h, 0.01 m3 flows each second, and 45 = 900 / 10 / 2 shows that resolution
            // gives 10 pulses per second. At 40 m3/h the rate is 11.1, rounded up to 12, and 900 /
            // 12 / 2 = 37.5 is asserted as 37. Build 4.2.26 uses 850: 850 / 10 / 2 = 42.5 gives
            // 42. There the coarse resolution stops at 425, which 4.2.30 reports as 450.
            Assert.Equal(width, PulsesHelper.GetMaxPulseWidth(DisplayUnit.FlowRateM3HVolumem3, flow, PulseUnit.M3, resolution, version));
        }

        /// <summary>The flow and pulse units scale the rate; module outputs have a 700 ms budget.</summary>
        [Fact]
        public void PulseWidths_FollowTheUnits_AndTheModuleBudget()
        {
            Assert.Equal(16, PulsesHelper.GetMaxPulseWidth(DisplayUnit.FlowRateM3HVolumem3, 36, PulseUnit.Gal, Resolution.Point1));
            // 10 l/s equals 36 m3/h, so this gives the same 45 ms as the 36 m3/h case above.
            Assert.Equal(45, PulsesHelper.GetMaxPulseWidth(DisplayUnit.FlowRateltSVolumem3, 10, PulseUnit.M3, Resolution.Point2Zero1));
            // The ModulVolumeUnit overload uses the 700 ms module budget: 700 / 10 / 2 = 35 at the
            // same 10 pulses per second.
            Assert.Equal(35, PulsesHelper.GetMaxPulseWidth(DisplayUnit.FlowRateM3HVolumem3, 36, ModulVolumeUnit.M3, Resolution.Point2Zero1));
            Assert.Equal(35, PulsesHelper.GetModbusMbusMaxPulseWidth(DisplayUnit.FlowRateM3HVolumem3, 36, ModulVolumeUnit.M3, Resolution.Point2Zero1));
        }

        /// <summary>1500 and 2000 ms are offered only while a pulse and its pause fit one period.</summary>
        [Theory]
        [InlineData(0.36, new ushort[] { 1500, 2000 })]
        [InlineData(1.08, new ushort[] { 1500 })]
        [InlineData(3.6, new ushort[0])]
        public void GetExtraPulseValues_OffersTheLongWidthsAtLowRates(double flow, ushort[] widths)
        {
            // Scaled from the 10 pulses per second at 36 m3/h, 3.6 m3/h gives a 1000 ms period,
            // where no width plus an equal pause fits. 1.08 gives about 3333 ms, where only 1500 +
            // 1500 fits. 0.36 gives 10000 ms, where both widths fit.
            Assert.Equal(widths, PulsesHelper.GetExtraPulseValues(DisplayUnit.FlowRateM3HVolumem3, flow, PulseUnit.M3, Resolution.Point2Zero1));
        }

        /// <summary>At 3600 m3/h a resolution is offered when its width reaches the output's minimum (1 ms, or 10 ms for 4-20).</summary>
        [Fact]
        public void ValidPulseResolutions_StartWhereTheMinimumWidthStillFits()
        {
            Assert.Equal(Resolution.Point1Zero1, PulsesHelper.GetValidPulseResolution(DisplayUnit.FlowRateM3HVolumem3, 3600, PulseUnit.M3).First());
            // The 4-20 output needs at least 10 ms instead of 1 ms, so its list of valid
            // resolutions starts at a different entry at the same flow.
            Assert.Equal(Resolution.Point1, PulsesHelper.GetValid4_20PulseResolution(DisplayUnit.FlowRateM3HVolumem3, 3600, PulseUnit.M3).First());
            Assert.Equal(Resolution.TenThousand, PulsesHelper.GetValidPulseResolution(DisplayUnit.FlowRateM3HVolumem3, 3600, PulseUnit.M3).Last());
        }

        [Theory]
        [InlineData(0x00, 0)]
        [InlineData(0x59, 59)]
        [InlineData(0x99, 99)]
        public void BCDConverter_ConvertsBothWays(byte bcd, byte value)
        {
            // Each nibble holds one decimal digit: 0x59 is 5 × 10 + 9 = 59, and ToBCD must invert
            // it.
            Assert.Equal(value, BCDConverter.FromBCD(bcd));
            Assert.Equal(bcd, BCDConverter.ToBCD(value));
        }
    }
}

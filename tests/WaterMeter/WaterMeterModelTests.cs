/*
 * Exercises the kernel's meter model against a connected meter. Values set on the model are saved
 * and read back after reconnecting, and the firmware major version decides which meter family and
 * which family settings the model uses. A missing settings DTO leaves the model's value alone, and
 * settings objects copy without sharing state and compare by value. Tests that change the firmware
 * restore 4.17.0 by reconnecting with the default check, because the meter keeps its firmware
 * between tests.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.DataTypes.Lora;
using Octave.Communication.OctaveComm.Adapter.DataTypes.Sonata;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.WaterMeter.MeterLogic.DataObjects;
using Octave.WaterMeter.MeterLogic.DataObjects.Lora;
using Octave.WaterMeter.MeterLogic.DataObjects.Sonata;
using Xunit;

namespace Octave.Tests.WaterMeter
{
    /// <summary>The meter model (WaterMeter as WaterMeterModule binds it) over what 008 reads and writes.</summary>
    public class WaterMeterModelTests
    {
        [Fact]
        public void UpdateMeterConfiguration_LoadsTheMeter_AndGetMeterConfigurationWritesTheModelBack()
        {
            // Connect first brings the meter back to firmware 4.17.0 when needed, so the model is
            // loaded as the major-4 family before any value is set.
            var meter = MeterSession.Connect();
            Assert.Equal("0000000000012345", meter.DeviceID.FirstMeterID);
            meter.FlowAlarm.High = 12.5;
            meter.FlowAlarm.Low = 0.75;
            meter.Geometry.Length = 0.2;
            meter.Geometry.Diameter = 0.04;
            meter.CalibrationParametersMCU.DSOS = 0.25;
            meter.CalibrationParametersMCU.DZC = -0.125;
            meter.DisplayProperties.Precision = 3;

            // Save writes the whole model through GetMeterConfiguration. Reconnecting then
            // rebuilds the model from what the meter returns, so each assertion below proves a
            // round trip and not only the in-memory edit.
            Assert.Equal(ResponseStatus.Success, MeterSession.Save(meter));
            meter = MeterSession.Connect();

            Assert.Equal(MeterType.Octave, meter.MeterType);
            Assert.Equal((12.5, 0.75), (meter.FlowAlarm.High, meter.FlowAlarm.Low));
            Assert.Equal((0.2, 0.04), (meter.Geometry.Length, meter.Geometry.Diameter));
            Assert.Equal((0.25, -0.125), (meter.CalibrationParametersMCU.DSOS, meter.CalibrationParametersMCU.DZC));
            Assert.Equal(3, meter.DisplayProperties.Precision);
        }

        /// <summary>The firmware's major version picks the family the model loads, and the family's settings it writes back.</summary>
        [Theory]
        [InlineData(4, MeterType.Octave)]
        [InlineData(5, MeterType.Sonata)]
        [InlineData(6, MeterType.Allegro)]
        public void MeterFamily_FollowsTheFirmwareMajorVersion_InBothDirections(byte major, MeterType family)
        {
            // The finally block reconnects with the default firmware check, which flashes 4.17.0
            // again, so a failed assertion does not leave the meter on another family for later
            // tests.
            try
            {
                MeterSession.Connect();
                Assert.True(MeterSession.UpdateFirmware(MeterSession.FirmwareFile(major, 17, 0)));
                // octave: false keeps Connect from flashing 4.17.0 straight back over the image
                // just written.
                var meter = MeterSession.Connect(octave: false);

                Assert.Equal(family, meter.MeterType);
                meter.GetMeterConfiguration(out var configuration, out _);
                // Exactly one family's configuration DTO is filled, and pulse parameters are
                // written for every family except Allegro.
                Assert.Equal(family == MeterType.Octave, configuration.AsicConfigurationSetDTO != null);
                Assert.Equal(family == MeterType.Sonata, configuration.A3GConfigurationDTO != null);
                Assert.Equal(family == MeterType.Allegro, configuration.AllegroConfigDTO != null);
                Assert.Equal(family != MeterType.Allegro, configuration.PulseParametersDTO != null);
                // The family-specific configuration must also be accepted when written back to the
                // meter.
                Assert.Equal(ResponseStatus.Success, MeterSession.Save(meter));
            }
            finally
            {
                MeterSession.Connect();
            }
        }

        [Fact]
        public void UpdateMeterConfiguration_KeepsASettingWhoseDtoIsMissing()
        {
            var meter = MeterSession.Connect();
            // LastConfiguration is the DTO the last Connect loaded. With its FlowAlarmDTO cleared,
            // reloading must skip the flow alarm but still overwrite the geometry edit.
            var configuration = MeterSession.LastConfiguration;
            meter.FlowAlarm.High = 99;
            meter.Geometry.Length = 99;
            configuration.FlowAlarmDTO = null;

            meter.UpdateMeterConfiguration(configuration, MeterSession.LastFunctions);

            // High keeps the edit because no DTO came for it; Length is reset to the value the
            // geometry DTO carries.
            Assert.Equal(99, meter.FlowAlarm.High);
            Assert.Equal(configuration.GeometryDTO.Length, meter.Geometry.Length);
        }

        /// <summary>An Allegro configuration writes back the operation mode it read, and a changed resolution counts as a change.</summary>
        [Fact]
        public void AllegroCommonConfig_WritesBackWhatItRead_AndSeesAResolutionChange()
        {
            var read = AllegroCommonConfig.From(new AllegroCommonConfigDTO { amr_factor = 3, operationMode = 2, SelfActivationOnOff = 1 });
            // The copy constructor takes every value of read, and the initializer then changes
            // only the resolution, so NotEquals must notice that single field.
            var changed = new AllegroCommonConfig(read) { AllegroResolution = AllegroResolutionDisplay.One };

            Assert.Equal(((byte)2, (byte)1), (read.ToDTO().operationMode, read.ToDTO().SelfActivationOnOff));
            Assert.True(AllegroCommonConfig.NotEquals(read, changed));
        }

        /// <summary>A LoRa time stamp gives its zone offset, counted in quarter hours, in minutes; a copy keeps daylight saving and validity.</summary>
        [Fact]
        public void LoraTimeStamp_GivesItsOffsetInMinutes_AndACopyKeepsDaylightAndValidity()
        {
            // TimeZoneOffset counts quarter hours: 8 × 15 = 120 minutes; DST true becomes
            // LoraDayLightMode.Enable on the copy.
            var stamp = new LoraRTCDateTime(new LoraTimeStampDTO(true) { Day = 14, Month = 12, Year = 26, WeekDay = 1, Hour = 10, DST = true, TimeZoneOffset = 8 });
            var copy = new LoraRTCDateTime(stamp);

            Assert.Equal(120, stamp.TimeZoneOffsetInMinutes);
            Assert.Equal((LoraDayLightMode.Enable, true), (copy.DayLight, copy.IsValid));
        }

        /// <summary>The screens take a copy before an edit and write a group only when it differs: copies share nothing, and equal values compare equal.</summary>
        [Fact]
        public void Copies_AreIndependent_AndSettingsCompareByValue()
        {
            var histogram = CzHistogramItem.From(new CzTmDistStrDTO { iniWeekMask = 1, endWeekMask = 2, iniMonthMask = 4 });
            var histogramCopy = new CzHistogramItem(histogram);
            // Both flags are false on the original and set only on the copy; they would show up on
            // the original if the copy shared its arrays.
            histogramCopy.InitWeekDay[1] = histogramCopy.Months[0] = true;
            Assert.True(CzHistogramItem.NotEquals(histogram, histogramCopy));
            Assert.False(histogram.InitWeekDay[1] || histogram.Months[0]);

            // The local function builds a new DTO on each call, so equality is checked between
            // objects built separately rather than between references to one DTO.
            MainHostConfigDTO Host() => new MainHostConfigDTO { MesUnits = 2, mainExtraHostConfigurationDTO = new MainExtraHostConfigurationDTO { amr_factor = 3 } };
            var host = new MainHostCfg(Host());
            var hostCopy = new MainHostCfg(host);
            Assert.True(MainHostCfg.Equals(host, new MainHostCfg(Host())) && MainHostCfg.Equals(host, hostCopy));
            // Changing the nested extra configuration after copying must make the pair unequal, so
            // the copy holds its own nested object.
            host.MainExtraHostConfiguration.amr_factor = 4;
            Assert.True(MainHostCfg.NotEquals(host, hostCopy));

            var allegro = new AllegroConfiguration(new AllegroConfigDTO { allegroConfigTypeDTO = new AllegroConfigTypeDTO(), allegroMBPartConfTypeDTO = new AllegroMBPartConfigDTO(), allegroCommonConfTypeDTO = new AllegroCommonConfigDTO() });
            Assert.False(AllegroConfiguration.NotEquals(allegro, new AllegroConfiguration(allegro)));

            var oms = new LoraOMSParams(new LoraOMSParamsDTO { OMSID = "0102" });
            // An unchanged copy compares equal, and changing one identifier on a copy makes the
            // pair differ.
            Assert.Equal((false, true), (LoraOMSParams.NotEquals(oms, new LoraOMSParams(oms)), LoraOMSParams.NotEquals(oms, new LoraOMSParams(oms) { OMDId = "0103" })));

            LoraTimeStampDTO Stamp() => new LoraTimeStampDTO(true) { Day = 14, Month = 12, Year = 26, WeekDay = 1, Hour = 10 };
            Assert.True(LoraRTCDateTime.Equals(new LoraRTCDateTime(Stamp()), new LoraRTCDateTime(Stamp())));

            var tamper = new AlarmCfgTamperParams(new AlarmCfgTamperParamsDTO { usThresholdAngle = 30 });
            Assert.False(AlarmCfgTamperParams.NotEquals(tamper, new AlarmCfgTamperParams(tamper)));
        }
    }
}

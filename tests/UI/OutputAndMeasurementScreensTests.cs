/*
 * Output settings are written through the MeterServiceManager calls the output screens use, for
 * three meters chosen by firmware major (4 is Octave, 5 is Sonata, 6 is Allegro). The model is
 * then cleared or replaced and read back with the matching Get call. Measurement parameters are
 * saved on their screen and compared on a reread screen, using Save, Reread and OnMeter from
 * SettingsScreensTests. The ACAM test sets the chip type directly on the device before connecting
 * and sets it back in a finally block.
 */
using System;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Wrapper;
using Octave.Communication.OctaveComm.Wrapper.Structs;
using Octave.UI.OctaveService.Enums;
using Octave.UI.ViewModel.ContentViewModels;
using Octave.WaterMeter.MeterLogic;
using Octave.WaterMeter.MeterLogic.DataObjects;
using Xunit;
using static Octave.Tests.UI.SettingsScreensTests;

namespace Octave.Tests.UI
{
    // Output settings (the three output screens hold WPF event-argument commands, so Mono
    // can't make them: the MeterServiceManager calls their SaveChanges and RevertChanges make are run here) and the
    // measurement parameters screen, with its ACAM registers on a Sonata with an ACAM chip.
    public class OutputAndMeasurementScreensTests
    {
        /// <summary>Runs on the UI thread and waits for the device calls it started.</summary>
        private static void Call(Action call)
        {
            // The call runs on the UI thread, and Settle then waits for the device work it
            // started.
            Ui.Run(call);
            Ui.Settle();
        }

        /// <summary>Edits the pulses, the encoder and (Octave) the 4-20 mA output; width 0 forgets them again.</summary>
        private static void Edit(IWaterMeter meter, ushort width)
        {
            // Every value is derived from width, so writing 50 and then editing with 0 changes
            // every field. With 50, the second width is 100, the serial is "AMR50", the digits are
            // 5 (50 / 10) and the Octave maximum is 250. With 0, every field returns to None/M3, 0
            // or "AMR0".
            var pulses = meter.PulseParameters;
            var encoder = meter.EncoderInterface.EncoderConfigParams.EncoderConfiguration;
            pulses.Units = width == 0 ? PulseUnit.M3 : PulseUnit.Gal;
            pulses.FirstPulseMode = width == 0 ? PulseOneMode.None : PulseOneMode.Forward;
            pulses.SecondPulseMode = width == 0 ? PulseTwoMode.None : PulseTwoMode.Reverse;
            pulses.FirstPulseWidth = width;
            // The product is an int, so it is cast back to ushort.
            pulses.SecondPulseWidth = (ushort)(2 * width);
            encoder.AMRSerialNumber = "AMR" + width;
            encoder.NumOfDigits = (byte)(width / 10);
            if (meter.MeterType == MeterType.Octave) meter.Q420Parameters.Maximum = 5 * width;
        }

        /// <summary>
        /// Each major selects the meter whose type is asserted below.
        /// </summary>
        [Theory]
        [InlineData(4)]
        [InlineData(5)]
        [InlineData(6)]
        public void OutputSettings_WrittenAsTheScreenSaves_AreReadBackByItsRevert(byte major) => OnMeter(major, meter =>
        {
            var manager = Ui.Manager;
            if (major == 6)
            {
                Assert.Equal(MeterType.Allegro, meter.MeterType);
                meter.AllegroConfiguration.allegroCommonConfig.DisplayUnit = DisplayUnit.FlowRateGPMVolumeGal;
                meter.AllegroConfiguration.allegroCommonConfig.AllegroResolution = AllegroResolutionDisplay.Ten;
                // The interval is a ushort in seconds. Here it is 900, and the read-back compares
                // it as (ushort)900.
                meter.AllegroConfiguration.allegroMBPartConfig.txIntervalInSeconds = 900;
                meter.AllegroConfiguration.allegroMBPartConfig.AlarmEnable = AlarmDef.Leakage | AlarmDef.Dry;
                Call(() => manager.SetAllegroOutputSettings(AllegroOutputMask.Allegro));
                // The common and MB-part structs are replaced with new default ones. Any value
                // seen after the Get must therefore have been read from the device.
                meter.AllegroConfiguration.allegroCommonConfig = new AllegroCommonConfig();
                meter.AllegroConfiguration.allegroMBPartConfig = new AllegroMBPartConfig();
                Call(() => manager.GetAllegroOutputSettings());

                var common = meter.AllegroConfiguration.allegroCommonConfig;
                var part = meter.AllegroConfiguration.allegroMBPartConfig;
                Assert.Equal((DisplayUnit.FlowRateGPMVolumeGal, AllegroResolutionDisplay.Ten), (common.DisplayUnit, common.AllegroResolution));
                Assert.Equal(((ushort)900, AlarmDef.Leakage | AlarmDef.Dry), (part.txIntervalInSeconds, part.AlarmEnable));
                // The Allegro case ends here, since it has no pulse or encoder part to check.
                return;
            }
            var octave = major == 4;
            Assert.Equal(octave ? MeterType.Octave : MeterType.Sonata, meter.MeterType);
            // The edit with 50 is written with the mask for the meter type, and the edit with 0
            // then clears the model. The values asserted below can only come from the Get.
            Edit(meter, 50);
            if (octave) Call(() => manager.SetOutputSettings(OctaveOutputMask.Pulses | OctaveOutputMask.Encoder | OctaveOutputMask.Q4_20));
            else Call(() => manager.SetSonataOutputSettings(SonataOutputMask.Pulses | SonataOutputMask.Encoder));
            Edit(meter, 0);
            if (octave) Call(() => manager.GetOutputSettings());
            else Call(() => manager.GetSonataOutputSettings());

            var pulses = meter.PulseParameters;
            var encoder = meter.EncoderInterface.EncoderConfigParams.EncoderConfiguration;
            Assert.Equal((PulseUnit.Gal, PulseOneMode.Forward, PulseTwoMode.Reverse), (pulses.Units, pulses.FirstPulseMode, pulses.SecondPulseMode));
            Assert.Equal(((ushort)50, (ushort)100), (pulses.FirstPulseWidth, pulses.SecondPulseWidth));
            Assert.Equal(("AMR50", (byte)5), (encoder.AMRSerialNumber, encoder.NumOfDigits));
            // The expected maximum is 250, which is 5 × 50 from Edit.
            if (octave) Assert.Equal(250.0, meter.Q420Parameters.Maximum);
        });

        [Fact]
        public void MeasurementParameters_SavedOnTheScreen_AreReadBack() => OnMeter(4, meter =>
        {
            Save<MeasurementParametersViewModel>(s =>
            {
                // System and Measurement are both set to 1, and the reread checks that they return
                // as 1.
                s.System = s.Measurement = 1;
                s.Smark = 100; s.Sspace = 200; s.Anasample = 300; s.PWidth = 40; s.LoopC = 5;
                // High = 31 is the top of the five-bit range 0–31, so it checks the largest value
                // that fits.
                s.Ptriglev = 12; s.Low = 20; s.High = 31; s.HighSetup = 90000; s.LowSetup = 10000; // trigger levels: five bits each
            });

            var screen = Reread<MeasurementParametersViewModel>();
            Assert.Equal(((ushort)1, (ushort)1), (screen.System, screen.Measurement));
            Assert.Equal(((ushort)100, (ushort)200, (ushort)300, (ushort)40, (ushort)5), (screen.Smark, screen.Sspace, screen.Anasample, screen.PWidth, screen.LoopC));
            Assert.Equal(((ushort)12, (ushort)20, (ushort)31, 90000u, 10000u), (screen.Ptriglev, screen.Low, screen.High, screen.HighSetup, screen.LowSetup));
        });

        /// <summary>The measuring chip is hardware: the stand-in is told it directly, as no program call writes it.</summary>
        private static void SetChip(AsicType type)
        {
            // A separate connection is opened just to set the chip type. It must return 0, and it
            // is closed again before the program connects.
            var device = OctaveCommWrapper.DefineConnection(3, 9600, 1, 0);
            var chip = new ASIC_TYPE { type = (byte)type };
            Assert.Equal(0, OctaveCommWrapper.SetASICType(device, ref chip));
            OctaveCommWrapper.CloseConnection(device);
        }

        [Fact]
        public void AcamRegisters_SavedOnTheScreen_AreReadBack_AndOneTestRegisterIsWrittenAndRead()
        {
            // The chip type is set before OnMeter, so the meter the program reads reports ACAM.
            SetChip(AsicType.ACAM);
            try
            {
                OnMeter(5, meter =>
                {
                    Assert.Equal(AsicType.ACAM, meter.AsicType);
                    Save<MeasurementParametersViewModel>(s =>
                    {
                        s.System = s.Measurement = 1;
                        s.AcamConfigValues0 = "1a2b3c4d";
                        s.AcamSystemValues5 = "ff";
                        s.AcamStatusValues0 = "10";
                    });

                    var screen = Reread<MeasurementParametersViewModel>();
                    // AcamConfigValues1 was never set, so it reads back as "0".
                    Assert.Equal(("1a2b3c4d", "ff", "10", "0"), (screen.AcamConfigValues0, screen.AcamSystemValues5, screen.AcamStatusValues0, screen.AcamConfigValues1));
                    Ui.Run(() => { screen.AcamAddressRegister = "2a"; screen.AcamValueRegister = "deadbeef"; });
                    Call(() => screen.RegistersSetCommand.Execute(null));
                    // Writing a different address after 2a means the following read of 2a cannot
                    // just echo the last value written.
                    Ui.Run(() => { screen.AcamAddressRegister = "2b"; screen.AcamValueRegister = "1"; });
                    Call(() => screen.RegistersSetCommand.Execute(null));
                    Ui.Run(() => screen.AcamAddressRegister = "2a");
                    Call(() => screen.RegistersGetCommand.Execute(null));
                    Assert.Equal("deadbeef", screen.AcamValueRegister);
                    // Error is passed as the message, so a failing check shows the screen's error
                    // text.
                    Assert.True(screen.IsValid, screen.Error);
                });
            }
            finally
            {
                // The chip type is set back to 0 even when an assertion failed, so it does not
                // leak into the tests that follow.
                SetChip(0);
            }
        }
    }
}

/*
 * Round-trips the meter model through INI files. Each test connects through MeterSession and
 * writes the model with SaveWaterMeterToFile into a new temp folder. It then reads that file back,
 * either into the same model (LoadWaterMeterDataFromFile) or into calibration-table objects
 * (LoadTable3Data, LoadTable3ExData). Model values are changed between save and load, so whatever
 * the assertions see must come from the file. The first test also writes the loaded model to the
 * meter and reconnects, so the values must survive the meter too.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.Communication.Service.Operations.Set;
using Octave.WaterMeter.Configuration;
using Octave.WaterMeter.MeterLogic.DataObjects;
using Xunit;

namespace Octave.Tests.WaterMeter
{
    /// <summary>The INI configuration file (ConfigurationFile) over the meter model and files on disk.</summary>
    public class ConfigurationFileTests
    {
        [Fact]
        public void SaveWaterMeterToFile_WritesTheIni_AndLoadWaterMeterDataFromFile_AppliesItToTheMeter()
        {
            // Connect returns the kernel's model after loading it from a meter on firmware 4.17.0,
            // which is the FWVersion the file is expected to record below.
            var meter = MeterSession.Connect();
            meter.FlowAlarm.High = 21.5;
            meter.FlowAlarm.Low = 1.25;
            meter.Geometry.Length = 0.15;
            meter.DisplayProperties.Precision = 2;
            // Path.Combine does not create "new" (TempFolder creates only its own GUID folder), so
            // the GetFiles call below works only if saving creates the missing folder.
            var folder = Path.Combine(MeterSession.TempFolder(), "new");

            // "9.9.9" is passed in, yet the file is expected to hold FWVersion 4.17.0 from the
            // model. The file name starts with the serial and the given name, and Started becomes
            // ON.
            ConfigurationFile.SaveWaterMeterToFile(meter, "9.9.9", folder, "Config", MeterState.Started);
            var file = Directory.GetFiles(folder).Single();
            var text = File.ReadAllText(file);
            Assert.StartsWith("0000000000012345_Config_ON_", Path.GetFileName(file));
            // Spaces are stripped so the check passes whether the INI writes "FWVersion = 4.17.0"
            // or "FWVersion=4.17.0".
            Assert.Contains("FWVersion=4.17.0", text.Replace(" ", ""));
            Assert.Contains("[Flow_Alarms]", text);

            // The chained assignment sets High, Low and Length to 1. Precision goes to 0 on the
            // next line, so only the load can bring back 21.5, 1.25, 0.15 and 2.
            meter.FlowAlarm.High = meter.FlowAlarm.Low = meter.Geometry.Length = 1;
            meter.DisplayProperties.Precision = 0;
            ConfigurationFile.LoadWaterMeterDataFromFile(file, meter);
            // Loading only changes the model in memory. Save writes it to the meter and Connect
            // reads it back, so the assertions check what the meter kept.
            Assert.Equal(ResponseStatus.Success, MeterSession.Save(meter));
            meter = MeterSession.Connect();

            Assert.Equal((21.5, 1.25), (meter.FlowAlarm.High, meter.FlowAlarm.Low));
            Assert.Equal(0.15, meter.Geometry.Length);
            Assert.Equal(2, meter.DisplayProperties.Precision);
            // Saving with MeterState.Stopped puts OFF in the file name where Started gave ON.
            ConfigurationFile.SaveWaterMeterToFile(meter, "9.9.9", folder, "Stopped", MeterState.Stopped);
            Assert.Contains(Directory.GetFiles(folder), f => Path.GetFileName(f).StartsWith("0000000000012345_Stopped_OFF_"));
        }

        /// <summary>
        /// Firmware 4.2 keeps the plain calibration table, 4.3 and later the extended one; a file saved from a
        /// model that holds both gives each back.
        /// </summary>
        [Fact]
        public void LoadTable3Data_AndLoadTable3ExData_ReadTheCalibrationTablesOfASavedFile()
        {
            // Two plain points (index, Re, C) for the 4.2 table and one extended point with two
            // factors for the 4.3+ table.
            var points = new List<Table3PointDTO> { new Table3PointDTO { Idx = 0, Re = 1500, C = 1.25 }, new Table3PointDTO { Idx = 1, Re = 30000, C = 0.5 } };
            var extended = new List<Table3ExPointDTO> { new Table3ExPointDTO { Idx = 0, Re = 2000, Kfactor = 1.5, KtbFactor = 0.25 } };
            // The finally reconnects with the default octave: true, which updates the meter back
            // to 4.17.0 even if a step on 4.2.29 fails.
            try
            {
                MeterSession.Connect();
                MeterSession.UpdateFirmware(MeterSession.FirmwareFile(4, 2, 29));
                // octave: false keeps Connect from updating 4.2.29 straight back to 4.17.0 before
                // the plain table is written.
                MeterSession.Connect(octave: false);
                Assert.Equal(ResponseStatus.Success, MeterSession.Run(new SetTable3Operation(new Table3ParametersDTO { Size = 2 }, points)));
                MeterSession.Connect(octave: false);
            }
            finally
            {
                MeterSession.Connect();
            }
            // After the finally the meter runs 4.17.0 again and still holds the plain table, so
            // writing the extended table now leaves both on the meter.
            Assert.Equal(ResponseStatus.Success, MeterSession.Run(new SetTable3ExtendedOperation(new Table3ExParametersDTO { Size = 1 }, extended)));
            var meter = MeterSession.Connect();
            var folder = MeterSession.TempFolder();
            ConfigurationFile.SaveWaterMeterToFile(meter, "1", folder, "Tables", MeterState.Started);
            var file = Directory.GetFiles(folder).Single();

            var table = ConfigurationFile.LoadTable3Data(file);
            var tableEx = ConfigurationFile.LoadTable3ExData(file);

            Assert.Equal(2u, table.Parameters.Size);
            // Index is cast to int so each point compares as an (int, double, double) tuple
            // against the literals.
            Assert.Equal(new[] { (0, 1500d, 1.25), (1, 30000d, 0.5) }, table.Points.Select(p => ((int)p.Index, p.Re, p.CValue)));
            Assert.Equal(1u, tableEx.Parameters.Size);
            Assert.Equal(new[] { (2000d, 1.5, 0.25) }, tableEx.Points.Select(p => (p.Re, p.KFactor, p.KtbFactor)));
        }

        /// <summary>
        /// A file saved and loaded where the decimal separator is a comma keeps its fractions, and alarm masks that
        /// combine several alarms come back whole.
        /// </summary>
        [Fact]
        public void AFileSavedOnACommaDecimalMachine_LoadsItsFractionsAndCombinedAlarmMasks()
        {
            var culture = CultureInfo.CurrentCulture;
            // de-DE uses a comma as the decimal separator, so 0.5 is formatted as "0,5" while
            // saving.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var meter = MeterSession.Connect();
                meter.AlarmConfig.Leakage.Threshold = 0.5;
                // Leakage | Battery is a combined flag value, which must be written and parsed as
                // one mask, not as a single alarm.
                meter.ModbusInterface.ModbusParams.AlarmsDisEn = AlarmDef.Leakage | AlarmDef.Battery;
                var folder = MeterSession.TempFolder();
                ConfigurationFile.SaveWaterMeterToFile(meter, "1", folder, "Comma", MeterState.Started);
                var file = Directory.GetFiles(folder).Single();

                // Both values are overwritten before loading, so the assertions below can only
                // pass through the file.
                meter.AlarmConfig.Leakage.Threshold = 3;
                meter.ModbusInterface.ModbusParams.AlarmsDisEn = AlarmDef.Dry;
                ConfigurationFile.LoadWaterMeterDataFromFile(file, meter);

                Assert.Equal(0.5, meter.AlarmConfig.Leakage.Threshold);
                Assert.Equal(AlarmDef.Leakage | AlarmDef.Battery, meter.ModbusInterface.ModbusParams.AlarmsDisEn);
                var table = new Table3();
                // ToSectionData and FromSectionData round-trip a table directly, without a file,
                // still under de-DE. The 1500.5 fraction must come back intact.
                table.FromSectionData(new Table3 { Parameters = new Table3Parameters { Size = 1 }, Points = new List<Table3Point> { new Table3Point { Re = 1500.5, CValue = 1.25 } } }.ToSectionData());
                Assert.Equal(new[] { (1500.5, 1.25) }, table.Points.Select(p => (p.Re, p.CValue)));
            }
            finally
            {
                // The original culture is restored in finally so later tests do not run under
                // de-DE.
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}

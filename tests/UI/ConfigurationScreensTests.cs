/*
 * Tests that edit configuration screens' view models on the UI thread, save through them, then
 * reconnect and compare what the meter and a freshly made screen hold. Each test follows the same
 * order: edit inside Ui.Run, execute the save, wait with Ui.Settle, Reconnect, assert, then
 * Cleanup the screens it made. The finally blocks put the meter back for the tests that follow.
 * They do this by writing a snapshot through SetMeterData, by saving the old security table again,
 * or by reconnecting the device session.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GalaSoft.MvvmLight.Command;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.Tests.Communication;
using Octave.Tests.WaterMeter;
using Octave.UI.ViewModel.ContentViewModels;
using Octave.WaterMeter.Configuration;
using Octave.WaterMeter.MeterLogic;
using Octave.WaterMeter.MeterLogic.DataObjects;
using Xunit;

namespace Octave.Tests.UI
{
    // Pressure configuration, security settings, configuration file and hydraulic calibration,
    // each through its screen's view model and MeterServiceManager, read back from the meter.
    public class ConfigurationScreensTests
    {
        /// <summary>
        /// Disconnecting before connecting makes each read after a save come from a new connection,
        /// not from the model the screen just edited.
        /// </summary>
        private static IWaterMeter Reconnect()
        {
            Ui.Disconnect();
            return Ui.Connect();
        }

        /// <summary>
        /// View models are fetched inside Ui.Run, so they are made on the UI thread like the
        /// program's own.
        /// </summary>
        private static T Screen<T>() => Ui.Run(() => Ui.Get<T>());

        /// <summary>
        /// Settle waits for the device calls the command started. Without it, the Reconnect that
        /// follows could run before the write has reached the meter.
        /// </summary>
        private static void Save(ContentViewModelBase screen)
        {
            Ui.Run(() => screen.SaveChangesCommand.Execute(null));
            Ui.Settle();
        }

        /// <summary>
        /// Writes the manager's whole current meter model. Meter.Await turns the callback's status
        /// into a return value, which must be Success.
        /// </summary>
        private static void SetMeterData() =>
            Assert.Equal(ResponseStatus.Success, Meter.Await<ResponseStatus>(done => Ui.Run(() => Ui.Manager.SetMeterData(s => done(s), false))));

        /// <summary>
        /// The 32-hex-digit GUID ("N" format) gives each test its own empty folder, so a later
        /// Directory.GetFiles(...).Single() sees only that test's file.
        /// </summary>
        private static string NewFolder() => Directory.CreateDirectory(Path.Combine(Ui.Folder, Guid.NewGuid().ToString("N"))).FullName;

        /// <summary>
        /// Each name is spliced into property names found by reflection, such as
        /// "PressureSensorThirdTimeReadTimeMode" and "ThirdTimeMode". Index i pairs with modes[i].
        /// </summary>
        private static readonly string[] Slots = { "First", "Second", "Third", "Fourth", "Fifth", "Sixth" };

        /// <summary>
        /// Slots 1, 3 and 4 read at 14:30, 08:15 and 14:30 where their mode (E/D) enables them: the screen switches off a
        /// repeated time, sorts the enabled times into slot order, and by time with slots 2-6 off enables slot 1.
        /// </summary>
        [Theory]
        [InlineData("EDEEDD", "EDEDDD", 8.25, 14.5)]
        [InlineData("DDDDDD", "EDDDDD", 14.5, 8.25)]
        public void PressureConfiguration_IsWrittenWithItsReadingTimesInOrder_AndReadBack(string modes, string expected, double first, double third)
        {
            // The DTO taken before any edit is what the finally block writes back.
            var before = Reconnect().PressureSensorConfig.ToDTO();
            var screen = Screen<PressureConfigurationViewModel>();
            try
            {
                Ui.Run(() =>
                {
                    screen.SensorTypeSelected = PressureSensorType.Type50Bar;
                    screen.ValueTypeSelected = PressureValueType.PSI;
                    screen.ReadModeSelected = PressureReadMode.ByTime;
                    screen.ReadModePeriod = 20;
                    // The mode string is read position by position. For "EDEEDD", slots 1, 3 and 4
                    // are enabled and slots 2, 5 and 6 are disabled.
                    for (var i = 0; i < 6; i++)
                        typeof(PressureConfigurationViewModel).GetProperty($"PressureSensor{Slots[i]}TimeReadTimeMode").SetValue(screen,
                            modes[i] == 'E' ? PressureSensorReadTimeMode.Enable : PressureSensorReadTimeMode.Disable);
                    // Slots 1 and 4 get the same time (14.5 h = 14:30). In the first case this is
                    // the repeated time. After it is switched off and the times are sorted, the
                    // result is EDEDDD with slot 1 at 08:15 and slot 3 at 14:30. In the "DDDDDD"
                    // case, slot 1 becomes enabled and the times stay where they were (14:30 and
                    // 08:15).
                    screen.PressureSensorFirstTime = screen.PressureSensorFourthTime = DateTime.Today.AddHours(14.5);
                    screen.PressureSensorThirdTime = DateTime.Today.AddHours(8.25);
                });
                Save(screen);

                var config = Reconnect().PressureSensorConfig;
                var times = config.RtcParam.ReadingTime;
                // A new screen made after the reconnect shows whether the screen displays what the
                // meter now holds.
                var shown = Screen<PressureConfigurationViewModel>();
                Assert.Equal((PressureSensorType.Type50Bar, PressureValueType.PSI, PressureReadMode.ByTime, (ushort)20), (config.SensorType, config.ValueType, config.ReadMode, config.ReadPeriod));
                // This rebuilds an E/D string from the meter's six TimeMode properties, so it can
                // be compared with the expected pattern character by character.
                Assert.Equal(expected, string.Concat(Slots.Select(n => typeof(PressureSensorReadingTime).GetProperty(n + "TimeMode").GetValue(times).Equals(PressureSensorReadTimeMode.Enable) ? "E" : "D")));
                // Only TimeOfDay is compared, since the times were built on DateTime.Today and
                // only the time of day matters.
                Assert.Equal((TimeSpan.FromHours(first), TimeSpan.FromHours(third)), (times.FirstTime.TimeOfDay, times.ThirdTime.TimeOfDay));
                Assert.Equal((PressureSensorType.Type50Bar, TimeSpan.FromHours(third)), (shown.SensorTypeSelected, shown.PressureSensorThirdTime.TimeOfDay));
                shown.Cleanup();
            }
            finally
            {
                // The snapshot goes into the manager's current meter, which is the one Reconnect
                // read, and SetMeterData then writes it to the device.
                Ui.Manager.GetCurrentWaterMeter().PressureSensorConfig.Update(before);
                SetMeterData();
                screen.Cleanup();
            }
        }

        /// <summary>The screen's 45 boxes with the table cells (level, module) they stand for.</summary>
        private static List<(Tuple<SecLevel, SecurityModule> Cell, PropertyInfo Box)> SecurityBoxes() =>
            (from SecLevel level in Enum.GetValues(typeof(SecLevel))
             from SecurityModule module in Enum.GetValues(typeof(SecurityModule))
             let name = new[] { "User", "Dist", "Admin", "Super" }[(int)level] + module.ToString().Replace("Accumulator", "Accumulation").Replace("DateTime", "DatTime")
             let box = typeof(SecuritySettingsViewModel).GetProperty(name)
             where box != null
             select (Tuple.Create(level, module), box)).ToList();

        /// <summary>
        /// This builds a new screen and sets every box from table. The table must hold a value for
        /// every cell SecurityBoxes returns, or the indexer throws.
        /// </summary>
        private static void SaveSecurity(IDictionary<Tuple<SecLevel, SecurityModule>, bool> table)
        {
            var screen = Screen<SecuritySettingsViewModel>();
            Ui.Run(() => SecurityBoxes().ForEach(b => b.Box.SetValue(screen, table[b.Cell])));
            Save(screen);
            screen.Cleanup();
        }

        /// <summary>
        /// Every cell is inverted, so no box can pass just by already holding the value it is
        /// expected to have.
        /// </summary>
        [Fact]
        public void SecuritySettings_EachBoxIsWrittenToItsCellOfTheMetersTable_AndReadBack()
        {
            var boxes = SecurityBoxes();
            // The table is copied into a new dictionary, so the snapshot used for the restore
            // stays separate from the meter's own table.
            var before = new Dictionary<Tuple<SecLevel, SecurityModule>, bool>(Reconnect().SecurityConfiguration.SecurityTable);
            var flipped = boxes.ToDictionary(b => b.Cell, b => !before[b.Cell]);
            try
            {
                SaveSecurity(flipped);

                var table = Reconnect().SecurityConfiguration.SecurityTable;
                var shown = Screen<SecuritySettingsViewModel>();
                // SecurityBoxes silently drops any name with no matching property. The count of 45
                // catches a box that drops out that way.
                Assert.Equal(45, boxes.Count);
                // The box's name is paired into the compared tuple, so a failing assertion tells
                // which box was wrong.
                Assert.All(boxes, b => Assert.Equal((b.Box.Name, flipped[b.Cell]), (b.Box.Name, table[b.Cell])));
                Assert.All(boxes, b => Assert.Equal((b.Box.Name, flipped[b.Cell]), (b.Box.Name, (bool)b.Box.GetValue(shown))));
                shown.Cleanup();
            }
            finally
            {
                // Saving the snapshot through the same screen puts every cell back.
                SaveSecurity(before);
            }
        }

        /// <summary>
        /// The model's values are changed and saved to a file without being written to the meter.
        /// </summary>
        [Fact]
        public void ConfigurationFile_LoadsTheFilesSettingsOntoTheMeter()
        {
            var meter = Reconnect();
            var (length, high) = (meter.Geometry.Length, meter.FlowAlarm.High);
            var folder = NewFolder();
            try
            {
                meter.Geometry.Length = 0.175;
                meter.FlowAlarm.High = 33.5;
                ConfigurationFile.SaveWaterMeterToFile(meter, "1", folder, "Screen", MeterState.Started);
                // A fresh read still shows the old length. This proves the file save did not write
                // to the meter, so the later value can only come from loading the file.
                Assert.NotEqual(0.175, Reconnect().Geometry.Length);
                var screen = Screen<ConfigurationFileViewModel>();
                screen.FilePath = Directory.GetFiles(folder).Single();

                // Setting FilePath is expected to enable the save.
                Assert.True(screen.IsSaveEnable);
                Ui.Run(() => screen.SaveCommand.Execute(null));
                Ui.Settle();

                meter = Reconnect();
                Assert.Equal((0.175, 33.5), (meter.Geometry.Length, meter.FlowAlarm.High));
                screen.Cleanup();
            }
            finally
            {
                // The values captured before the edits are written back through the manager's
                // current model.
                meter = Ui.Manager.GetCurrentWaterMeter();
                (meter.Geometry.Length, meter.FlowAlarm.High) = (length, high);
                SetMeterData();
            }
        }

        /// <summary>
        /// Table3 (firmware before 4.3 and other meters) and Table3-extended (Octave 4.3 and later): the table the screen
        /// loads from a file is written, and the meter's table is read back on connecting.
        /// </summary>
        [Theory]
        [InlineData(false, "[Table_3]\nMaxTablePoint=2\nPoint_0=1500 , 1.25\nPoint_1=30000 , 0.5\n", "1500 1.25|30000 0.5")]
        [InlineData(true, "[Table_3_Extended]\nMaxTablePoint=2\nPoint_0=2000 , 1.5, 0.25\nPoint_1=40000 , 0.75, 0.125\n", "2000 1.5 0.25|40000 0.75 0.125")]
        public void HydraulicCalibration_TheTableLoadedFromAFileIsWrittenToTheMeter(bool extended, string text, string expected)
        {
            // For the plain Table3 case, the session loads firmware 4.2.29 so the meter reports
            // firmware before 4.3. The extended case keeps the current firmware.
            Ui.Disconnect();
            if (!extended) MeterSession.Connect();
            if (!extended) MeterSession.UpdateFirmware(MeterSession.FirmwareFile(4, 2, 29));
            try
            {
                // Reconnecting makes the program read the meter with the firmware it now runs.
                Reconnect();
                // Two different view model classes are chosen. Casting one to the common base lets
                // a single variable hold either, and their members are then reached through
                // reflection.
                var screen = Ui.Run(() => extended ? (ContentViewModelBase)Ui.Get<HydraulicCalibrationViewModel43>() : Ui.Get<HydraulicCalibrationViewModel>());
                var type = screen.GetType();
                var file = Path.Combine(NewFolder(), "table.ini");
                File.WriteAllText(file, text);
                // Browse opens a file dialog (WPF) and gives the chosen file to the screen's loader.
                Ui.Run(() => type.GetMethod("LoadNewTable3", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(screen, new object[] { file }));
                Ui.Run(() => ((RelayCommand)type.GetProperty("UpdateTableValuesCommand").GetValue(screen)).Execute(null));
                Ui.Settle();

                var meter = Reconnect();
                // Rows are formatted like the file's points without commas. For example, "1500 ,
                // 1.25" becomes "1500 1.25", so the joined rows match expected.
                var rows = extended
                    ? meter.Table3Ex.Points.Select(p => $"{p.Re} {p.KFactor} {p.KtbFactor}")
                    : meter.Table3.Points.Select(p => $"{p.Re} {p.CValue}");
                // The size must be 2, matching MaxTablePoint=2 in the file.
                Assert.Equal(2u, extended ? meter.Table3Ex.Parameters.Size : meter.Table3.Parameters.Size);
                Assert.Equal(expected, string.Join("|", rows));
                // After the write, the screen hides the loaded values and its point count drops to
                // 0.
                Assert.Equal((false, 0u), ((bool)type.GetProperty("NewTable3ValueHidden").GetValue(screen), (uint)type.GetProperty("NewTotalPoints").GetValue(screen)));
                screen.Cleanup();
            }
            finally
            {
                // The program's connection is closed first, then the session reconnects on its own
                // and disconnects again.
                Ui.Disconnect();
                MeterSession.Connect(); // back to firmware 4.17.0
                MeterSession.Disconnect();
            }
        }
    }
}

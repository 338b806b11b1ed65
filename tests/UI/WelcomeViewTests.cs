/*
 * Drives the welcome view's view models directly: the update check with a failure injected into
 * the update controller, a login that must read the meter and open the main view, the settings
 * screen's persistence, and reading and saving the debug registers. The login and settings tests
 * change shared state (the meter's pipe length, the configuration folder, messenger registrations,
 * application settings) and put it back in finally blocks for the tests that follow. Messenger
 * registrations use the test instance as recipient, so Unregister(this) removes exactly those.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using Kjs.AppLife.Update.Controller;
using Octave.UI.Messages;
using Octave.UI.Messages.ProgressIndicatorMessages;
using Octave.UI.Properties;
using Octave.UI.Services;
using Octave.UI.ViewModel.MainViewModels.MainView;
using Octave.UI.ViewModel.MainViewModels.WelcomeView.Debug;
using Octave.UI.ViewModel.MainViewModels.WelcomeView.Login;
using Octave.UI.ViewModel.MainViewModels.WelcomeView.Settings;
using Octave.Tests.WaterMeter;
using Octave.WaterMeter.Recording;
using WaterMeter.Validation;
using Xunit;

namespace Octave.Tests.UI
{
    // The welcome view's update check, meter login, settings and debug registers.
    public class WelcomeViewTests
    {
        /// <summary>
        /// Each call gives a new empty folder under Ui.Folder, so the file lookups see only this
        /// test's output.
        /// </summary>
        private static string NewFolder()
        {
            var folder = Path.Combine(Ui.Folder, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void CheckUpdates_WithNoUpdateTheLoginGoesOn_AndAFailedCheckSetsTheErrorFlag(bool serviceFails)
        {
            // closed counts progress-indicator close messages; the check must close the indicator
            // exactly once in both outcomes.
            var closed = 0;
            Messenger.Default.Register<CloseProgressIndicatorMessage>(this, _ => closed++);
            // The failing case is produced by giving the controller a WebException; it is cleared
            // in finally so later checks run normally.
            UpdateController.CheckFailure = serviceFails ? new WebException("The update service cannot be reached") : null;
            try
            {
                var (updated, hasError) = Ui.Run(() =>
                {
                    // error starts as the opposite of the expected result, so the assertion proves
                    // CheckUpdates sets it either way: false must become true when the service
                    // fails and true must become false when it answers.
                    var error = !serviceFails;
                    return (Updater.CheckUpdates(ref error), error);
                });

                Assert.False(updated);
                Assert.Equal(serviceFails, hasError);
                Assert.Equal(1, closed);
            }
            finally
            {
                UpdateController.CheckFailure = null;
                Messenger.Default.Unregister(this);
            }
        }

        [Fact]
        public void Login_SignsInReadsTheWholeMeterIntoTheModel_AndOpensTheMainView()
        {
            Ui.Disconnect();
            // The meter's pipe length is kept and 123 is saved through the tests' session, so
            // finding 123 in the program's model below proves the login really read the meter.
            var length = MeterSession.Connect().Geometry.Length;
            MeterSession.Model.Geometry.Length = 123;
            MeterSession.Save(MeterSession.Model);
            MeterSession.Disconnect();
            var opened = new TaskCompletionSource<MainViewType>();
            Messenger.Default.Register<MainWindowNavigationMessage>(this, m => opened.TrySetResult(m.MainViewType));
            // Configuration files go to a new folder so that exactly one file named after the
            // meter ID can be counted.
            var folder = Ui.Settings.ConfigurationFileFolder = NewFolder();
            try
            {
                var screen = Ui.Run(() => Ui.Get<LoginUserControlViewModel>());
                screen.Roles = new List<string> { "wrong", "distrib1" };
                screen.LoginUserName = "tester";
                // The validation manager's connection info is zeroed first, so the level and
                // version asserted later can only come from this login.
                ValidationMananer.SetConnectionInfo(0, 0, 0, 0);
                Ui.Run(screen.Login);

                // Login finishes asynchronously; the navigation message completes the task, and
                // the test waits up to 30 seconds for it.
                Assert.True(opened.Task.Wait(30000), "The login did not open the main view");
                Assert.Equal(MainViewType.MainView, opened.Task.Result);
                var meter = Ui.Manager.GetCurrentWaterMeter();
                Assert.Equal("0000000000012345", meter.DeviceID.FirstMeterID);
                Assert.Equal("4.17.0", meter.FWSoftwareVersion.Device.ToString());
                Assert.Equal(123, meter.Geometry.Length);
                Assert.Equal("tester", meter.User.Username);
                // User level 1 and firmware 4.17 reach the validation manager from the login,
                // replacing the zeros set above.
                Assert.Equal((1, 4, 17), (ValidationMananer.UserLevel, ValidationMananer.Major, ValidationMananer.Minor));
                Assert.Single(Directory.GetFiles(folder, "0000000000012345_Configuration_ON_*"));
            }
            finally
            {
                Messenger.Default.Unregister(this);
                Ui.Settings.ConfigurationFileFolder = Ui.Folder;
                Ui.Disconnect();
                // The program disconnects first, then the original length is written back through
                // a new tests' session so later tests see the meter's own geometry.
                MeterSession.Connect().Geometry.Length = length;
                MeterSession.Save(MeterSession.Model);
                MeterSession.Disconnect();
            }
        }

        [Fact]
        public void SettingsScreen_SavesEachSetting_AndANewScreenReadsThemBack()
        {
            var screen = Ui.Run(() => Ui.Get<SettingsUserControlViewModel>());
            try
            {
                screen.SimulationMode = true;
                screen.NfcSerialNumber = "NFC-0042";
                screen.SelectedRecordingMode = RecordingMode.Auto;
                screen.StopsAfter = 5;
                screen.OutputStreamChecked = false;
                screen.DebugTraceChecked = true;

                // A new Settings instance is used rather than Settings.Default, so these checks
                // show each setter persisted its value as soon as it was set.
                var saved = new Settings();
                Assert.True(saved.SimulationMode);
                Assert.Equal("NFC-0042", saved.NFCSerialNumber);
                Assert.Equal(RecordingMode.Auto, saved.RecordingMode);
                Assert.Equal(5, saved.RecordingStopsAfter);
                // The three recording checkboxes map to one RecordingType: with DebugTrace checked
                // and OutputStream unchecked the stored type is DebugTrace.
                Assert.Equal(RecordingType.DebugTrace, saved.RecordingType);
                // A second screen loads the stored settings; StopsAfterEnabled is expected true
                // with the Auto recording mode saved above.
                var again = Ui.Run(() => Ui.Get<SettingsUserControlViewModel>());
                Assert.True(again.StopsAfterEnabled);
                Assert.True(again.DebugTraceChecked && !again.OutputStreamChecked && !again.CommunicationSnifferChecked);
                again.Cleanup();
            }
            finally
            {
                screen.SimulationMode = false;
                screen.NfcSerialNumber = "";
                screen.SelectedRecordingMode = RecordingMode.Manual;
                screen.StopsAfter = 1;
                screen.DebugTraceChecked = false;
                screen.OutputStreamChecked = true;
                screen.Cleanup();
            }
        }

        [Fact]
        public void ReadDebug_ReadsTheMetersDebugRegisters_AndSavesThemToAFile()
        {
            // Starts disconnected: reading the registers has to connect by itself and, as the last
            // assertion checks, leave the meter disconnected again.
            Ui.Disconnect();
            var folder = NewFolder();
            var screen = Ui.Run(() => Ui.Get<ReadDebugUserControlViewModel>());

            Ui.Run(() => screen.ReadRegistersCommand.Execute(null));
            // Settle waits for the register read's device calls and their completions, so the
            // registers are filled before they are saved.
            Ui.Settle();
            screen.SaveRegistersFolder = folder;
            Ui.Run(() => screen.SaveToFileCommand.Execute(null));

            // Single fails unless exactly one DebugRegisters_*.txt file was written to the new
            // folder.
            var text = File.ReadAllText(Directory.GetFiles(folder, "DebugRegisters_*.txt").Single());
            // Each expected line is a register as the saved text formats it, indented by four
            // spaces.
            Assert.Contains("    Fail Reason = Hard Fault", text);
            Assert.Contains("    Program Counter = 0x00000000", text);
            Assert.Contains("    Positive Volume: 0.00000", text);
            Assert.Contains("    Alarms Enable: 0x0", text);
            Assert.False(Ui.Manager.GetCurrentMeterCommService().IsConnected());
            screen.Cleanup();
        }
    }
}

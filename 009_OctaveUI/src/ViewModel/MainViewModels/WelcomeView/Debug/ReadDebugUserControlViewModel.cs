/*
 * Shows debug data read from the meter on the welcome screen's debug page and can save it as a
 * text file. ReadRegisters resets the ten register rows and side values, then asks
 * MeterServiceManager for the debug parameters. On success, SetRegisters fills the rows on the UI
 * thread with the fail reason and hex register values, plus the volumes, event timestamp and
 * alarm-enable value. Browse picks the folder that SaveToFile writes into, SaveButtonEnable
 * follows that folder, and CloseReadDebug navigates back to the settings content through the
 * messenger.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using FluentValidation.Results;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using log4net;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.Infra.Converters;
using Octave.UI.IOC;
using Octave.UI.Messages;
using Octave.UI.OctaveService;
using Octave.UI.OctaveService.Delegates;
using Octave.UI.SystemNotifications;
using Octave.UI.Validation;
using Octave.UI.Validation.ViewModelValidation;
using Octave.WaterMeter.MeterLogic.DataObjects;

namespace Octave.UI.ViewModel.MainViewModels.WelcomeView.Debug
{
    public class ReadDebugUserControlViewModel : WelcomeViewContentViewModelBase
    {
        #region Logs

        /// <summary>
        /// One logger for the class, named after the declaring type found by reflection. It is used
        /// by the catch blocks in Browse and SaveToFile.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion Logs

        #region Members

        /// <summary>
        /// These are the positions of each row in RegistersDataList. They must match the order of
        /// m_regNames, which InitRegisters uses to build the rows, so reordering one without the
        /// other puts values under the wrong names.
        /// </summary>
        const int REG_FAIL_REASON_INDEX = 0;
        const int REG_0_INDEX = 1;
        const int REG_1_INDEX = 2;
        const int REG_2_INDEX = 3;
        const int REG_3_INDEX = 4;
        const int REG_12_INDEX = 5;
        const int REG_LINK_INDEX = 6;
        const int REG_PROG_COUNTER_INDEX = 7;
        const int REG_PROG_STATUS_INDEX = 8;
        const int REG_STATUS_INDEX = 9;
        /// <summary>
        /// Holds the chosen save folder and the alarm-enable value as a hex string. Both stay null
        /// until they are first set.
        /// </summary>
        private string m_saveRegistersFolder, alarmsEnable;

        private ObservableCollection<DebugRegister> m_registersDataList;
        double? volumePositive, volumeNegative;

        #endregion Members

        #region Properties

        public override ViewModel.ContentViewModels.Builder.ContentViewType ViewType
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public override string HeaderTitle
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public override string HeaderImage
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public RelayCommand BrowseCommand { get; private set; }
        public RelayCommand ReadRegistersCommand { get; private set; }
        public RelayCommand SaveToFileCommand { get; private set; }
        public RelayCommand CloseReadDebugCommand { get; private set; }

        public double? VolumePositive
        {
            get { return volumePositive; }
            set
            {
                volumePositive = value;
                RaisePropertyChanged(() => VolumePositive);
            }
        }
        public double? VolumeNegative
        {
            get { return volumeNegative; }
            set
            {
                volumeNegative = value;
                RaisePropertyChanged(() => VolumeNegative);
            }
        }
        private string eventTimestamp;
        public string EventTimestamp
        {
            get { return eventTimestamp; }
            set
            {
                eventTimestamp = value;
                RaisePropertyChanged(() => EventTimestamp);
            }
        }
        public string AlarmsEnable
        {
            get { return alarmsEnable; }
            set
            {
                alarmsEnable = value;
                RaisePropertyChanged(() => AlarmsEnable);
            }
        }
        public string SaveRegistersFolder
        {
            get => m_saveRegistersFolder;
            set
            {
                m_saveRegistersFolder = value;
                RaisePropertyChanged(() => SaveRegistersFolder);
                RaisePropertyChanged(() => SaveButtonEnable);
            }
        }

        public ObservableCollection<DebugRegister> RegistersDataList
        {
            get => m_registersDataList;

            set
            {
                m_registersDataList = value;
                RaisePropertyChanged(() => RegistersDataList);
            }
        }

        /// <summary>
        /// True only for a non-null, non-empty folder path. The SaveRegistersFolder setter raises a
        /// change for this property too, because it has no backing field of its own.
        /// </summary>
        public bool SaveButtonEnable
        {
            get { return SaveRegistersFolder != null && SaveRegistersFolder != string.Empty; }
        }

        #endregion Properties

        #region Constructors

        public ReadDebugUserControlViewModel()
        {
            InitializeCommands();
            // The list must exist before InitRegisters runs, because that method clears and
            // refills it.
            RegistersDataList = new ObservableCollection<DebugRegister>();
            InitRegisters();
        }

        #endregion Constructors

        #region Initialize ViewModels

        private void InitializeCommands()
        {
            BrowseCommand = new RelayCommand(Browse);
            ReadRegistersCommand = new RelayCommand(ReadRegisters);
            SaveToFileCommand = new RelayCommand(SaveToFile);
            CloseReadDebugCommand = new RelayCommand(CloseReadDebug);
        }

        #endregion Initialize ViewModels

        #region commands methods

        private void CloseReadDebug()
        {
            Messenger.Default.Send(new WelcomeViewContentNavigationMessage(WelcomeViewContentType.Settings));
        }

        /// <summary>
        /// Writes a blank line, one "name = value" line per row, another blank line, then four
        /// indented summary lines. Row names keep the leading spaces from m_regNames, so they line
        /// up with the summary lines.
        /// </summary>
        private void SaveToFile()
        {
            try
            {
                // The name carries local time down to the second, in
                // year_month_day_hour_minute_second order. The StreamWriter path constructor
                // creates or overwrites, so two saves within the same second end in one file
                // holding the later data.
                string sFileName = "DebugRegisters_" + DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss") + ".txt";

                using (var sw = new StreamWriter(Path.Combine(SaveRegistersFolder, sFileName)))
                {
                    sw.WriteLine();

                    for (int i = 0; i < RegistersDataList.Count; i++)
                        sw.WriteLine($"{RegistersDataList[i].Name} = {RegistersDataList[i].Value}");

                    sw.WriteLine();

                    // F5 gives five decimals, so 12.3 is written as 12.30000. A null volume, as
                    // after a reset or a failed read, writes nothing after the label.
                    sw.WriteLine("    Positive Volume: " + (VolumePositive != null ? VolumePositive.Value.ToString("F5") : ""));
                    sw.WriteLine("    Negative Volume: " + (VolumeNegative != null ? VolumeNegative.Value.ToString("F5") : ""));
                    sw.WriteLine("    Event Timestamp: " + EventTimestamp);
                    sw.WriteLine("    Alarms Enable: " + AlarmsEnable);
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and shown to the user instead of escaping the command.
                // This includes a null folder reaching Path.Combine and a folder that cannot be
                // written.
                Log.Error(ex.Message, ex);
				SystemNotification.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// Clears every shown value first, so if the read does not succeed the page stays blank
        /// rather than showing data from an earlier read.
        /// </summary>
        private void ReadRegisters()
        {
            InitRegisters();
            VolumePositive = null;
            VolumeNegative = null;
            EventTimestamp = "";
            AlarmsEnable = "";

            // The callback acts only on ResponseStatus.Success. Any other status leaves the reset
            // values in place.
            IOCContainer.Get<MeterServiceManager>().GetDebugParameters((pResult, pData) =>
            {
                if (pResult == ResponseStatus.Success)
                    SetRegisters(pData);


            },true);
        }

        private void Browse()
        {
            try
            {
                var fbd = new FolderBrowserDialog();
                // Only an OK result changes the folder; cancelling keeps whatever folder was
                // chosen before.
                var result = fbd.ShowDialog();

                if (result == DialogResult.OK)
                {
                    SaveRegistersFolder = fbd.SelectedPath;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
				SystemNotification.ShowError(ex.Message);
            }
        }

        #endregion commands methods

        #region helper methods

        /// <summary>
        /// Row labels in display order; their length of ten sets the row count. The leading spaces
        /// carry through to the saved file.
        /// </summary>
        private string[] m_regNames = new string[]
        {
             "    Fail Reason",
             "    Register 0",
             "    Register 1",
             "    Register 2",
             "    Register 3",
             "    Register 12",
             "    Link Register",
             "    Program Counter",
             "    Program Status Register",
             "    Status Register"
        };

        /// <summary>
        /// Texts for fail reason codes 0 to 3, looked up by using the code as an index.
        /// </summary>
        private string[] m_failReasons = new string[]
        {
            "Hard Fault",
            "Memory Manage",
            "Bus Fault",
            "Usage Fault"
        };

        /// <summary>
        /// CheckBeginInvokeOnUI runs the body at once when called on the UI thread and otherwise
        /// queues it to the dispatcher, so the bound collection is only changed on the UI thread.
        /// Each row starts with its label and an empty value.
        /// </summary>
        private void InitRegisters()
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                RegistersDataList.Clear();

                for (int i = 0; i < m_regNames.Length; i++)
                {
                    RegistersDataList.Add(new DebugRegister { Name = m_regNames[i], Value = "" });
                }
            });
        }

        /// <summary>
        /// Rows are replaced by index rather than edited, so each assignment raises a Replace
        /// change in the collection. The indices assume InitRegisters has already filled all ten
        /// rows.
        /// </summary>
        private void SetRegisters(DebugExtParams debugParams)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                // A fail reason within m_failReasons gets its text and the real register values.
                // For example, code 2 shows "Bus Fault", and a Register0 of 255 shows as
                // 0x000000FF because X8 pads to eight upper-case hex digits. Any larger code has
                // no text, so every row is shown as None or zeros instead.
                if (debugParams.DebugParams.FailReason < m_failReasons.Length)
                {
                    RegistersDataList[REG_FAIL_REASON_INDEX] = new DebugRegister { Name = m_regNames[REG_FAIL_REASON_INDEX], Value = m_failReasons[debugParams.DebugParams.FailReason] };

                    RegistersDataList[REG_0_INDEX] = new DebugRegister { Name = m_regNames[REG_0_INDEX], Value = "0x" + debugParams.DebugParams.Register0.ToString("X8") };
                    RegistersDataList[REG_1_INDEX] = new DebugRegister { Name = m_regNames[REG_1_INDEX], Value = "0x" + debugParams.DebugParams.Register1.ToString("X8") };
                    RegistersDataList[REG_2_INDEX] = new DebugRegister { Name = m_regNames[REG_2_INDEX], Value = "0x" + debugParams.DebugParams.Register2.ToString("X8") };
                    RegistersDataList[REG_3_INDEX] = new DebugRegister { Name = m_regNames[REG_3_INDEX], Value = "0x" + debugParams.DebugParams.Register3.ToString("X8") };
                    RegistersDataList[REG_12_INDEX] = new DebugRegister { Name = m_regNames[REG_12_INDEX], Value = "0x" + debugParams.DebugParams.Register12.ToString("X8") };

                    RegistersDataList[REG_LINK_INDEX] = new DebugRegister { Name = m_regNames[REG_LINK_INDEX], Value = "0x" + debugParams.DebugParams.LinkRegister.ToString("X8") };
                    RegistersDataList[REG_PROG_COUNTER_INDEX] = new DebugRegister { Name = m_regNames[REG_PROG_COUNTER_INDEX], Value = "0x" + debugParams.DebugParams.ProgramCounter.ToString("X8") };
                    RegistersDataList[REG_PROG_STATUS_INDEX] = new DebugRegister { Name = m_regNames[REG_PROG_STATUS_INDEX], Value = "0x" + debugParams.DebugParams.ProgramStatusRegister.ToString("X8") };
                    RegistersDataList[REG_STATUS_INDEX] = new DebugRegister { Name = m_regNames[REG_STATUS_INDEX], Value = "0x" + debugParams.DebugParams.StatusRegister.ToString("X8") };
                }
                else
                {
                    RegistersDataList[REG_FAIL_REASON_INDEX] = new DebugRegister { Name = m_regNames[REG_FAIL_REASON_INDEX], Value = "None" };
                    // Starts at 1 to skip the fail reason row set just above, and names each row
                    // from m_regNames at the same index.
                    for (int i = 1; i < RegistersDataList.Count; i++)
                    {
                        RegistersDataList[i] = new DebugRegister { Name = m_regNames[i], Value = "0x00000000" };
                    }
                }

                // Raised after the rows are replaced, even though the list instance itself is
                // unchanged.
                RaisePropertyChanged(() => RegistersDataList);
                VolumePositive = debugParams.PositiveVolume;
                VolumeNegative = debugParams.NegativeVolume;

                // A stamp equal to this fixed value is treated as no event, so EventTimestamp
                // keeps the empty string ReadRegisters set. Any other stamp is shown in the
                // current culture's default format.
                if (!debugParams.StampDateTime.Equals(new DateTime(2000, 1, 1, 0, 0, 0)))
                {
                    EventTimestamp = debugParams.StampDateTime.ToString();
                }

                // The alarm-enable value is cast to ushort before HexConverter turns it into the
                // shown and saved string.
                AlarmsEnable = HexConverter.ConvertUShortToString((ushort)debugParams.AlarmsEnable, true);
            });
        }
        #endregion helper methods

        #region Validations methods

        /// <summary>
        /// Validate the current ViewModel
        /// </summary>
        public override ValidationResult SelfValidate()
        {
            // Delegates to ValidationHelper with ReadDebugUserControlViewModelValidator, passing
            // this instance as the object to check.
            return ValidationHelper.Validate<ReadDebugUserControlViewModelValidator, ReadDebugUserControlViewModel>(this);
        }
        #endregion Validations methods
    }
}

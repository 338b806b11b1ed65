/*
 * Backs the application settings page of the welcome area. Most properties are thin pass-throughs
 * to Settings.Default: the getter reads the setting, and the setter writes it, calls Save at once
 * and raises PropertyChanged. Each edit is therefore persisted immediately, with no separate apply
 * step. Read-only values such as SerialConnectionSettingsEnabled, NfcReadDebugRegistersVisible and
 * StopsAfterEnabled are computed from other settings, so the setters they depend on raise their
 * change events too. The constructor fills the option lists and checks the serial port. The
 * commands open folder dialogs, rescan serial ports, or send navigation messages to the login or
 * debug-register views.
 */
using FluentValidation.Results;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Octave.Infra.Extensions;
using Octave.Infra.SerialPorts;
using Octave.UI.Messages;
using Octave.UI.Properties;
using Octave.UI.SystemNotifications;
using Octave.UI.Validation.ViewModelValidation;
using Octave.UI.ViewModel.ContentViewModels.Builder;
using Octave.UI.ViewModel.MainViewModels.MainView;
using Octave.WaterMeter.Recording;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Media;
using log4net;

namespace Octave.UI.ViewModel.MainViewModels.WelcomeView.Settings
{
    using Settings = Octave.UI.Properties.Settings;

    public class SettingsUserControlViewModel : WelcomeViewContentViewModelBase
    {

        #region Constructors

        /// <summary>
        /// InitializeViewModel runs before the commands exist and already writes COMPort, and
        /// possibly SelectedBaudRate, back to the saved settings.
        /// </summary>
        public SettingsUserControlViewModel()
        {
            InitializeViewModel();
            InitializeCommands();
        }
        #endregion

        #region Commands

        /// <summary>
        /// Each RelayCommand is created without a canExecute predicate, so every command is always
        /// executable.
        /// </summary>
        private void InitializeCommands()
        {
            SelectConfigurationFolderCommand = new RelayCommand(SelectConfigurationFolder);
            CloseSettingsCommand = new RelayCommand(CloseSettings);
            SelectRecordingOutputFolderCommand = new RelayCommand(SelectRecordingOutputFolder);
            RefreshSerialPortsCommand = new RelayCommand(RefreshSerialPorts);
            //Debug
            ReadDebugRegistersCommand = new RelayCommand(ReadDebugRegisters);
        }
        public RelayCommand SelectConfigurationFolderCommand { get; private set; }
        public RelayCommand CloseSettingsCommand { get; private set; }
        public RelayCommand SelectRecordingOutputFolderCommand { get; private set; }
        public RelayCommand RefreshSerialPortsCommand { get; private set; }
        public RelayCommand ReadDebugRegistersCommand { get; private set; }

        /// <summary>
        /// The path changes only when the dialog returns OK; cancelling leaves the saved folder
        /// unchanged. Assigning the property also saves it.
        /// </summary>
        private void SelectRecordingOutputFolder()
        {
            var folderBrowserDiolog = new FolderBrowserDialog();
            if (folderBrowserDiolog.ShowDialog() == DialogResult.OK)
                RecordingOutputFolderPath = folderBrowserDiolog.SelectedPath;
        }

        /// <summary>
        /// Rescans the ports and reassigns COMPort through its setter, which saves the result;
        /// UpdateSerialPort decides which port is used when the saved one is gone.
        /// </summary>
        private void RefreshSerialPorts()
        {
            COMPort = UpdateSerialPort(COMPort);
        }


        /// <summary>
        /// Goes through OpenReadDebug, so the debug-register view is reached by a navigation
        /// message rather than created here.
        /// </summary>
        private void ReadDebugRegisters()
        {
            OpenReadDebug();
        }

        /// <summary>
        /// Returns to the login view. Nothing needs saving here, because each setter has already
        /// saved its own value.
        /// </summary>
        private void CloseSettings()
        {
            Messenger.Default.Send(new WelcomeViewContentNavigationMessage(WelcomeViewContentType.Login));
        }



        private void OpenReadDebug()
        {
            Messenger.Default.Send(new WelcomeViewContentNavigationMessage(WelcomeViewContentType.ReadDebug));
        }
        /// <summary>
        /// An exception thrown while showing the dialog or saving the chosen path is logged and
        /// shown to the user instead of leaving the command.
        /// </summary>
        private void SelectConfigurationFolder()
        {
            try
            {
                var folderBrowserDiolog = new FolderBrowserDialog();
                if (folderBrowserDiolog.ShowDialog() == DialogResult.OK)
                    ConfigurationFileFolderPath = folderBrowserDiolog.SelectedPath;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                SystemNotification.ShowError(ex.Message);
            }
        }
        #endregion

        #region Properties


        /// <summary>
        /// Backing field for StartIndex, written by the StartIndex setter, which ExternalMode also
        /// uses.
        /// </summary>
        private int m_startIndex;

        public override ContentViewType ViewType => ContentViewType.ApplicationSettings;
        public override string HeaderTitle => Resources.ApplicationSettings;
        public override string HeaderImage => "../Images/BtnIcons58X50/advanced_icon.png";
        public override bool ShowEditControls => false;

        /// <summary>
        /// The setter stores and saves any int it is given. The constructor and RefreshSerialPorts
        /// pass the value through UpdateSerialPort first, so there it is matched against the ports
        /// present.
        /// </summary>
        public int COMPort
        {
            get => Settings.Default.ComPort;
            set
            {
                Settings.Default.ComPort = value;
                Settings.Default.Save();
                RaisePropertyChanged(() => COMPort);

            }
        }

        /// <summary>
        /// UpdateSerialPort replaces this list as a whole on every rescan, so bindings see one
        /// property change rather than item changes.
        /// </summary>
        private ObservableCollection<int> m_serialPortsValues;

        public ObservableCollection<int> SerialPortsValues
        {
            get => m_serialPortsValues;
            set
            {
                m_serialPortsValues = value;
                RaisePropertyChanged(() => SerialPortsValues);
            }
        }


        public bool SimulationMode
        {
            get => Settings.Default.SimulationMode;
            set
            {
                Settings.Default.SimulationMode = value;
                Settings.Default.Save();
                RaisePropertyChanged(() => SimulationMode);
            }
        }

        /// <summary>
        /// Two read-only properties are computed from this same setting, so both are raised here to
        /// keep bound states in step. NFC true makes SerialConnectionSettingsEnabled false and
        /// NfcReadDebugRegistersVisible true.
        /// </summary>
        public bool NFC
        {
            get => Settings.Default.NFC;
            set
            {
                Settings.Default.NFC = value;
                Settings.Default.Save();
                RaisePropertyChanged(() => NFC);
                RaisePropertyChanged(() => SerialConnectionSettingsEnabled);
                RaisePropertyChanged(() => NfcReadDebugRegistersVisible);
            }
        }

        private ObservableCollection<string> m_baudRatesValues;

        public ObservableCollection<string> BaudRatesValues
        {
            get => m_baudRatesValues;
            set
            {
                m_baudRatesValues = value;
                RaisePropertyChanged(() => BaudRatesValues);
            }
        }

        /// <summary>
        /// The constructor sets this to the first entry of BaudRatesValues when the saved value is
        /// null or empty.
        /// </summary>
        public string SelectedBaudRate
        {
            get => Settings.Default.SelectedBaudRate;
            set
            {
                Settings.Default.SelectedBaudRate = value;
                Settings.Default.Save();
                RaisePropertyChanged(() => SelectedBaudRate);
            }
        }

        public string NfcSerialNumber
        {
            get => Settings.Default.NFCSerialNumber;
            set
            {
                Settings.Default.NFCSerialNumber = value;
                Settings.Default.Save();
                RaisePropertyChanged(() => NfcSerialNumber);
            }
        }

        /// <summary>
        /// True exactly when NFC is false; it is raised from the NFC setter because it has no
        /// setter of its own.
        /// </summary>
        public bool SerialConnectionSettingsEnabled => !Settings.Default.NFC;

        public string ConfigurationBaseFileName
        {
            get => Settings.Default.ConfigurationFileBaseName;
            set
            {
                Settings.Default.ConfigurationFileBaseName = value;
                Settings.Default.Save();
                RaisePropertyChanged(() => ConfigurationBaseFileName);

            }
        }

        public string ConfigurationFileFolderPath
        {
            get => Settings.Default.ConfigurationFileFolder;
            set
            {
                Settings.Default.ConfigurationFileFolder = value;
                Settings.Default.Save();
                RaisePropertyChanged(() => ConfigurationFileFolderPath);
            }
        }

        public bool NfcReadDebugRegistersVisible => Settings.Default.NFC;

        private ObservableCollection<RecordingMode> m_recordingModeValues;

        public ObservableCollection<RecordingMode> RecordingModeValues
        {
            get => m_recordingModeValues;
            set
            {
                m_recordingModeValues = value;
                RaisePropertyChanged(() => RecordingModeValues);

            }
        }
        /// <summary>
        /// Changing the mode also raises StopsAfterEnabled, because that property is computed from
        /// it.
        /// </summary>
        public RecordingMode SelectedRecordingMode
        {
            get => Settings.Default.RecordingMode;
            set
            {
                Settings.Default.RecordingMode = value;
                Settings.Default.Save();
                RaisePropertyChanged(() => SelectedRecordingMode);
                RaisePropertyChanged(() => StopsAfterEnabled);
            }
        }

        public int StopsAfter
        {
            get => Settings.Default.RecordingStopsAfter;
            set
            {
                Settings.Default.RecordingStopsAfter = value;
                Settings.Default.Save();
                RaisePropertyChanged(() => StopsAfter);

            }
        }

        public string RecordingOutputFolderPath
        {
            get => Settings.Default.RecordingOutputFolderPath;
            set
            {
                Settings.Default.RecordingOutputFolderPath = value;
                Settings.Default.Save();
                RaisePropertyChanged(() => RecordingOutputFolderPath);
            }
        }

        public string RecordingBaseFileName
        {
            get => Settings.Default.RecordingFileBaseName;
            set
            {
                Settings.Default.RecordingFileBaseName = value;
                Settings.Default.Save();
                RaisePropertyChanged(() => RecordingBaseFileName);
            }
        }

        public int OutputStreamEvery
        {
            get => Settings.Default.RecordingOutputStreamEvery;
            set
            {
                Settings.Default.RecordingOutputStreamEvery = value;
                Settings.Default.Save();
                RaisePropertyChanged(() => OutputStreamEvery);
            }
        }

        public int RecordingFolderMaxSize
        {
            get => Settings.Default.RecordingFolderMaxSize;
            set
            {
                Settings.Default.RecordingFolderMaxSize = value;
                Settings.Default.Save();
                RaisePropertyChanged(() => RecordingFolderMaxSize);
            }
        }

        public int RecordingFileMaxSize
        {
            get => Settings.Default.RecordingFileMaxSize;
            set
            {
                Settings.Default.RecordingFileMaxSize = value;
                Settings.Default.Save();
                RaisePropertyChanged(() => RecordingFileMaxSize);
            }
        }

        /// <summary>
        /// Each recording-type checkbox maps to one flag of the saved RecordingType. The getter
        /// tests that flag with HasFlag, and the setter passes the flag and the checked value to
        /// SetFlag and stores the returned value.
        /// </summary>
        public bool OutputStreamChecked
        {
            get => Settings.Default.RecordingType.HasFlag(RecordingType.OutputStream);
            set
            {
                Settings.Default.RecordingType = Settings.Default.RecordingType
                    .SetFlag(RecordingType.OutputStream, value);
                Settings.Default.Save();
                RaisePropertyChanged(() => OutputStreamChecked);
            }
        }

        public bool CommunicationSnifferChecked
        {
            get => Settings.Default.RecordingType.HasFlag(RecordingType.CommunicationSniffer);
            set
            {
                Settings.Default.RecordingType = Settings.Default.RecordingType
                    .SetFlag(RecordingType.CommunicationSniffer, value);
                Settings.Default.Save();
                RaisePropertyChanged(() => CommunicationSnifferChecked);
            }
        }

        public bool DebugTraceChecked
        {
            get => Settings.Default.RecordingType.HasFlag(RecordingType.DebugTrace);
            set
            {
                Settings.Default.RecordingType = Settings.Default.RecordingType
                    .SetFlag(RecordingType.DebugTrace, value);
                Settings.Default.Save();
                RaisePropertyChanged(() => DebugTraceChecked);
            }
        }

        /// <summary>
        /// True only for RecordingMode.Auto; every other mode gives false.
        /// </summary>
        public bool StopsAfterEnabled => SelectedRecordingMode == RecordingMode.Auto;

        /// <summary>
        /// Each limit and each colour is saved on its own. The setters apply no range check and no
        /// ordering against the matching High value.
        /// </summary>
        public double ExternalLimitLow
        {
            get => Settings.Default.ExternalLimitLow;
            set
            {
                Settings.Default.ExternalLimitLow = value;
                Settings.Default.Save();
                RaisePropertyChanged(() => ExternalLimitLow);
            }
        }

        public Color ExternalLimitLowColor
        {
            get => Settings.Default.ExternalLimitLowColor;
            set
            {
                Settings.Default.ExternalLimitLowColor = value;
                Settings.Default.Save();
                RaisePropertyChanged(() => ExternalLimitLowColor);
            }
        }


        public double ExternalLimitHigh
        {
            get => Settings.Default.ExternalLimitHigh;
            set
            {
                Settings.Default.ExternalLimitHigh = value;
                Settings.Default.Save();
                RaisePropertyChanged(() => ExternalLimitHigh);
            }
        }

        public Color ExternalLimitHighColor
        {
            get => Settings.Default.ExternalLimitHighColor;
            set
            {
                Settings.Default.ExternalLimitHighColor = value;
                Settings.Default.Save();
                RaisePropertyChanged(() => ExternalLimitHighColor);
            }
        }

        public double InternalLimitLow
        {
            get => Settings.Default.InternalLimitLow;
            set
            {
                Settings.Default.InternalLimitLow = value;
                Settings.Default.Save();
                RaisePropertyChanged(() => InternalLimitLow);
            }
        }

        public Color InternalLimitLowColor
        {
            get => Settings.Default.InternalLimitLowColor;
            set
            {
                Settings.Default.InternalLimitLowColor = value;
                Settings.Default.Save();
                RaisePropertyChanged(() => InternalLimitLowColor);
            }
        }

        public double InternalLimitHigh
        {
            get => Settings.Default.InternalLimitHigh;
            set
            {
                Settings.Default.InternalLimitHigh = value;
                Settings.Default.Save();
                RaisePropertyChanged(() => InternalLimitHigh);
            }
        }

        public Color InternalLimitHighColor
        {
            get => Settings.Default.InternalLimitHighColor;
            set
            {
                Settings.Default.InternalLimitHighColor = value;
                Settings.Default.Save();
                RaisePropertyChanged(() => InternalLimitHighColor);
            }
        }

        /// <summary>
        /// ExternalMode is held only in memory, not in Settings, so it is set back to true on each
        /// construction.
        /// </summary>
        private bool m_externalMode;
        /// <summary>
        /// Setting it also moves StartIndex: true gives 0 and false gives 1. StartIndex raises its
        /// change before ExternalMode does.
        /// </summary>
        public bool ExternalMode
        {
            get => m_externalMode;
            set
            {
                m_externalMode = value;
                StartIndex = m_externalMode ? 0 : 1;
                RaisePropertyChanged(() => ExternalMode);

            }
        }

        public int StartIndex
        {
            get => m_startIndex;
            set
            {
                m_startIndex = value;
                RaisePropertyChanged(() => StartIndex);

            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Order matters here: BaudRatesValues is filled before the default baud rate is picked
        /// from it. If the saved BaudRates collection is empty, FirstOrDefault yields null and that
        /// null is saved.
        /// </summary>
        private void InitializeViewModel()
        {

            BaudRatesValues = new ObservableCollection<string>(Settings.Default.BaudRates.Cast<string>());
            if (string.IsNullOrEmpty(Settings.Default.SelectedBaudRate))
                SelectedBaudRate = BaudRatesValues.FirstOrDefault();

            // Rechecks the saved port against the ports present now and saves the result. A port
            // that has disappeared since the last run is replaced when the page is built.
            COMPort = UpdateSerialPort(Settings.Default.ComPort);

            // Offers every value of the RecordingMode enum, in the order that Enum.GetValues
            // returns them.
            RecordingModeValues = new ObservableCollection<RecordingMode>(Enum.GetValues(typeof(RecordingMode)).Cast<RecordingMode>());
            // Goes through the setter, so StartIndex starts at 0.
            ExternalMode = true;
        }

        /// <summary>
        /// Rebuilds SerialPortsValues from the ports found now. The given port is kept if it is in
        /// the list; otherwise the first port found is taken, and with no ports the given number is
        /// returned unchanged. For example, with ports 3 and 5, a saved 5 stays 5, a saved 7
        /// becomes 3, and with no ports at all 7 stays 7.
        /// </summary>
        private int UpdateSerialPort(int port)
        {
            SerialPortsValues = new ObservableCollection<int>(SerialPortsHelper.GetAllSerialPorts());
            bool bPortExists = false;

            foreach(int item in SerialPortsValues)
                if(item == port)
                {
                    bPortExists = true;
                    break;
                }

            if (bPortExists == false)
                if(SerialPortsValues.Count > 0)
                    port = SerialPortsValues[0];

            return port;
        }

        /// <summary>
        /// The rules come from SettingsUserControlViewModelValidator, which ValidationHelper
        /// applies to this instance.
        /// </summary>
        public override ValidationResult SelfValidate()
        {
            return Validation.ValidationHelper.Validate<SettingsUserControlViewModelValidator, SettingsUserControlViewModel>(this);
        }

        #endregion
        /// <summary>
        /// Logger named for the declaring type; SelectConfigurationFolder uses it to record dialog
        /// failures.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}

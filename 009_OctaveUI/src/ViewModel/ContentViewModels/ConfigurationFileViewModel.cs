/*
 * Lets the user choose a configuration file and load a water meter's settings from it, with the
 * edit, revert and save-changes controls hidden. Browse opens a file dialog filtered to .ini and
 * .txt files and stores the chosen path in FilePath, which also refreshes IsSaveEnable. Save hands
 * that path to the service manager. Both catch any exception, log it and show its message instead
 * of letting it escape the command.
 */
using System;
using FluentValidation.Results;
using GalaSoft.MvvmLight.Command;
using log4net;
using Microsoft.Win32;
using Octave.UI.IOC;
using Octave.UI.OctaveService;
using Octave.UI.SystemNotifications;
using Octave.UI.Validation;
using Octave.UI.Validation.ViewModelValidation;
using Octave.UI.ViewModel.ContentViewModels.Builder;

namespace Octave.UI.ViewModel.ContentViewModels
{
    public sealed class ConfigurationFileViewModel : ContentViewModelBase
    {
        /// <summary>
        /// One logger per declaring type, resolved once through reflection when the class is first
        /// used.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        private string m_filePath;
        public override ContentViewType ViewType
        {
            get { return ContentViewType.ConfigurationFile;}
        }

        public override bool ShowEditControls
        {
            get { return false; }
        }

        public override string HeaderTitle
        {
            get { return Properties.Resources.ConfigurationFile; }
        }

        public override string HeaderImage
        {
            get { return "../Images/BtnIcons58X50/advanced_icon.png"; }
        }

        public RelayCommand BrowseCommand { get; private set; }
        public RelayCommand SaveCommand { get; private set; }

        public string FilePath
        {
            get { return m_filePath; }
            set
            {
                m_filePath = value;
                RaisePropertyChanged(() => FilePath);
                RaisePropertyChanged(() => IsSaveEnable);
            }
        }

        /// <summary>
        /// False for null or an empty string. A path made only of spaces still counts as set.
        /// </summary>
        public bool IsSaveEnable
        {
            get
            {
                return FilePath != null && FilePath != string.Empty;
            }

        }

        public ConfigurationFileViewModel()
        {
            InitializeCommands();
        }

        private void InitializeCommands()
        {
            BrowseCommand = new RelayCommand(Browse);
            // Neither command has a can-execute check, so the commands themselves never disable.
            // IsSaveEnable is the only enable signal this class gives.
            SaveCommand = new RelayCommand(Save);
        }

        private void Browse()
        {
            try
            {
                // Configure open file dialog box
                OpenFileDialog lOpenFileDialog = new OpenFileDialog();
                lOpenFileDialog.DefaultExt = ".txt";
                lOpenFileDialog.Filter = "Configuration files (*.ini;*.txt)|*.ini;*.txt|All files (*.*)|*.*";

                // Show open file dialog box
                Nullable<bool> result = lOpenFileDialog.ShowDialog();

                // Process open file dialog box results 
                if (result == true)
                {
                    // ShowDialog returns null, false or true. Only true, when a file was accepted,
                    // replaces FilePath, so cancelling keeps the earlier choice.
                    FilePath = lOpenFileDialog.FileName;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                SystemNotification.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// The whole load runs inside the try, so a failure anywhere in it is logged and shown as
        /// an error message rather than propagating.
        /// </summary>
        private void Save()
        {

            try
            {
                // Load water meter configuration from ini file
                IOCContainer.Get<MeterServiceManager>().LoadWaterMeterFromConfigurationFile(FilePath, null, true);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                SystemNotification.ShowError(ex.Message);
            }
        }

        public override ValidationResult SelfValidate()
        {
            return ValidationHelper.Validate<ConfigurationFileViewModelValidator, ConfigurationFileViewModel>(this);
        }
    }
}

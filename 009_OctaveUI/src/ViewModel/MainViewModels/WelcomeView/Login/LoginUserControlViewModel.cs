/*
 * Drives the login screen in a fixed chain of asynchronous steps. LoginCommand runs Login, which
 * checks SelfValidate and then asks the shared meter service manager to log in with Roles. When
 * that step reports Success, its callback builds a User from the bound LoginUserName and Role and
 * starts the connect-and-acquire step. The second callback then sends a message that moves the
 * main window to the main view, or shows an error. OpenSettingsCommand only sends a message that
 * switches the welcome area to the settings view.
 */
using FluentValidation.Results;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.UI.Application;
using Octave.UI.Messages;
using Octave.UI.OctaveService;
using Octave.UI.ViewModel.ContentViewModels.Builder;
using Octave.WaterMeter.MeterLogic;
using Octave.WaterMeter.Users;
using System.Collections.Generic;
using Octave.Infra;
using log4net;
using Octave.UI.SystemNotifications;

namespace Octave.UI.ViewModel.MainViewModels.WelcomeView.Login
{
    public class LoginUserControlViewModel : WelcomeViewContentViewModelBase
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(LoginUserControlViewModel));

        #region Constructors


        /// <summary>
        /// Roles starts as an empty list, so the first Login call passes a list rather than null
        /// unless a binding has replaced it.
        /// </summary>
        public LoginUserControlViewModel(MeterServiceManager pOctaveServiceManager)
        {
            m_octaveServiceManager = pOctaveServiceManager;
            Roles = new List<string>();
            InitializeViewModel();
            InitializeCommands();

        }
        #endregion

        #region Commands

        /// <summary>
        /// Version is read once here from ApplicationHelper; the R&amp;D suffix is added by the
        /// getter, not stored.
        /// </summary>
        private void InitializeViewModel()
        {
            Version = ApplicationHelper.UiVersion;
        }
        private void InitializeCommands()
        {
            LoginCommand = new RelayCommand(Login);
            OpenSettingsCommand = new RelayCommand(OpenSettings);
        }
        public RelayCommand LoginCommand { get; private set; }
        public RelayCommand OpenSettingsCommand { get; private set; }

        private void OpenSettings()
        {
            Messenger.Default.Send(new WelcomeViewContentNavigationMessage(WelcomeViewContentType.Settings));
        }
        /// <summary>
        /// SelfValidate returns an empty FluentValidation result, which has no errors and so
        /// reports IsValid as true; the login call therefore always goes ahead.
        /// </summary>
        public void Login()
        {
            if (!SelfValidate().IsValid)
                return;
            // pShowProgressIndicator is passed as true for both the login and the following connect
            // steps.
            m_octaveServiceManager.Login(Roles, OnLoginOperationCompletionDelegate,
                pShowProgressIndicator: true);
        }

        /// <summary>
        /// Starts the connect step only on Success. The User is built from LoginUserName and Role
        /// as they are when the login completes. On any other status this callback does nothing
        /// further.
        /// </summary>
        private void OnLoginOperationCompletionDelegate(MeterCommandType pType, ResponseStatus pStatus)
        {
            if (pStatus == ResponseStatus.Success)
            {

                var user = new User(LoginUserName, Role);
                m_octaveServiceManager.ConnectAndAcquireMeterData(user,
                    OnConnectAcquireMeterDataCompletedDelegate,
                    pShowProgressIndicator: true);
            }
        }

        /// <summary>
        /// Ends the chain. On Success the main window is sent to the main view by message; on any
        /// other status an error keyed by the command type and status is shown. The water meter
        /// passed in is not kept here.
        /// </summary>
        private void OnConnectAcquireMeterDataCompletedDelegate(MeterCommandType pResponseType, ResponseStatus pResponseStatus,
            IWaterMeter pWaterMeter)
        {
            if (pResponseStatus == ResponseStatus.Success)
                Messenger.Default.Send(new MainWindowNavigationMessage(MainView.MainViewType.MainView));
            else
            SystemNotification.ShowError(pResponseType, pResponseStatus);
        }
        public override ValidationResult SelfValidate()
        {
            return new ValidationResult();
        }
        #endregion

        #region Properties





        private readonly MeterServiceManager m_octaveServiceManager;

        private string m_version;
        public override ContentViewType ViewType => ContentViewType.LoginUser;
        public override string HeaderTitle => Properties.Resources.Login;
        public override string HeaderImage => "../Images/BtnIcons58X50/advanced_icon.png";

        public string LoginUserName
        {
            get => m_userName;
            set
            {
                m_userName = value;
                RaisePropertyChanged(() => LoginUserName);
            }
        }

        public string Role
        {
            get => m_role;
            set
            {
                m_role = value;
                RaisePropertyChanged(() => Role);
            }
        }

        private string m_userName;
        private string m_role;
        private List<string> m_roles;


        public List<string> Roles
        {
            get => m_roles;
            set
            {
                m_roles = value;
                RaisePropertyChanged(() => Roles);
            }
        }

        /// <summary>
        /// The getter appends "(R&amp;D)" on each read while App.IsRnd is true. m_version itself
        /// stays plain, so repeated reads never double the suffix.
        /// </summary>
        public string Version
        {
            get
            {
                if (App.IsRnd)
                    return m_version + "(R&D)";
                return m_version;
            }
            set
            {
                m_version = value;
                RaisePropertyChanged(() => Version);
            }
        }

        #endregion
    }
}

/*
 * Runs a check, download and apply update cycle through one UpdateController that lives as long as
 * the view model. CheckForUpdates shows a progress indicator, sets the controller's location,
 * application id, key token and current version, re-wires three event handlers and starts an
 * asynchronous check. When the check finishes, the indicator closes, the check handler detaches
 * itself, and a download starts only on a successful, uncancelled, positive result. When the
 * download finishes, the user is asked whether to apply it. OnClose switches the welcome area to
 * the login content.
 */
using FluentValidation.Results;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Kjs.AppLife.Update.Controller;
using Octave.UI.Messages;
using Octave.UI.ProgressIndicator;
using Octave.UI.SystemNotifications;
using System;
using System.ComponentModel;
using System.Reflection;

namespace Octave.UI.ViewModel.MainViewModels.WelcomeView.AutoUpdates
{
    public class AutoUpdatesViewModel : WelcomeViewContentViewModelBase
    {
        /// <summary>
        /// The same controller is reused on every check, so its event subscriptions carry over from
        /// one call to the next.
        /// </summary>
        private UpdateController controller = new UpdateController();

        public override ContentViewModels.Builder.ContentViewType ViewType
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public override string HeaderTitle => Properties.Resources.Update;
        public override string HeaderImage => "../Images/BtnIcons58X50/advanced_icon.png";

        #region Commands

        public RelayCommand CheckForUpdatesCommand { get; private set; }

        #endregion Commands

        #region Constructor

        public AutoUpdatesViewModel()
            : base()
        {
            InitializeViewModel();
            InitializeCommands();

        }

        #endregion Constructor

        #region Inititalize

        private void InitializeViewModel()
        {
        }

        private void Controller_DownloadUpdateProgressChanged(object sender, DownloadUpdateProgressChangedEventArgs e)
        {
        }

        private void Controller_DownloadUpdateCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // The update is applied only if the user answers yes. Answering no leaves the
            // downloaded update unapplied.
            if (SystemNotification.ShowQuestion("Update found, do you want to apply it?"))
            {
                try
                {
                    controller.ApplyUpdate();
                }
                catch (Exception)
                {

                }
            }
        }

        private void Controller_CheckForUpdateCompleted(object sender, CheckForUpdateCompletedEventArgs e)
        {
            ProgressIndicatorHelper.CloseIndicator();
            // Once detached, this handler sees no later check completion unless CheckForUpdates
            // subscribes it again.
            controller.CheckForUpdateCompleted -= Controller_CheckForUpdateCompleted;

            // All three conditions must hold. For example, an Error, a cancellation or a false
            // Result only closes the indicator, and no download starts.
            if (e.Error == null && !e.Cancelled && e.Result)
                controller.DownloadUpdateAsync();
        }

        private void InitializeCommands()
        {
            // The command runs CheckForUpdates directly and passes no parameter.
            CheckForUpdatesCommand = new RelayCommand(CheckForUpdates);
        }

        #endregion Inititalize

        #region validation

        public override ValidationResult SelfValidate()
        {
            return new ValidationResult();
        }

        #endregion

        #region Internal commands impl

        public void CheckForUpdates()
        {
            ProgressIndicatorHelper.ShowIndicator("Updates", "Checking updates");
            controller.UpdateLocation = "https://www.applifeupdate.com/";
            controller.ApplicationId = new System.Guid("00000000-0000-0000-0000-000000000000");
            controller.PublicKeyToken = "<update-public-key-token>";
            // The controller is given the version of the running assembly as the current version.
            controller.Version = Assembly.GetExecutingAssembly().GetName().Version;
            // Each handler is removed before it is added again, so each event keeps exactly one
            // subscription even when the command runs repeatedly. Without this, a second check
            // would fire the apply question twice. Removing a handler that is not attached does
            // nothing.
            controller.CheckForUpdateCompleted -= Controller_CheckForUpdateCompleted;
            controller.DownloadUpdateCompleted -= Controller_DownloadUpdateCompleted;
            controller.DownloadUpdateProgressChanged -= Controller_DownloadUpdateProgressChanged;
            controller.CheckForUpdateCompleted += Controller_CheckForUpdateCompleted;
            controller.DownloadUpdateCompleted += Controller_DownloadUpdateCompleted;
            controller.DownloadUpdateProgressChanged += Controller_DownloadUpdateProgressChanged;
            // The check runs asynchronously. The indicator stays open until the completion handler
            // closes it.
            controller.CheckForUpdateAsync();
        }

        public void OnClose()
        {
            // The message goes out on the shared default messenger, so whichever registered
            // listener handles welcome navigation shows the login content.
            Messenger.Default.Send<WelcomeViewContentNavigationMessage>(new WelcomeViewContentNavigationMessage(WelcomeViewContentType.Login));
        }

        #endregion Internal commands impl
    }
}

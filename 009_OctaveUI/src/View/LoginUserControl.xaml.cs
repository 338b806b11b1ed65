/*
 * Runs the login screen. The close button exits the application. The login button authenticates
 * asynchronously, then stores the returned user id, token and name in static OctaveCommWrapper
 * properties and the roles on the view model. It may then check for updates on a background thread
 * before calling the view model's Login. The button is disabled and relabelled for the whole
 * attempt, and a finally block restores it, so every early return re-enables it as well.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using log4net;
using Octave.Communication.OctaveComm.Wrapper;
using Octave.UI.Application;
using Octave.UI.Services;
using Octave.UI.SystemNotifications;
using Octave.UI.ViewModel.MainViewModels.WelcomeView.Login;

namespace Octave.UI.View
{
    /// <summary>
    /// Interaction logic for LoginUserControl.xaml
    /// </summary>
    public partial class LoginUserControl
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(LoginUserControl));
        /// <summary>
        /// Static, so every instance of this control shares one authentication service and its
        /// retryer.
        /// </summary>
        private static AuthenticationService _authenticationService = new AuthenticationService(new LoginManager(), new AuthenticationRetryer(3));

        public LoginUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Close button click event.
        /// </summary>
        /// <param name="sender">Button</param>
        /// <param name="e">Event Args</param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            ApplicationHelper.CloseApplication();
        }

        /// <summary>
        /// Trigger login when button is clicked.
        /// </summary>
        /// <param name="sender">Login Button</param>
        /// <param name="e">Event Args</param>
        private async void LoginButton_Click(object sender, RoutedEventArgs e)
        {
            // Disabling the button stops a second click from starting a parallel authentication
            // while the awaits below are pending.
            LoginButton.Content = "Connecting...";
            LoginButton.IsEnabled = false;

            var loginResult = new LoginResult();

            try
            {
                // The DataContext must be a LoginUserControlViewModel. With any other type, as
                // yields null, and setting Roles or calling Login below would throw.
                LoginUserControlViewModel loginUserControlViewModel = DataContext as LoginUserControlViewModel;

                try
                {
                    loginResult = await _authenticationService.PerformAuthenticationAsync(this);
                    
                    // A null result means no authentication took place. It gets an info message
                    // rather than an error, and the return skips both the update check and the
                    // login.
                    if (loginResult == null)
                    {
                        SystemNotification.ShowInfo("You must authenticate to use this software.");
                        return;
                    }
                    
                    // A null or empty token counts as a failed authentication, even when a result
                    // object came back.
                    if (!string.IsNullOrEmpty(loginResult.Token))
                    {
                        // Store authentication internally
                        OctaveCommWrapper.Userid = loginResult.UserId;
                        OctaveCommWrapper.Token = loginResult.Token;
                        OctaveCommWrapper.UserName = loginResult.UserName;

                        loginUserControlViewModel.Roles = loginResult.Roles;
                    }
                    else
                    {
                        SystemNotification.ShowError("Authentication failed.");
                        return;
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from authenticating or storing the credentials is logged and
                    // shown as a generic error. The return prevents the update check and the
                    // login.
                    Log.Error(ex);
                    SystemNotification.ShowError("An unexpected error occurred during authentication.");
                    return;
                }

                bool updatesStarted = false;
                // Updates are checked only while the flag is set and the result reports a
                // connection.
                if (Services.Updater.NeedToCheckUpdates && loginResult.IsConnected)
                {
                    // Clearing the flag before the check means later login attempts skip it, even
                    // if this check fails.
                    Services.Updater.NeedToCheckUpdates = false;
                    var hasError = false;
                    // Task.Run keeps the update check off the UI thread. The captured hasError is
                    // passed by ref, so after the await it holds whatever the updater set on the
                    // background thread.
                    updatesStarted = await Task.Run(() =>
                        CheckUpdates(ref hasError));
                    if (hasError)
                    {
                        SystemNotification.ShowInfo(
                            "We couldn't check for updates. Please check your internet connection. You can continue using the app as usual.");
                    }
                }
                // If the update check returned true, the view model's Login is not called.
                // Otherwise, including when no check ran, login proceeds.
                if (!updatesStarted)
                {
                    loginUserControlViewModel.Login();
                }
            }
            finally
            {
                LoginButton.IsEnabled = true;
                LoginButton.Content = "Connect";
            }
        }

        /// <summary>
        /// Check for update
        /// </summary>
        private bool CheckUpdates(ref bool hasError)
        {
            // Resetting to false first means the caller sees an error only if the updater itself
            // sets it.
            hasError = false;
            return Services.Updater.CheckUpdates(ref hasError);
        }
    }
}

/*
 * Signs the user in through the login manager and retries MSAL UI-required and client errors after
 * a yes/no prompt. When an exception still escapes, it closes the application.
 */
using System;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Microsoft.Identity.Client;
using System.Windows;
using log4net;
using Octave.UI.SystemNotifications;
using Octave.UI.Application;

namespace Octave.UI.Services
{
    public class AuthenticationService
    {
        private readonly ILoginManager _loginManager;
        private readonly AuthenticationRetryer _retryer;
        private static readonly ILog Log = LogManager.GetLogger(typeof(AuthenticationService));

        public AuthenticationService(ILoginManager loginManager, AuthenticationRetryer retryer)
        {
            _loginManager = loginManager;
            _retryer = retryer;
        }

        public async Task<LoginResult> PerformAuthenticationAsync(DependencyObject parent)
        {
            try
            {
                // Only these two MSAL exception types are retried; anything else, including the
                // exception LoginManager throws when no offline token is usable, goes straight to
                // the catch below.
                Func<Exception, bool> exceptionFilter = ex => ex is MsalUiRequiredException || ex is MsalClientException;
                return await _retryer.ExecuteAsync(() => _loginManager.AuthenticateAsync(parent), exceptionFilter,
                    () => SystemNotification.ShowQuestion("Authentication attempt failed, do you want to try again?"));
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                // Reached only by rethrown exceptions; if the user declines a retry, the retryer
                // returns null and this shutdown path is not taken.
                HandleAuthenticationFailure();
                throw;
            }
        }

        private void HandleAuthenticationFailure()
        {
            SystemNotification.ShowInfo("You must authenticate to use this software. The application will now close.");
            Application.ApplicationHelper.CloseApplication();
        }
    }

}

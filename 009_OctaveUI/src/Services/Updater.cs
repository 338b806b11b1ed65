/*
 * Checks for an application update and installs it without asking when the major version rises;
 * otherwise it asks the user first. A progress indicator is shown on the UI thread meanwhile.
 * CheckUpdates runs the check synchronously on the calling thread. Its return value says whether
 * an update was applied, and hasError says whether an exception occurred.
 */
using Kjs.AppLife.Update.Controller;
using GalaSoft.MvvmLight.Threading;
using log4net;
using Octave.UI.ProgressIndicator;
using Octave.UI.SystemNotifications;
using System;
using System.Reflection;

namespace Octave.UI.Services
{
    public static class Updater
    {
        public static string LastErrorMessage { get; set; }
        public static bool NeedToCheckUpdates { get; set; } = true;

        private static readonly ILog Log = LogManager.GetLogger(typeof(Updater));

        /// <summary>
        /// The finally block closes the indicator on every exit, including the early return when no
        /// update is found.
        /// </summary>
        public static bool CheckUpdates(ref bool hasError)
        {
            var isUpdated = false;
            hasError = false;

            var updateController = new UpdateController
            {
                UseHostAssemblyVersion = true,
                UpdateLocation = "https://www.applifeupdate.com/",
                PublicKeyToken = "<RSAKeyValue><Modulus>YOUR_PUBLIC_KEY_MODULUS</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>",
                ApplicationId = new Guid("00000000-0000-0000-0000-000000000000"),
                Version = Assembly.GetExecutingAssembly().GetName().Version,
                EnableAutoChaining = true
            };

            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                ProgressIndicatorHelper.ShowIndicator("Updates", "Checking updates.");
            });

            try
            {
                if (!updateController.CheckForUpdate())
                {
                    return false;
                }

                var info = updateController.CurrentUpdate;
                var version = updateController.Version;

                // Example: running 2.3 with update 3.0 is major and applies at once; update 2.4 is
                // minor and needs a yes to the prompt.
                if (IsMajorUpdate(info.Version, version))
                {
                    ApplyUpdate(updateController, "A major update is being applied.");
                    isUpdated = true;
                }
                else if (SystemNotification.ShowQuestion("A minor update is available. Would you like to install it now?"))
                {
                    ApplyUpdate(updateController, "A minor update is being applied.");
                    isUpdated = true;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                // Failures while checking, downloading or applying are logged and reported through
                // hasError instead of thrown; isUpdated keeps whatever value it had.
                hasError = true;
            }
            finally
            {
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    ProgressIndicatorHelper.CloseIndicator();
                });
            }

            return isUpdated;
        }

        /// <summary>
        /// Compares only the major components, so 2.9 to 2.10, or a lower major, never counts as
        /// major.
        /// </summary>
        private static bool IsMajorUpdate(Version updateVersion, Version currentVersion) =>
            updateVersion.Major > currentVersion.Major;

        private static void ApplyUpdate(UpdateController controller, string progressMessage)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                ProgressIndicatorHelper.ShowIndicator("Updates", progressMessage);
            });
            controller.DownloadUpdate();
            controller.ApplyUpdate();
        }
    }
}

// Stand-in for the AppLife Update controller (Kjs.AppLife.Update.Controller), the commercial update
// service the program checks for updates with; it is not served. It answers that no update is available.
using System;
using System.ComponentModel;

namespace Kjs.AppLife.Update.Controller
{
    public class UpdateInformation
    {
        public Version Version { get; set; }
    }

    public class CheckForUpdateCompletedEventArgs : AsyncCompletedEventArgs
    {
        public CheckForUpdateCompletedEventArgs(bool pResult, Exception pError, bool pCancelled)
            : base(pError, pCancelled, null)
        {
            Result = pResult;
        }

        public bool Result { get; }
    }

    public class DownloadUpdateProgressChangedEventArgs : ProgressChangedEventArgs
    {
        public DownloadUpdateProgressChangedEventArgs(int pProgressPercentage)
            : base(pProgressPercentage, null)
        {
        }
    }

    public class UpdateController
    {
        public bool UseHostAssemblyVersion { get; set; }
        public string UpdateLocation { get; set; }
        public string PublicKeyToken { get; set; }
        public Guid ApplicationId { get; set; }
        public Version Version { get; set; }
        public bool EnableAutoChaining { get; set; }
        public UpdateInformation CurrentUpdate { get; private set; }

        /// <summary>Set (by tests) to make CheckForUpdate fail as an unreachable update service does.</summary>
        public static Exception CheckFailure { get; set; }

        public event EventHandler<CheckForUpdateCompletedEventArgs> CheckForUpdateCompleted;
        public event AsyncCompletedEventHandler DownloadUpdateCompleted;
        public event EventHandler<DownloadUpdateProgressChangedEventArgs> DownloadUpdateProgressChanged;

        public bool CheckForUpdate()
        {
            if (CheckFailure != null) throw CheckFailure;
            CurrentUpdate = null;
            return false;
        }

        public void CheckForUpdateAsync()
        {
            // Raises CheckForUpdateCompleted on the calling thread before returning, and an
            // exception set in CheckFailure is thrown from this call instead of arriving in the
            // event's Error. The AppLife controller instead completes the check in the background
            // and reports errors through the event.
            CheckForUpdateCompleted?.Invoke(this, new CheckForUpdateCompletedEventArgs(CheckForUpdate(), null, false));
        }

        public void DownloadUpdate()
        {
            throw new InvalidOperationException("No update is available.");
        }

        public void DownloadUpdateAsync()
        {
            DownloadUpdateCompleted?.Invoke(this, new AsyncCompletedEventArgs(new InvalidOperationException("No update is available."), false, null));
        }

        public void ApplyUpdate()
        {
            throw new InvalidOperationException("No update is available.");
        }
    }
}

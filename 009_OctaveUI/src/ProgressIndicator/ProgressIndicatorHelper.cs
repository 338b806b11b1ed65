/*
 * Gives non-UI code a static way to drive the progress indicator by sending show, report and close
 * messages through the default MVVM Light messenger, so callers never touch the indicator
 * directly.
 */
using GalaSoft.MvvmLight.Messaging;
using Octave.UI.Messages.ProgressIndicatorMessages;

namespace Octave.UI.ProgressIndicator
{
    public static class ProgressIndicatorHelper
    {
        public static void ShowIndicator(string pHeader, string pProgressMessage)
        {
            Messenger.Default.Send(new ShowProgressIndicatorMessage(pHeader, pProgressMessage));
        }

        public static void CloseIndicator()
        {
            Messenger.Default.Send(new CloseProgressIndicatorMessage());
        }

        public static void ReportProgress(string pProgressMessage)
        {
            Messenger.Default.Send(new ReportProgressMessage(pProgressMessage));
        }
    }
}

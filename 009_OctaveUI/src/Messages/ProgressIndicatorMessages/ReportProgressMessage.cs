/*
 * MVVM Light message carrying one text string, ProgressMessage, which is given when the message is
 * built.
 */
using GalaSoft.MvvmLight.Messaging;

namespace Octave.UI.Messages.ProgressIndicatorMessages
{
    public class ReportProgressMessage : MessageBase
    {
        public string ProgressMessage { get; set; }
        public ReportProgressMessage(string pProgressMessage)
        {
            ProgressMessage = pProgressMessage;
        }

    }
}

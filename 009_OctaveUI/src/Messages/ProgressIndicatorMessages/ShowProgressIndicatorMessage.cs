/*
 * MVVM Light message carrying two strings, a header and a progress text, which are both passed to
 * the constructor and can be set again later.
 */
using GalaSoft.MvvmLight.Messaging;

namespace Octave.UI.Messages.ProgressIndicatorMessages
{
    public class ShowProgressIndicatorMessage : MessageBase
    {
        public string Header { get; set; }
        public string ProgressMessage { get; set; }

        public ShowProgressIndicatorMessage(string pHeader, string pProgressMessage)
        {
            Header = pHeader;
            ProgressMessage = pProgressMessage;
        }
    }
}

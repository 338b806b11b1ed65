/*
 * MVVM Light message carrying a single Enable flag given at construction.
 */
using GalaSoft.MvvmLight.Messaging;

namespace Octave.UI.Messages
{
    public class EnableEventsMessage : MessageBase
    {
        public bool Enable { get; set; }

        public EnableEventsMessage(bool enable)
        {
            Enable = enable;
        }      
    }
}

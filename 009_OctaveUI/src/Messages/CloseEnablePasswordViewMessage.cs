/*
 * MVVM Light message carrying one Success flag set by the sender at construction.
 */
using GalaSoft.MvvmLight.Messaging;

namespace Octave.UI.Messages
{
    public class CloseEnablePasswordViewMessage : MessageBase
    {
        public bool Success { get; set; }

        public CloseEnablePasswordViewMessage (bool success)
        {
            Success = success;
        }

    }
}

/*
 * Empty MVVM Light message; its type alone is the signal.
 */
using GalaSoft.MvvmLight.Messaging;

namespace Octave.UI.Messages
{
    public class CloseAsicRegistersViewMessage : MessageBase
    {
    }
}

/*
 * Empty MVVM Light message; its type alone is the signal.
 */
using GalaSoft.MvvmLight.Messaging;

namespace Octave.UI.Messages.RecordingIndicatorMessages
{
    public class UserStoppedRecordingMessage : MessageBase
    { }
}

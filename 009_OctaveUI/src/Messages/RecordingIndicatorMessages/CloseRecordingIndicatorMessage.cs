using GalaSoft.MvvmLight.Messaging;

namespace Octave.UI.Messages.RecordingIndicatorMessages
{
    /// <summary>
    /// A message to send to the recording indicator to close it
    /// </summary>
    public class CloseRecordingIndicatorMessage : MessageBase
    { }
}

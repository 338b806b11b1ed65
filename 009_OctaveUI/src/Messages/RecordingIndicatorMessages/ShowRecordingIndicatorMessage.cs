using GalaSoft.MvvmLight.Messaging;

namespace Octave.UI.Messages.RecordingIndicatorMessages
{
    /// <summary>
    /// A message to send to the recording indicator to start it (show it to user)
    /// </summary>
    public class ShowRecordingIndicatorMessage : MessageBase
    {
        /// <summary>
        /// is it timed recording or on-demand
        /// </summary>
        public bool TimedRecording { get; private set; }

        /// <summary>
        /// Interval between each recording if TimedRecording true
        /// </summary>
        public int RecordingInterval { get; private set; }

        /// <summary>
        /// Start the recording indicator
        /// </summary>
        /// <param name="pTimedRecording">Is it timed recording</param>
        /// <param name="pRecordingInterval">Interval between each recording if true</param>
        public ShowRecordingIndicatorMessage(bool pTimedRecording, int pRecordingInterval)
        {
            TimedRecording = pTimedRecording;
            RecordingInterval = pRecordingInterval;

        }
    }
}

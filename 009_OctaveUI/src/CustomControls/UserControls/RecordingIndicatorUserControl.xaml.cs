using System;
using System.Windows;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Messaging;
using Octave.UI.Messages.RecordingIndicatorMessages;

namespace Octave.UI.CustomControls.UserControls
{
    /// <summary>
    /// Shows how long a recording has run, or for a time-based recording how long it has left,
    /// and lets the user stop it.
    /// </summary>
    public partial class RecordingIndicatorUserControl
    {
        private readonly DispatcherTimer m_timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
        private int m_elapsedSeconds;

        public event RoutedEventHandler CancelButtonClick;

        /// <summary>
        /// When true the indicator counts down from RecordingTimeInterval.
        /// </summary>
        public bool IsTimeBasedRecording { get; set; }

        /// <summary>
        /// Length of a time-based recording, in seconds.
        /// </summary>
        public int RecordingTimeInterval { get; set; }

        public RecordingIndicatorUserControl()
        {
            InitializeComponent();
            m_timer.Tick += (pSender, pE) =>
            {
                m_elapsedSeconds++;
                ShowTime();
            };
        }

        public void Start()
        {
            m_elapsedSeconds = 0;
            ShowTime();
            m_timer.Start();
        }

        public void Stop()
        {
            m_timer.Stop();
        }

        private void ShowTime()
        {
            int seconds = IsTimeBasedRecording ? Math.Max(RecordingTimeInterval - m_elapsedSeconds, 0) : m_elapsedSeconds;
            TimeTextBlock.Text = TimeSpan.FromSeconds(seconds).ToString(@"hh\:mm\:ss");
        }

        private void StopButton_OnClick(object pSender, RoutedEventArgs pE)
        {
            Messenger.Default.Send(new UserStoppedRecordingMessage());
            CancelButtonClick?.Invoke(this, pE);
        }
    }
}

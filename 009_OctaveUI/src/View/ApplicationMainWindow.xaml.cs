using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Octave.UI.Application;
using Octave.UI.Messages;
using Octave.UI.Messages.ProgressIndicatorMessages;
using Octave.UI.Messages.RecordingIndicatorMessages;
using System.Windows;
using System.Windows.Media.Effects;
using System.Windows.Input;


namespace Octave.UI.View
{
    /// <summary>
    /// Represents the main window.
    /// </summary>
    public partial class ApplicationMainWindow
    {
        /// <summary>
        /// Configured the commands i.e. sets the hot-keys for each command.
        /// </summary>
        private static void ConfigureCommands()
        {
            //Full Screen
            FullScreenCommand.InputGestures.Add(new KeyGesture(Key.F11));
            // The gestures belong to the window's command bindings, so a right click anywhere in
            // the window toggles full screen.
            FullScreenCommand.InputGestures.Add(new MouseGesture(MouseAction.RightClick));

            //Exit
            ExitCommand.InputGestures.Add(new KeyGesture(Key.F12));
        }

        /// <summary>
        /// Full Screen command handler
        /// </summary>
        /// <param name="pSender">Sender</param>
        /// <param name="pE">Event args</param>
        private void FullScreenCommand_OnExecuted(object pSender, ExecutedRoutedEventArgs pE)
        {
            if (WindowState != WindowState.Maximized)
            {
                // Dropping to Normal before removing the chrome and maximizing again makes WPF lay
                // out the maximized window afresh without a border, so it fills the screen.
                WindowState = WindowState.Normal;
                WindowStyle = WindowStyle.None;
                WindowState = WindowState.Maximized;
            }
            else
            {
                // Both branches leave WindowStyle at None, so the window never has a title bar.
                // Moving it relies on DragMove in the mouse-down handler.
                WindowState = WindowState.Normal;
                // The restored size is 1366 by 730.
                Height = 730;
                Width = 1366;
                WindowStyle = WindowStyle.None;
            }

            // Sent after the state change so receivers get the new state, either Maximized or
            // Normal.
            Messenger.Default.Send(new MainWindowStateChangedMessage(WindowState));
        }

        /// <summary>
        /// Escape command handler
        /// </summary>
        /// <param name="pSender">Sender</param>
        /// <param name="pE">Event args</param>
        private void ExitCommand_OnExecuted(object pSender, ExecutedRoutedEventArgs pE)
        {
            // F12 closes the whole application, not just this window.
            ApplicationHelper.CloseApplication();
        }
        /// <summary>
        /// Construction
        /// </summary>
        public ApplicationMainWindow()
        {
            // The named popups and user controls exist only after InitializeComponent, so it must
            // run before registering handlers that use them.
            InitializeComponent();

            // The commands are static, so these gestures are added to shared collections each time
            // a window is constructed.
            ConfigureCommands();

            // Registered last, so no message can reach a handler before the window's controls are
            // created.
            RegisterForMessages();
        }

        /// <summary>
        /// Method to check if any popup is open
        /// </summary>
        /// <returns>True if popup is open, false if not</returns>
        private bool PopupOpen()
        {
            // Every popup must be listed here. Closing the progress popup and dragging the window
            // both depend on this check.
            return ProgressIndicatorPopup.IsOpen || RecordingIndicatorPopup.IsOpen || AsicRegistersPopup.IsOpen || FlowSimulationPopup.IsOpen || EnablePasswordPopup.IsOpen || AcamCalibrationPopup.IsOpen;
        }

        /// <summary>
        /// Blur effect enable or disable method
        /// </summary>
        /// <param name="enable">Enable is true, Disable is false</param>
        private void BlurEffectEnable(bool enable)
        {
            if (enable)
            {
                // A box kernel with a radius of 2 gives a light blur behind the popup. The
                // progress and recording popups do not blur the window.
                var blurEffect = new BlurEffect { KernelType = KernelType.Box, Radius = 2 };

                this.Effect = blurEffect;
                return;
            }

            this.Effect = null;
        }

        /// <summary>
        /// Method to open the progress indicator popup
        /// </summary>
        /// <param name="pHeader">Header</param>
        /// <param name="pProgressMessage">Progress text message</param>
        private void OpenProgressPopup(string pHeader, string pProgressMessage)
        {
            ProgressIndicatorUserControl.Header = pHeader;
            ProgressIndicatorUserControl.ProgressMessage = pProgressMessage;
            ProgressIndicatorPopup.IsOpen = true;
            this.IsEnabled = false;
        }

        /// <summary>
        /// Method to close the progress indicator popup
        /// </summary>
        private void CloseProgressPopup()
        {
            ProgressIndicatorPopup.IsOpen = false;
            // Only the header is cleared here. The next OpenProgressPopup sets both the header and
            // the message.
            ProgressIndicatorUserControl.Header = null;

            if (!PopupOpen())
            {
                // The window is re-enabled only when no other popup is still open, because a
                // progress popup can be opened while another popup is showing.
                this.IsEnabled = true;
            }
        }
        /// <summary>
        /// Method to close the Recording indicator popup
        /// </summary>
        private void CloseRecordingIndicatorPopup()
        {
            RecordingIndicatorPopup.IsOpen = false;
            this.IsEnabled = true;
            // The recording control is stopped after the popup is hidden and the window is
            // re-enabled.
            RecordingIndicatorUserControl.Stop();
        }

        /// <summary>
        /// Method to open the Recording indicator popup
        /// </summary>
        /// <param name="pTimedRecording"></param>
        /// <param name="pRecordingInterval"></param>
        private void OpenRecordingIndicatorPopup(bool pTimedRecording, int pRecordingInterval)
        {
            RecordingIndicatorPopup.IsOpen = true;
            // The recording mode and interval are set before Start so that Start uses the values
            // from this message.
            RecordingIndicatorUserControl.IsTimeBasedRecording = pTimedRecording;
            RecordingIndicatorUserControl.RecordingTimeInterval = pRecordingInterval;
            RecordingIndicatorUserControl.Start();
            this.IsEnabled = false;
        }

        /// <summary>
        /// Method to close the Asic Registers Viewer popup
        /// </summary>
        private void CloseAsicRegistersPopup()
        {
            AsicRegistersPopup.IsOpen = false;
            this.IsEnabled = true;
            BlurEffectEnable(false);
        }

        /// <summary>
        /// Method to open the Asic Registers Viewer popup
        /// </summary>
        private void OpenAsicRegistersPopup()
        {
            AsicRegistersPopup.IsOpen = true;
            this.IsEnabled = false;
            BlurEffectEnable(true);
        }

        /// <summary>
        /// Method to close the Flow Simulation popup
        /// </summary>
        private void CloseFlowSimulationPopup()
        {
            FlowSimulationPopup.IsOpen = false;
            this.IsEnabled = true;
            BlurEffectEnable(false);
        }

        /// <summary>
        /// Method to open the flow simulation popup
        /// </summary>
        private void OpenFlowSimulationPopup()
        {
            FlowSimulationPopup.IsOpen = true;
            this.IsEnabled = false;
            BlurEffectEnable(true);
        }

        /// <summary>
        /// Method to close the Enable Password popup
        /// </summary>
        private void CloseEnablePasswordPopup()
        {
            EnablePasswordPopup.IsOpen = false;
            this.IsEnabled = true;
            BlurEffectEnable(false);
        }

        /// <summary>
        /// Method to open the Enable Password popup
        /// </summary>
        private void OpenEnablePasswordPopup()
        {
            EnablePasswordPopup.IsOpen = true;
            this.IsEnabled = false;
            BlurEffectEnable(true);
        }

        /// <summary>
        /// Method to close the Acam Calibration popup
        /// </summary>
        private void CloseAcamCalibrationPopup()
        {
            // Events are turned off before the popup closes, mirroring the open path, which turns
            // them on only after the popup is shown.
            Messenger.Default.Send(new EnableEventsMessage(false));
            AcamCalibrationPopup.IsOpen = false;
            this.IsEnabled = true;
            BlurEffectEnable(false);
        }

        /// <summary>
        /// Method to open the Acam Calibration popup
        /// </summary>
        private void OpenAcamCalibrationPopup()
        {
            AcamCalibrationPopup.IsOpen = true;
            this.IsEnabled = false;
            BlurEffectEnable(true);
            // Sent last, so events are enabled only once the popup is open and the window is
            // locked.
            Messenger.Default.Send(new EnableEventsMessage(true));
        }

        /// <summary>
        /// Method to register for messages passed using the messenger
        /// </summary>
        private void RegisterForMessages()
        {
            //Register messages for progress indicator popup
            Messenger.Default.Register<ShowProgressIndicatorMessage>(this, ShowProgressIndicatorMessage);
            // Every registration uses this window as the recipient, so unregistering the window
            // removes all of them at once.
            Messenger.Default.Register<CloseProgressIndicatorMessage>(this, CloseProgressIndicatorMessage);
            Messenger.Default.Register<ReportProgressMessage>(this, ReportProgressMessage);
            
            //Register messages for recording indicator popup
            Messenger.Default.Register<ShowRecordingIndicatorMessage>(this, ShowRecordingIndicatorMessage);
            Messenger.Default.Register<CloseRecordingIndicatorMessage>(this, CloseRecordingIndicatorMessage);

            //Register messages for asic registers viewer popup
            Messenger.Default.Register<ShowAsicRegistersViewMessage>(this, ShowAsicRegistersViewMessage);
            Messenger.Default.Register<CloseAsicRegistersViewMessage>(this, CloseAsicRegistersViewMessage);

            //Register messages for flow simulation popup
            Messenger.Default.Register<ShowFlowSimulationViewMessage>(this, ShowFlowSimulationViewMessage);
            Messenger.Default.Register<CloseFlowSimulationViewMessage>(this, CloseFlowSimulationViewMessage);

            //Register messages for Enable Password popup
            Messenger.Default.Register<ShowEnablePasswordViewMessage>(this, ShowEnablePasswordViewMessage);
            Messenger.Default.Register<CloseEnablePasswordViewMessage>(this, CloseEnablePasswordViewMessage);

            //Register messages for Acam Calibration popup
            Messenger.Default.Register<ShowAcamCalibrationViewMessage>(this, ShowAcamCalibrationViewMessage);
        }

        /// <summary>
        /// Close message popup message handler
        /// </summary>
        /// <param name="pMessage">Close Popup Message</param>
        private void CloseAsicRegistersViewMessage(CloseAsicRegistersViewMessage pMessage)
        {
            CloseAsicRegistersPopup();
        }

        /// <summary>
        /// Message Popup Message Handler
        /// </summary>
        /// <param name="pMessage">Show Popup Message</param>
        private void ShowAsicRegistersViewMessage(ShowAsicRegistersViewMessage pMessage)
        {
            // Unlike the recording and progress handlers, this runs directly, so the message must
            // be sent on the UI thread. The same holds for the flow simulation, password and Acam
            // calibration handlers.
            OpenAsicRegistersPopup();
        }

        /// <summary>
        /// Close Flow Simulation popup message handler
        /// </summary>
        /// <param name="pMessage">Close Flow Simulation Popup Message</param>
        private void CloseFlowSimulationViewMessage(CloseFlowSimulationViewMessage pMessage)
        {
            CloseFlowSimulationPopup();
        }

        /// <summary>
        /// Show Flow Simulation popup message handler
        /// </summary>
        /// <param name="pMessage">Show Flow Simulation Popup Message</param>
        private void ShowFlowSimulationViewMessage(ShowFlowSimulationViewMessage pMessage)
        {
            OpenFlowSimulationPopup();
        }

        /// <summary>
        /// Show Enable Password popup message handler
        /// </summary>
        /// <param name="pMessage">Show Enable Password Popup Message</param>
        private void ShowEnablePasswordViewMessage(ShowEnablePasswordViewMessage pMessage)
        {
            OpenEnablePasswordPopup();
        }

        /// <summary>
        /// Close Enable Password popup message handler
        /// </summary>
        /// <param name="pMessage">Close Enable Password Popup Message</param>
        private void CloseEnablePasswordViewMessage(CloseEnablePasswordViewMessage pMessage)
        {
            CloseEnablePasswordPopup();
        }

        /// <summary>
        /// Close recording indicator popup message handler
        /// </summary>
        /// <param name="pMessage">Close Recording Indicator Popup Message</param>
        private void CloseRecordingIndicatorMessage(CloseRecordingIndicatorMessage pMessage)
        {
            // Recording and progress messages may arrive off the UI thread. CheckBeginInvokeOnUI
            // runs the action at once on the UI thread and queues it otherwise, which needs
            // DispatcherHelper to be initialized on the UI thread.
            DispatcherHelper.CheckBeginInvokeOnUI(CloseRecordingIndicatorPopup);
        }

        /// <summary>
        /// Show Recording Indicator popp message handler
        /// </summary>
        /// <param name="pMessage">Show Recording Indicator Popup Message</param>
        private void ShowRecordingIndicatorMessage(ShowRecordingIndicatorMessage pMessage)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                OpenRecordingIndicatorPopup(pMessage.TimedRecording, pMessage.RecordingInterval);
            });
        }

        /// <summary>
        /// Close progress indicator message handler
        /// </summary>
        /// <param name="pMessage">Close Progress Indicator Popup Message</param>
        private void CloseProgressIndicatorMessage(CloseProgressIndicatorMessage pMessage)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(CloseProgressPopup);
        }

        /// <summary>
        /// Show Progress Indicator message handler
        /// </summary>
        /// <param name="pMessage">Show Progress Indicator Popup Message</param>
        private void ShowProgressIndicatorMessage(ShowProgressIndicatorMessage pMessage)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                OpenProgressPopup(pMessage.Header, pMessage.ProgressMessage);
            });
        }

        /// <summary>
        /// Report progress message handler
        /// </summary>
        /// <param name="pMessage">Report Progress Message</param>
        private void ReportProgressMessage(ReportProgressMessage pMessage)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                // This only replaces the text. It does not open the progress popup, so a report
                // sent while the popup is closed stays hidden until the next open.
                ProgressIndicatorUserControl.ProgressMessage = pMessage.ProgressMessage;
            });
        }
        /// <summary>
        /// Show Acam Calibration popup message handler
        /// </summary>
        /// <param name="pMessage">Show Acam Calibration Popup Message</param>
        private void ShowAcamCalibrationViewMessage(ShowAcamCalibrationViewMessage pMessage)
        {
            OpenAcamCalibrationPopup();
        }

        /// <summary>
        /// User Control Cancel Button Click Handler
        /// </summary>
        /// <param name="pSender">Sender</param>
        /// <param name="pE">Event Args</param>
        private void ProgressIndicatorUserControl_OnCancelButtonClick(object pSender, RoutedEventArgs pE)
        {
            // The cancel button goes through the same close path as CloseProgressIndicatorMessage,
            // including the check for other open popups.
            CloseProgressPopup();
        }

        /// <summary>
        /// Window mouse left button down event handler
        /// Drag Move the window to desired position
        /// </summary>
        /// <param name="pSender">Sender</param>
        /// <param name="pE">Mouse Button Event Args</param>
        private void ApplicationMainWindow_OnMouseLeftButtonDown(object pSender, MouseButtonEventArgs pE)
        {
            // Dragging is blocked while any popup is open so the window cannot move away from the
            // popup it hosts.
            if (!PopupOpen())
            {
                // DragMove throws InvalidOperationException when the left button is no longer
                // pressed. The exception is swallowed so a quick click does nothing.
                try
                {
                    DragMove();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Cancelling from the recording control stops the indicator and re-enables the window
        /// through the same path as the close message.
        /// </summary>
        private void RecordingIndicatorUserControl_OnCancelButtonClick(object pSender, RoutedEventArgs pE)
        {
            CloseRecordingIndicatorPopup();
        }

        /// <summary>
        /// Asic Registers Viewer Exit Click event handler
        /// </summary>
        /// <param name="pSender">Sender</param>
        /// <param name="pE">Event Args</param>
        private void AscAsicRegistersUserControl_OnExitButtonClick(object pSender, RoutedEventArgs pE)
        {
            CloseAsicRegistersPopup();
        }

        /// <summary>
        /// Flow Simulation Exit Click event handler
        /// </summary>
        /// <param name="pSender">Sender</param>
        /// <param name="pE">Event Args</param>
        private void FlowSimulationUserControl_OnExitButtonClick(object pSender, RoutedEventArgs pE)
        {
            CloseFlowSimulationPopup();
        }

        /// <summary>
        /// Enable Password Exit Click event handler
        /// </summary>
        /// <param name="pSender">Sender</param>
        /// <param name="pE">Event Args</param>
        private void EnablePasswordUserControl_OnExitButtonClick(object pSender, RoutedEventArgs pE)
        {
            CloseEnablePasswordPopup();
        }

        /// <summary>
        /// Acam Calibration Exit Click event handler
        /// </summary>
        /// <param name="pSender">Sender</param>
        /// <param name="pE">Event Args</param>
        private void AcamCalibrationUserControl_OnExitButtonClick(object pSender, RoutedEventArgs pE)
        {
            CloseAcamCalibrationPopup();
        }

        /// <summary>
        /// Handles [Full Screen] command
        /// </summary>
        public static RoutedCommand FullScreenCommand = new RoutedCommand();

        /// <summary>
        /// Handles [Exit] command
        /// </summary>
        public static RoutedCommand ExitCommand = new RoutedCommand();

        private void Window_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            
        }
    }
}

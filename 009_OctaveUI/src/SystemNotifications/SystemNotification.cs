/*
 * Shows modal notification dialogs of four kinds (error, warning, information and question) from
 * any thread. Every public method routes to Show, which runs on the application dispatcher and
 * configures the view model resolved from the IOC container. It then opens the dialog, owned by
 * the main window, and returns the view model's Result; only ShowQuestion passes that result on.
 */
using Octave.UI.CustomControls.UserControls;
using Octave.UI.Enums;
using Octave.UI.IOC;
using Octave.UI.ViewModel.CustomControlsViewModel;
using System.Windows;
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.Responses;

namespace Octave.UI.SystemNotifications
{
    public class SystemNotification
    {
        public static void ShowError(string pMessage)
        {
            Show(SystemNotificationType.Error, pMessage);
        }

        public static void ShowError(MeterCommandType type, ResponseStatus status)
        {
            // Produces two tab-aligned lines: "Action:\t" with the translated command, then
            // "Error:\t" with the translated status.
            ShowError(string.Concat("Action:\t", type.TranslateEnum(), "\nError:\t", status.TranslateEnum()));
        }
        
        public static void ShowWarning(MeterCommandType type, ResponseStatus status)
        {
            ShowWarning(string.Concat("Action:\t", type.TranslateEnum(), "\nError:\t", status.TranslateEnum()));
        }

        public static void ShowWarning(string pMessage)
        {
            Show(SystemNotificationType.Warning, pMessage);
        }

        public static void ShowInfo(string pMessage)
        {
            Show(SystemNotificationType.Information, pMessage);
        }

        public static bool ShowQuestion(string pMessage)
        {
            return Show(SystemNotificationType.Question, pMessage);
        }

        private static bool Show(SystemNotificationType type, string pMessage)
        {
            var res = false;
            
            // Invoke is synchronous, so the calling thread waits until the dialog closes, and res
            // is set before it is returned.
            System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() =>
            {
                var windowViewModel = IOCContainer.Get<SystemNotificationViewModel>();
                windowViewModel.Type = type;
                windowViewModel.Text = pMessage;
                var window = new SystemNotificationWindow{ Owner = System.Windows.Application.Current.MainWindow };

                window.ShowDialog();

                res = windowViewModel.Result;
            }));

            return res;
        }
    }
}

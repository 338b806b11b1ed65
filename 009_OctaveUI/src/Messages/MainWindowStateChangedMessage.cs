/*
 * MVVM Light message carrying a WPF WindowState value (normal, minimized or maximized) that is
 * passed in at construction for receivers of the window state.
 */
using GalaSoft.MvvmLight.Messaging;
using log4net;
using Octave.UI.Application;
using Octave.UI.IOC;
using Octave.UI.ViewModel.MainViewModels;
using Octave.UI.ViewModel.MainViewModels.MainView;
using Octave.UI.ViewModel.MainViewModels.WelcomeView;
using System.Windows;

namespace Octave.UI.Messages
{
    public class MainWindowStateChangedMessage : MessageBase
    {
        public WindowState WindowState { get; set; }

        public MainWindowStateChangedMessage(WindowState pWindowState)
        {
            WindowState = pWindowState;
        }
    }
}

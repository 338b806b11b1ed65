/*
 * MVVM Light message carrying a MainViewType, which is set at construction and can be changed
 * afterwards, naming the main view to navigate to.
 */
using GalaSoft.MvvmLight.Messaging;
using log4net;
using Octave.UI.Application;
using Octave.UI.IOC;
using Octave.UI.ViewModel.MainViewModels;
using Octave.UI.ViewModel.MainViewModels.MainView;
using Octave.UI.ViewModel.MainViewModels.WelcomeView;

namespace Octave.UI.Messages
{
    public class MainWindowNavigationMessage : MessageBase
    {
        public MainViewType MainViewType { get; set; }

        public MainWindowNavigationMessage(MainViewType pMainViewType)
        {
            MainViewType = pMainViewType;
        }
    }
}

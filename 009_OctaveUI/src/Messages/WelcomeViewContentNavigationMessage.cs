/*
 * MVVM Light message carrying a WelcomeViewContentType, which is set at construction and can be
 * changed afterwards, naming the content the welcome view should switch to.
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
    public class WelcomeViewContentNavigationMessage : MessageBase
    {
        public WelcomeViewContentType WelcomeViewContentType { get; set; }

        public WelcomeViewContentNavigationMessage(WelcomeViewContentType pWelcomeViewContentType)
        {
            WelcomeViewContentType = pWelcomeViewContentType;
        }
    }
}

/*
 * Tracks which top-level page the main window shows and switches it when a navigation message
 * arrives. The constructor first sets the welcome page and then subscribes to
 * MainWindowNavigationMessage on the default messenger. NavigationMessage resolves the requested
 * view model from IOCContainer and assigns it to CurrentApplicationViewModel, whose setter
 * notifies the bound view.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Octave.UI.IOC;
using Octave.UI.Messages;
using Octave.UI.ViewModel.MainViewModels.MainView;
using Octave.UI.ViewModel.MainViewModels.WelcomeView;

namespace Octave.UI.ViewModel.MainViewModels
{
	public class ApplicationMainWindowViewModel : ViewModelBase
	{
		private ApplicationViewModelBase m_currentApplicationViewModel;
		public ApplicationViewModelBase CurrentApplicationViewModel
		{
			get => m_currentApplicationViewModel;
			// Raises PropertyChanged on every assignment, even when the same instance is assigned
			// again.
			set
			{
				m_currentApplicationViewModel = value;
				RaisePropertyChanged(() => CurrentApplicationViewModel);
			}
		}
        public ApplicationMainWindowViewModel()
		{
			InitializeViewModel();
			RegisterForMessages();
        }

		private void InitializeViewModel()
		{
			CurrentApplicationViewModel = IOCContainer.Get<WelcomeViewUserControlViewModel>();
		}

		private void RegisterForMessages()
		{
			Messenger.Default.Register<MainWindowNavigationMessage>(this, NavigationMessage);
		}
		
		/// <summary>
		/// Any MainViewType other than the two listed leaves the current page as it is.
		/// </summary>
		private void NavigationMessage(MainWindowNavigationMessage pMessage)
		{
            switch (pMessage.MainViewType)
            {
				case MainViewType.WelcomeView:
					CurrentApplicationViewModel = IOCContainer.Get<WelcomeViewUserControlViewModel>();
					break;
				case MainViewType.MainView:
					CurrentApplicationViewModel = IOCContainer.Get<MainViewUserControlViewModel>();
					break;
            }
            
		}
      

	}
}

/*
 * Drives the welcome page by holding the content view model it displays and swapping it when a
 * WelcomeViewContentNavigationMessage arrives. The constructor picks the first page from the saved
 * TermsAccepted setting and only then subscribes to the messenger. Each later message replaces
 * that page with a view model resolved from IOCContainer. SelfValidate hands the instance to a
 * dedicated validator.
 */
using FluentValidation.Results;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Octave.UI.IOC;
using Octave.UI.Messages;
using Octave.UI.Validation;
using Octave.UI.Validation.ViewModelValidation;
using Octave.UI.ViewModel.MainViewModels.WelcomeView.AcceptTermsOfUse;
using Octave.UI.ViewModel.MainViewModels.WelcomeView.Login;
using Octave.UI.ViewModel.MainViewModels.WelcomeView.TermsOfUse;


namespace Octave.UI.ViewModel.MainViewModels.WelcomeView
{
	public class WelcomeViewUserControlViewModel : ApplicationViewModelBase
	{
		private WelcomeViewContentViewModelBase m_contentViewModel;
		public WelcomeViewContentViewModelBase ContentViewModel
		{
			get => m_contentViewModel;
			set
			{
				m_contentViewModel = value;
				RaisePropertyChanged(() => ContentViewModel);
			}
		}

		public WelcomeViewUserControlViewModel()
		{
			// Until TermsAccepted is true the user sees the accept-terms page; once it is true,
			// the user sees the login page.
			if (Properties.Settings.Default.TermsAccepted == false)
				ContentViewModel = IOCContainer.Get<AcceptTermsOfUseViewModel>();
			else
				ContentViewModel = IOCContainer.Get<LoginUserControlViewModel>();

			InitializeCommands();
			RegisterForMessages();
        }
		
		
		private void ShowWelcomWindow()
		{
			if (Properties.Settings.Default.TermsAccepted == false)
				ContentViewModel = IOCContainer.Get<AcceptTermsOfUseViewModel>();
			else
				ContentViewModel = IOCContainer.Get<LoginUserControlViewModel>();

			
		}

		private void RegisterForMessages()
		{
			Messenger.Default.Register<WelcomeViewContentNavigationMessage>(this, WelcomeViewContentNavigationMessage);
		}

		/// <summary>
		/// A LoginToDataCollector message, or any type not listed, leaves ContentViewModel
		/// unchanged.
		/// </summary>
		private void WelcomeViewContentNavigationMessage(WelcomeViewContentNavigationMessage pMessage)
		{
			switch (pMessage.WelcomeViewContentType)
			{
				case WelcomeViewContentType.Login:
					ContentViewModel = IOCContainer.Get<LoginUserControlViewModel>();
					break;
				case WelcomeViewContentType.Settings:
					// Settings and Debug resolve as sub-namespaces of this file's namespace, since
					// no using directive imports them.
					ContentViewModel = IOCContainer.Get<Settings.SettingsUserControlViewModel>();
					break;
				case WelcomeViewContentType.ReadDebug:
					ContentViewModel = IOCContainer.Get<Debug.ReadDebugUserControlViewModel>();
					break;
				case WelcomeViewContentType.AcceptTermsOfUse:
					ContentViewModel = IOCContainer.Get<AcceptTermsOfUseViewModel>();
					break;
				case WelcomeViewContentType.ShowTermsOfUse:
					ContentViewModel = IOCContainer.Get<TermsOfUseViewModel>();
					break;
				case WelcomeViewContentType.LoginToDataCollector:
					break;
			}
		}

		private void InitializeCommands()
		{
			
		}

		/// <summary>
		/// Runs WelcomeViewUserControlViewModelValidator over this instance through
		/// ValidationHelper and returns its FluentValidation result.
		/// </summary>
		public override ValidationResult SelfValidate()
		{
			return ValidationHelper.Validate<WelcomeViewUserControlViewModelValidator, WelcomeViewUserControlViewModel>(this);
		}
	}
}

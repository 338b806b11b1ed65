/*
 * Backs the welcome screen's terms-of-use step. The accepted flag is loaded from and saved to the
 * application settings, and it also drives CanContinue for the view. Two commands navigate by
 * sending WelcomeViewContentNavigationMessage through the default messenger: one shows the terms
 * and one moves on to login.
 */
using FluentValidation.Results;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Octave.UI.Messages;
using Octave.UI.Properties;

namespace Octave.UI.ViewModel.MainViewModels.WelcomeView.AcceptTermsOfUse
{
    using Settings = Octave.UI.Properties.Settings;

    public class AcceptTermsOfUseViewModel : WelcomeViewContentViewModelBase
    {
        private bool _canContinue;
        private bool _isTermsAccepted;


        /// <summary>
        /// Commands are created before the flag is restored. The assignment runs the full setter,
        /// so CanContinue matches the saved value and the settings are saved again with that same
        /// value.
        /// </summary>
        public AcceptTermsOfUseViewModel()
        {
            InitializeViewModel();
            InitializeCommands();
            IsTermsAccepted = Settings.Default.TermsAccepted;
        }

        public override ContentViewModels.Builder.ContentViewType ViewType
        {
            get
            {
                throw new System.NotImplementedException();
            }
        }

        public override string HeaderTitle
        {
            get
            {
                throw new System.NotImplementedException();
            }
        }

        public override string HeaderImage
        {
            get
            {
                throw new System.NotImplementedException();
            }
        }

        public override ValidationResult SelfValidate()
        {
            return new ValidationResult();
        }

        public RelayCommand OpenTermsOfUseCommand { get; private set; }

        public RelayCommand AcceptTermsOfUseCommand { get; private set; }

        private void InitializeViewModel()
        {

        }

        public bool CanContinue
        {
            get => _canContinue;
            set
            {
                _canContinue = value;
                RaisePropertyChanged("CanContinue");
            }
        }

        /// <summary>
        /// Every set writes through to Settings.Default and saves at once, so the choice persists
        /// across runs even if accept is never pressed. CanContinue always mirrors this value.
        /// </summary>
        public bool IsTermsAccepted
        {
            get => _isTermsAccepted;
            set
            {
                _isTermsAccepted = value;
                CanContinue = value;
                Settings.Default.TermsAccepted = value;
                Settings.Default.Save();
                RaisePropertyChanged("IsTermsAccepted");
            }
        }

        private void InitializeCommands()
        {
            OpenTermsOfUseCommand = new RelayCommand(OnOpenTermsOfUse);
            // No CanExecute predicate is passed, so this command runs whatever IsTermsAccepted
            // holds. CanContinue is the property a view can bind to for gating.
            AcceptTermsOfUseCommand = new RelayCommand(OnAcceptTermsOfUse);
        }

        private void OnOpenTermsOfUse()
        {
            Messenger.Default.Send(new WelcomeViewContentNavigationMessage(WelcomeViewContentType.ShowTermsOfUse));
        }

        private void OnAcceptTermsOfUse()
        {
            Messenger.Default.Send(new WelcomeViewContentNavigationMessage(WelcomeViewContentType.Login));
        }
    }
}

/*
 * Shows the terms of use as rich text, loaded once at construction from an RTF file embedded in
 * the assembly. The constructor fills TermsOfUseText, which raises a change notification so bound
 * views pick up the document, and then wires CloseCommand. Closing does not leave the flow: it
 * sends a navigation message that returns the welcome area to the accept-terms content. Validation
 * always succeeds.
 */
using FluentValidation.Results;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Octave.UI.Messages;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Documents;

namespace Octave.UI.ViewModel.MainViewModels.WelcomeView.TermsOfUse
{
    public class TermsOfUseViewModel : WelcomeViewContentViewModelBase
    {
        private FlowDocument _termsOfUseText;

        #region Public properties

        public override ContentViewModels.Builder.ContentViewType ViewType => ContentViewModels.Builder.ContentViewType.TermsOfUse;
        public override string HeaderTitle => Properties.Resources.TermsOfUse;
        public override string HeaderImage => "../Images/BtnIcons58X50/advanced_icon.png";

        /// <summary>
        /// The setter raises PropertyChanged using a string literal, so renaming this property
        /// means updating that literal too.
        /// </summary>
        public FlowDocument TermsOfUseText
        {
            get { return _termsOfUseText; }
            set
            {
                _termsOfUseText = value;
                RaisePropertyChanged("TermsOfUseText");
            }
        }

        #endregion Public properties



        #region Commands

        public RelayCommand CloseCommand { get; private set; }

        #endregion Commands

        #region Constructor

        public TermsOfUseViewModel()
            : base()
        {
            InitializeViewModel();
            InitializeCommands();
        }

        #endregion Constructor

        #region Inititalize

        private void InitializeViewModel()
        {
            // The name must exactly match the embedded resource's full manifest name; otherwise no
            // stream is returned and the Load below fails.
            Stream aboutRtfFileReader = Assembly.GetExecutingAssembly().GetManifestResourceStream("Octave.UI.Resources.TermsOfUse-VelmeraMesuringTechnologies.rtf");
            TermsOfUseText = new System.Windows.Documents.FlowDocument();
            // This range spans the whole empty document, so loading RTF into it fills the entire
            // content.
            TextRange tr = new TextRange(TermsOfUseText.ContentStart, TermsOfUseText.ContentEnd);
            tr.Load(aboutRtfFileReader, DataFormats.Rtf);
            // The stream can be closed here because Load has already copied its content into the
            // document.
            aboutRtfFileReader.Close();
        }

        private void InitializeCommands()
        {
            CloseCommand = new RelayCommand(OnClose);
        }

        #endregion Inititalize

        #region validation

        public override ValidationResult SelfValidate()
        {
            return new ValidationResult();
        }

        #endregion

        #region Internal commands impl

        public void OnClose()
        {
            // Closing leads back to the acceptance step rather than to login.
            Messenger.Default.Send<WelcomeViewContentNavigationMessage>(new WelcomeViewContentNavigationMessage(WelcomeViewContentType.AcceptTermsOfUse));
        }

        #endregion Internal commands impl


    }
}

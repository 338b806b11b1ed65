using System;
using FluentValidation.Results;
using GalaSoft.MvvmLight.Command;
using Octave.UI.Messages;
using Octave.UI.Messages.WaterMeterMessages;
using Octave.UI.Validation;
using Octave.UI.Validation.ViewModelValidation;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;

namespace Octave.UI.ViewModel.CustomControlsViewModel.GraphWindow
{
    /// <summary>
    /// Represents the GraphWindow's view model.
    /// </summary>
    public class GraphWindowViewModel : ViewModelValidationBase
    {
        #region Properties

        /// <summary>
        /// <see cref="RelayCommand"/> for the event when the window is loaded.
        /// </summary>
        public RelayCommand WindowLoadedCommand { get; private set; }

        /// <summary>
        /// <see cref="RelayCommand"/> for the event when user closes the window.
        /// </summary>
        public RelayCommand WindowClosedCommand { get; private set; }
         
        /// <summary>
        /// Action to close the view.
        /// </summary>
        public Action CloseAction { get; set; }
        
        #endregion

        #region Construction/Destruction

        /// <summary>
        ///  Creates new instance of the <see cref="GraphWindowViewModel"/>.
        /// </summary>
        public GraphWindowViewModel()
        {
            InitializeViewModel();
            InitializeCommands();
            RegisterForMessages();
        }

        /// <summary>
        /// Initializes the view model.
        /// </summary>
        private void InitializeViewModel()
        {
        }

        #endregion

        #region Command Methods

        private void InitializeCommands()
        {
            WindowLoadedCommand = new RelayCommand(WindowLoaded);
            WindowClosedCommand = new RelayCommand(WindowClosed);
        }

        /// <summary>
        /// Handles the event when user closes the window.
        /// </summary>
        private void WindowClosed()
        {
            // Broadcasts the close through the default messenger, so that listeners elsewhere can
            // react without a reference to this window.
            Messenger.Default.Send(new ClosedGraphWindowMessage());
        }

        /// <summary>
        /// Handles the event when the window is loaded.
        /// </summary>
        private void WindowLoaded()
        {

        }

        /// <summary>
        /// Registers for all the messages.
        /// </summary>
        private void RegisterForMessages()
        {
        }

        /// <summary>
        /// Event handle for watermeter disconnecting.
        /// </summary>
        /// <param name="pMessage"></param>
        private void WaterMeterDisconnecting(WaterMeterDisconnectingMessage pMessage)
        {
        }

        #endregion

        #region Validation 

        /// <summary>
        /// Validation is delegated to the validator for this view model type.
        /// </summary>
        public override ValidationResult SelfValidate()
        {
            return ValidationHelper.Validate<GraphWindowViewModelValidator, GraphWindowViewModel>(this);
        }

        #endregion
    }
}

/*
 * Collects an enable password and sends it, together with a callback, to whichever recipient
 * handles CheckEnablePasswordMessage on the default messenger. The callback shows the
 * wrong-password flag on failure and clears the field on success. Any later edit to the field
 * hides the flag again.
 */
using FluentValidation.Results;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Octave.UI.Messages;
using Octave.UI.SystemNotifications;
using Octave.UI.Validation;
using Octave.UI.Validation.ViewModelValidation;
using System;

namespace Octave.UI.ViewModel.CustomControlsViewModel
{
    public class EnablePasswordUserControlViewModel : ViewModelValidationBase
    {
        #region Properties
        public RelayCommand SetPasswordCommand { get; private set; }
        #endregion

        #region Property
        private string m_password = null;
        public string Password
        {
            get
            {
                return m_password;
            }
            set
            {
                // Every change, including the reset to an empty string after a success, hides the
                // wrong-password flag and makes the view re-check SetButtonEnable.
                m_password = value;
                WrongPasswordVisible = false;

                RaisePropertyChanged(() => Password);
                RaisePropertyChanged(() => SetButtonEnable);
            }
        }

        /// <summary>
        /// Enabled only for non-empty text, so both null and "" disable the button.
        /// </summary>
        public bool SetButtonEnable { get => !String.IsNullOrEmpty(Password); }

        private bool m_wrongPasswordVisible = false;
        public bool WrongPasswordVisible
        {
            get
            {
                return m_wrongPasswordVisible;
            }
            set
            {
                m_wrongPasswordVisible = value;
                RaisePropertyChanged(() => WrongPasswordVisible);
            }
        }
        #endregion

        #region Constructor
        public EnablePasswordUserControlViewModel() : base()
        {
            InitializeViewModel();
            InitializeCommands();
        }
        #endregion

        #region Init

        private void InitializeViewModel()
        {

        }

        #endregion

        #region Commands Handling

        private void InitializeCommands()
        {
            SetPasswordCommand = new RelayCommand(Login);
        }

        private void Login()
        {
            // Validation runs fresh on every attempt, and nothing is sent when it fails.
            if (!SelfValidate().IsValid)
            {
                return;
            }


            // On failure the flag is shown and the password is kept so the user can correct it. On
            // success the field is cleared, which also keeps the flag hidden through the setter.
            var func = new Action<bool>(result =>
            {
                WrongPasswordVisible = !result;
                if (result)
                {
                    Password = "";
                }
            });

            CheckEnablePasswordMessage checkEnablePassword = new CheckEnablePasswordMessage(Password, func);

            // If no recipient handles this message, the callback never runs and the view stays as
            // it is.
            Messenger.Default.Send(checkEnablePassword);
        }
        #endregion


        public override ValidationResult SelfValidate()
        {
            ValidationResult validationResult = ValidationHelper.Validate<EnablePasswordUserControlViewModelValidator, EnablePasswordUserControlViewModel>(this);
            return validationResult;
        }
    }
}

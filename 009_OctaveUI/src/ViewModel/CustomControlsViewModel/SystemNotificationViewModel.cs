/*
 * Backs a popup dialog in which the notification type sets the title, the icon and which buttons
 * show, and Text carries the message. Setting Type raises change notifications for every member
 * derived from it. Each button command records an outcome and then calls CloseAction, which the
 * code that opens the dialog must supply. The caller reads Result after closing, and reading it
 * resets it to false.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Octave.UI.Enums;
using Octave.UI.SystemNotifications;
using System;

namespace Octave.UI.ViewModel.CustomControlsViewModel
{
    public class SystemNotificationViewModel : ViewModelBase
    {
        #region Fields

        private string m_text;
        /// <summary>
        /// Set by the button handlers and cleared by the Result getter, so it holds one outcome at
        /// a time.
        /// </summary>
        private bool m_result;
        private SystemNotificationType m_type;

        #endregion

        #region Properties

        public SystemNotificationViewModel()
        {
            m_result = false;
            // Assigned through the property so the derived members raise their notifications; the
            // default Error type shows only the OK button.
            Type = SystemNotificationType.Error;
            InitializeCommands();
        }


        /// <summary>
        /// Button visibility and the other members derived from Type read m_type, so they are
        /// refreshed here. Text is not derived from Type and notifies from its own setter.
        /// </summary>
        public SystemNotificationType Type
        {
            get { return m_type; }
            set
            {
                m_type = value;
                RaisePropertyChanged(() => YesButtonVisible);
                RaisePropertyChanged(() => NoButtonVisible);
                RaisePropertyChanged(() => OkButtonVisible);
                RaisePropertyChanged(() => NotificationImage);
                RaisePropertyChanged(() => Title);
            }
        }
        public string Text
        {
            get { return m_text; }
            set
            {
                m_text = value;
                RaisePropertyChanged(() => Text);
            }
        }

        public string Title
        {
            // The title is the translated name of the current type, so it changes whenever Type
            // changes.
            get { return EnumTranslator.TranslateEnum(m_type); }
        }

        public bool Result
        {
            // Read-once: after Yes the first read returns true and any later read returns false.
            // Any read, including one by a binding, clears the value.
            get
            {
                bool res = m_result;
                m_result = false;
                return res;
            }
        }

        public bool YesButtonVisible
        {
            // Yes and No show only for Question; OK shows for every other type.
            get { return m_type == SystemNotificationType.Question ? true : false; }
        }

        public bool NoButtonVisible
        {
            get { return m_type == SystemNotificationType.Question ? true : false; }
        }

        public bool OkButtonVisible
        {
            get { return m_type == SystemNotificationType.Question ? false : true; }
        }

        public string NotificationImage
        {
            get
            {
                // A type not matched below leaves the empty path, so no icon is chosen.
                string imageSource = "";
                switch (m_type)
                {
                    case SystemNotificationType.Error:
                        imageSource = "/Images/Popups/SystemNotifications/dialogError.png";
                        break;
                    case SystemNotificationType.Information:
                        imageSource = "/Images/Popups/SystemNotifications/dialogInformation.png";
                        break;
                    case SystemNotificationType.Question:
                        imageSource = "/Images/Popups/SystemNotifications/dialogQuestion.png";
                        break;
                    case SystemNotificationType.Warning:
                        imageSource = "/Images/Popups/SystemNotifications/dialogWarning.png";
                        break;
                }
                return imageSource;
            }
        }
        /// <summary>
        /// Must be assigned before any button is pressed, because each handler calls it without a
        /// null check and a null delegate would throw NullReferenceException.
        /// </summary>
        public Action CloseAction { get; set; }


        #endregion

        #region Commands

        public RelayCommand OkCommand { get; private set; }
        public RelayCommand YesCommand { get; private set; }
        public RelayCommand NoCommand { get; private set; }

        private void InitializeCommands()
        {
            OkCommand = new RelayCommand(OnOK);
            YesCommand = new RelayCommand(OnYes);
            NoCommand = new RelayCommand(OnNo);
        }

        #endregion

        /// <summary>
        /// OK and Yes both record true; No records false, the same value Result gives when no
        /// button was pressed.
        /// </summary>
        private void OnOK()
        {
            m_result = true;
            CloseAction();
        }

        private void OnNo()
        {
            m_result = false;
            CloseAction();
        }

        private void OnYes()
        {
            m_result = true;
            CloseAction();
        }
    }
}

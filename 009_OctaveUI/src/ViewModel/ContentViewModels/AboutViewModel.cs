/*
 * Supplies the data for the About content page: its view type, header title and icon, and the UI
 * version string shown to the user. Edit controls are turned off. The constructor loads the data
 * at once, setting Version on the UI thread. Validation is handed to a shared helper.
 */
using FluentValidation.Results;
using GalaSoft.MvvmLight.Threading;
using Octave.UI.Application;
using Octave.UI.Properties;
using Octave.UI.ViewModel.ContentViewModels.Builder;
using Octave.UI.Validation.ViewModelValidation;
using System;
using Octave.UI.Validation;

namespace Octave.UI.ViewModel.ContentViewModels
{
    public sealed class AboutViewModel : ContentViewModelBase
    {
        #region Fields

        private string m_version;
        /// <summary>
        /// The setter raises change notification on every assignment, even when the value is
        /// unchanged, so bound views refresh.
        /// </summary>
        public string Version
        {
            get { return m_version; }
            set
            {
                m_version = value;
                RaisePropertyChanged(() => Version);
            }
        }

        #endregion Fields

        #region Properties

        public override ContentViewType ViewType
        {
            get
            {
                return ContentViewType.About;
            }
        }
        /// <summary>
        /// This is always false, so the About page offers no edit controls.
        /// </summary>
        public override bool ShowEditControls
        {
            get { return false; }
        }
        public override string HeaderTitle
        {
            get
            {
                return Resources.About;
            }
        }
        public override string HeaderImage
        {
            get
            {
                return "../Images/BtnIcons58X50/advanced_icon.png";
            }
        }

        #endregion Properties

        #region Methods

        #region LoadViewModelData
        public override void LoadViewModelData()
        {
            base.LoadViewModelData();
            // CheckBeginInvokeOnUI runs the action at once when already on the UI thread and
            // otherwise queues it, so Version may be set after this method returns.
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                this.Version = ApplicationHelper.UiVersion;
            });
        }
        #endregion LoadViewModelData

        #region Constructor

        public AboutViewModel()
        {
            // Loading here requests Version as soon as an instance exists. The virtual call
            // resolves to this sealed class's override.
            this.LoadViewModelData();
        }

        #endregion Constructor

        public override FluentValidation.Results.ValidationResult SelfValidate()
        {
            // Validation is delegated to ValidationHelper using AboutViewModelValidator, and its
            // result is returned directly.
            return ValidationHelper.Validate<AboutViewModelValidator, AboutViewModel>(this);
        }

        #endregion Methods
    }
}

/*
 * Backs the memory screen, which saves and restores factory and distributor settings on the meter.
 * Each of the four commands resolves MeterServiceManager from the container when it runs and calls
 * the matching save or restore operation with true. The view model keeps no state of its own and
 * loads no data.
 */
using FluentValidation.Results;
using GalaSoft.MvvmLight.Command;
using Octave.UI.IOC;
using Octave.UI.OctaveService;
using Octave.UI.Validation;
using Octave.UI.Validation.ViewModelValidation;
using Octave.UI.ViewModel.ContentViewModels.Builder;
using Octave.UI.Properties;

namespace Octave.UI.ViewModel.ContentViewModels
{
    public class ResetViewModel : ContentViewModelBase
    {
        #region Properties

        public override ContentViewType ViewType
        {
            get { return ContentViewType.Reset; }
        }

        public override bool ShowEditControls
        {
            get { return false; }
        }

        public override string HeaderTitle
        {
            get { return Resources.Memory; }
        }

        public override string HeaderImage
        {
            get { return "../Images/BtnIcons58X50/advanced_icon.png"; }
        }

        #endregion

        #region Commands

        public RelayCommand SaveFactoryCommand { get; private set; }

        public RelayCommand RestoreFactoryCommand { get; private set; }

        public RelayCommand SaveDistributorCommand { get; private set; }

        public RelayCommand RestoreDistributorCommand { get; private set; }

        #endregion

        #region Constructor(s)
        
        public ResetViewModel()
        {
            InitializeCommands();
        }

        #endregion

        #region Private Methods
        
        /// <summary>
        /// The commands are created once in the constructor, and their private setters keep them
        /// from being replaced. None has a CanExecute condition, so all of them stay enabled.
        /// </summary>
        private void InitializeCommands()
        {
            SaveFactoryCommand = new RelayCommand(SaveFactory);

            RestoreFactoryCommand = new RelayCommand(RestoreFactory);

            SaveDistributorCommand = new RelayCommand(SaveDistributor);

            RestoreDistributorCommand = new RelayCommand(RestoreDistributor);
        }

        /// <summary>
        /// Every operation passes pShowProgressIndicator true so that MeterServiceManager shows the
        /// outcome. This view shows no result of its own and depends on that broadcast for
        /// feedback.
        /// </summary>
        private void RestoreDistributor()
        {
            IOCContainer.Get<MeterServiceManager>().RestoreDistributor(true);
        }

        private void SaveDistributor()
        {
            // The manager is looked up on each call rather than cached, so every operation uses
            // the instance currently registered in the container.
            IOCContainer.Get<MeterServiceManager>().SaveDistributor(true);
        }

        private void RestoreFactory()
        {
            IOCContainer.Get<MeterServiceManager>().RestoreFactorySettings(true);
        }

        private void SaveFactory()
        {
            IOCContainer.Get<MeterServiceManager>().SaveFactorySettings(true);
        }
        #endregion

        #region IDataErrorInfo Interface Members

        /// <summary>
        /// Delegates to ResetViewModelValidator through ValidationHelper and returns its
        /// FluentValidation result.
        /// </summary>
        public override ValidationResult SelfValidate()
        {
            return ValidationHelper.Validate<ResetViewModelValidator, ResetViewModel>(this);
        }

        #endregion
    }
}

using FluentValidation.Results;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using log4net;
using Octave.UI.IOC;
using Octave.UI.OctaveService;
using Octave.UI.Properties;
using Octave.UI.ViewModel.ContentViewModels.Builder;
using Octave.UI.Validation.ViewModelValidation;
using WaterMeter.Validation;
using Octave.UI.Validation;
using Octave.UI.Messages.WaterMeterMessages;
using Octave.UI.SystemNotifications;
using Octave.WaterMeter.MeterLogic.DataObjects;

namespace Octave.UI.ViewModel.ContentViewModels
{
    /// <summary>
    /// Switches the meter's display between normal operation and segment test patterns. Each
    /// command sends one mode at once; nothing is held or validated locally.
    /// </summary>
    public class LCDTestViewModel : ContentViewModelBase
    {
        /// <summary>
        /// Get the view type.
        /// </summary>
        /// <value>
        /// The type of the view.
        /// </value>
        public override ContentViewType ViewType
        {
            get { return ContentViewType.LCDTest; }
        }

        /// <summary>
        /// Get the bool value indicate if this content view model show its related edit controls
        /// </summary>
        /// <value>
        /// If the value is true, will show edit controls else  will be hidden.
        /// <para>If this is set to true, please set the <see cref="ShowLeftPanel"/></para>
        /// </value>
        public override bool ShowEditControls
        {
            get { return false; }
        }

        public override string HeaderTitle
        {
            get { return Resources.LCDTest; }
        }

        public override string HeaderImage
        {
            get { return @"../Images/BtnIcons58X50/advanced_icon.png"; }
        }

        #region Commands

        public RelayCommand TestNormalCommand { get; private set; }
        public RelayCommand TestAllOnCommand { get; private set; }
        public RelayCommand TestAllOffCommand { get; private set; }
        public RelayCommand TestOddCommand { get; private set; }
        public RelayCommand TestEvenCommand { get; private set; }

        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="LCDTestViewModel"/> class.
        /// </summary>
        public LCDTestViewModel()
        {
            InitializeCommands();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Every test button goes through here, so they all use the same meter service call; no
        /// result is checked, so a failed write is not reported on this screen.
        /// </summary>
        private void SetLCDMode(LCDWorkModeType pLCDWorkModeType)
        {
            LCDWorkMode lcdWorkMode = new LCDWorkMode() { Mode = pLCDWorkModeType };

            var meterService = IOCContainer.Get<MeterServiceManager>();
            meterService.SetLCDWorkMode(lcdWorkMode, true);
        }

        #endregion

        #region Implement commands

        private void InitializeCommands()
        {
            TestNormalCommand = new RelayCommand(TestNormal);
            TestAllOnCommand = new RelayCommand(TestAllOn);
            TestAllOffCommand = new RelayCommand(TestAllOff);
            TestOddCommand = new RelayCommand(TestOdd);
            TestEvenCommand = new RelayCommand(TestEven);
        }

        /// <summary>
        /// Normal returns the display to regular operation after a test pattern; the meter
        /// otherwise stays in the last pattern sent.
        /// </summary>
        private void TestNormal()
        {
            SetLCDMode(LCDWorkModeType.Normal);
        }

        private void TestAllOn()
        {
            SetLCDMode(LCDWorkModeType.AllOn);
        }

        private void TestAllOff()
        {
            SetLCDMode(LCDWorkModeType.AllOff);
        }

        private void TestOdd()
        {
            SetLCDMode(LCDWorkModeType.Odd);
        }

        private void TestEven()
        {
            SetLCDMode(LCDWorkModeType.Even);
        }

        #endregion

        #region Validation

        /// <summary>
        /// Performs validation of this instance and returns a result
        /// </summary>
        public override ValidationResult SelfValidate()
        {
            return ValidationHelper.Validate<LCDTestViewModelValidator, LCDTestViewModel>(this);
        }
        #endregion
    }
}

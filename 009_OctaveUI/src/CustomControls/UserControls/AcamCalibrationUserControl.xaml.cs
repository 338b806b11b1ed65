/*
 * Code-behind for a calibration panel that raises ExitButtonClick only while the view model
 * reports it is not calibrating. It also hands binding update exceptions to a validation view
 * model so they can be reported per property.
 */
using System.Windows;
using System.Windows.Controls;
using Octave.UI.ViewModel.CustomControlsViewModel;
using Octave.UI.Validation;
using System.Windows.Data;
using System.Windows.Markup;

namespace Octave.UI.CustomControls.UserControls
{
    /// <summary>
    /// Interaction logic for AcamCalibrationUserControl.xaml
    /// </summary>
    public partial class AcamCalibrationUserControl : UserControl
    {
        public event RoutedEventHandler ExitButtonClick;
        protected virtual void OnExitButtonClick(RoutedEventArgs pE)
        {
            ExitButtonClick?.Invoke(this, pE);
        }

        public AcamCalibrationUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Exit is ignored when DataContext is not an AcamCalibrationUserControlViewModel or when
        /// IsNotCalibrating is false.
        /// </summary>
        private void ExiButton_OnClick(object pSender, RoutedEventArgs pE)
        {
            var viewModel = DataContext as AcamCalibrationUserControlViewModel;

            if (viewModel != null && viewModel.IsNotCalibrating)
                OnExitButtonClick(pE);
        }


        /// <summary>
        /// Shaped as a WPF update-source exception filter: a binding with Path=Offset hands the
        /// string Offset and the exception to ReceiveBindingErrorInformation, and the exception is
        /// returned unchanged so WPF still records it as the validation error.
        /// </summary>
        internal object OnUpdateSourceExceptionFilter(object bindExpression, System.Exception exception)
        {
            var viewModel = DataContext as ViewModelValidationBase;
            if (viewModel != null)
            {
                var binding = bindExpression as BindingExpression;
                if (binding != null)
                {
                    viewModel.ReceiveBindingErrorInformation(binding.ParentBinding.Path.Path, exception);
                }
            }

            return exception;
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
    }
}

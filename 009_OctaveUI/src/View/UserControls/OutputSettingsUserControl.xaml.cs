/*
 * Code-behind for a WPF view that has its OutputSettingsViewModel re-run two validations on the
 * current settings each time the view is loaded.
 */
using System.Windows;
using System.Windows.Controls;
using Octave.UI.ViewModel.ContentViewModels;

namespace Octave.UI.View.UserControls
{
    /// <summary>
    /// Interaction logic for OutputSettingsUserControl.xaml.
    /// </summary>
    public partial class OutputSettingsUserControl : BaseUserControl {
        public OutputSettingsUserControl() {
            InitializeComponent();
        }

        private void BaseUserControl_Loaded(object sender, RoutedEventArgs e) {
            // The DataContext must already be an OutputSettingsViewModel when Loaded fires,
            // because the as-cast gives null for any other type.
            var dataContext = DataContext as OutputSettingsViewModel;
            dataContext.ValidateNumOfDigits();
            dataContext.ValidateExtendedEncodingAlarmsCombination();
        }
    }
}

/*
 * Code-behind for a settings view. On load it re-checks the extended encoding and alarms
 * combination, and it stops calendar date changes from travelling further up the element tree.
 */
using System.Windows;
using System.Windows.Controls;
using Octave.UI.ViewModel.ContentViewModels;

namespace Octave.UI.View.UserControls
{
    /// <summary>
    /// Interaction logic for SonataOutputSettingsUserControl.xaml.
    /// </summary>
    public partial class SonataOutputSettingsUserControl: BaseUserControl {
        public SonataOutputSettingsUserControl() {
            InitializeComponent();
        }

        private void HeaderedContainerUserControl_Loaded(object sender, RoutedEventArgs e) {
        }

        private void CalendarEx_SelectedDatesChanged(object sender, SelectionChangedEventArgs e) {
            // Marks the routed selection-change event handled, so ancestors that listen for
            // SelectionChanged do not react to a calendar date pick.
            e.Handled = true;
        }

        private void BaseUserControl_Loaded(object sender, RoutedEventArgs e) {
            // Assumes the DataContext is a SonataOutputSettingsViewModel, because the as-cast
            // yields null for any other type.
            var dataContext = this.DataContext as SonataOutputSettingsViewModel;
            dataContext.ValidateExtendedEncodingAlarmsCombination();
        }
    }
}

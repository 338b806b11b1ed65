/*
 * Code-behind for a WPF user control whose constructor only builds the elements declared in its
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;
using Octave.UI.ViewModel.ContentViewModels;

namespace Octave.UI.View.UserControls {
    /// <summary>
    /// Interaction logic for LogsUserControl.xaml.
    /// </summary>
    public partial class LogsUserControl : UserControl {
        public LogsUserControl() {
            InitializeComponent();
        }
    }
}

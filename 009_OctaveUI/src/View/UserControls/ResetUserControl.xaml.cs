/*
 * Code-behind for a WPF user control. Constructing it only loads the content declared in the
 * matching XAML.
 */
using System.Windows;
using System.Windows.Controls;
using Octave.UI.ViewModel.ContentViewModels;

namespace Octave.UI.View.UserControls {
    /// <summary>
    /// Interaction logic for ResetUserControl.xaml.
    /// </summary>
    public partial class ResetUserControl : UserControl {
        public ResetUserControl() {
            InitializeComponent();
        }
    }
}

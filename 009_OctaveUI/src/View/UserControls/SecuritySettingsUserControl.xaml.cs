/*
 * Code-behind for a WPF control derived directly from UserControl. Its constructor only loads the
 * elements declared in its XAML.
 */
using System.CodeDom.Compiler;
using System.Windows.Controls;
using Octave.UI.ViewModel.ContentViewModels;

namespace Octave.UI.View.UserControls {
    /// <summary>
    /// Interaction logic for SecuritySettingsUserControl.xaml
    /// </summary>
    public partial class SecuritySettingsUserControl : UserControl {
        public SecuritySettingsUserControl() {
            InitializeComponent();
        }
    }
}

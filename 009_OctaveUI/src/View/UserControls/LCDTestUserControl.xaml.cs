/*
 * Code-behind for a WPF user control. Constructing it loads the content declared in its XAML and
 * adds nothing else.
 */
using System.Windows.Controls;
using Octave.UI.ViewModel.ContentViewModels;

namespace Octave.UI.View.UserControls {
    /// <summary>
    /// Interaction logic for LCDTestUserControl.xaml.
    /// </summary>
    public partial class LCDTestUserControl : UserControl {
        public LCDTestUserControl() {
            InitializeComponent();
        }
    }
}

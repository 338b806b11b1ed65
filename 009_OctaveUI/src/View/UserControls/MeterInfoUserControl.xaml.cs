/*
 * Code-behind for a BaseUserControl-derived WPF view. The constructor just loads the content
 * declared in its XAML.
 */
using Octave.UI.ViewModel.ContentViewModels;

namespace Octave.UI.View.UserControls {
    /// <summary>
    /// Interaction logic for MeterInfoUserControl.xaml.
    /// </summary>
    public partial class MeterInfoUserControl : BaseUserControl {
        public MeterInfoUserControl() {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for a WPF view derived from BaseUserControl rather than UserControl. Its constructor
 * only loads the XAML-declared content.
 */
using Octave.UI.ViewModel.ContentViewModels;

namespace Octave.UI.View.UserControls {
    /// <summary>
    /// Interaction logic for MeasurementParametersUserControl.xaml.
    /// </summary>
    public partial class MeasurementParametersUserControl : BaseUserControl {
        public MeasurementParametersUserControl() {
            InitializeComponent();
        }
    }
}

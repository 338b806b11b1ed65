using Octave.UI.ViewModel.ContentViewModels;

namespace Octave.UI.View.UserControls {
    /// <summary>
    /// Interaction logic for PressureConfigurationUserControl.xaml
    /// </summary>
    public partial class PressureConfigurationUserControl : BaseUserControl {
        /// <summary>
        /// Initializes a new instance of the PressureConfigurationUserControl class.
        /// </summary>
        public PressureConfigurationUserControl() {
            // Builds the view from its XAML. Code that touches named elements belongs after this
            // call.
            InitializeComponent();
        }
    }
}

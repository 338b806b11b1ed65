using Octave.UI.ViewModel.ContentViewModels;

namespace Octave.UI.View.UserControls {
    /// <summary>
    /// Interaction logic for MeasureThresholdsUserControl.xaml
    /// </summary>
    public partial class MeasureThresholdsUserControl : BaseUserControl {
        /// <summary>
        /// Initializes a new instance of the MeasureThresholdsUserControl class.
        /// </summary>
        public MeasureThresholdsUserControl() {
            // Loads the XAML. The root element there must declare the same BaseUserControl base
            // type.
            InitializeComponent();
        }
    }
}

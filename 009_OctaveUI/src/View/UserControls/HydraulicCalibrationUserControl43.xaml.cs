/*
 * Code-behind for a WPF user control. Its constructor only loads the elements and bindings
 * declared in the matching XAML.
 */
using System.CodeDom.Compiler;
using System.Windows.Controls;
using Octave.UI.ViewModel.ContentViewModels;

namespace Octave.UI.View.UserControls {
    /// <summary>
    /// Interaction logic for HydraulicCalibrationUserControl43.xaml
    /// </summary>
    public partial class HydraulicCalibrationUserControl43 : UserControl {
        public HydraulicCalibrationUserControl43() {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for a WPF user control whose constructor does nothing beyond loading the content
 * declared in its XAML.
 */
using System.CodeDom.Compiler;
using System.Windows.Controls;

namespace Octave.UI.View.UserControls {
    /// <summary>
    /// Interaction logic for ZeroFlowCalibrationUserControl.xaml.
    /// </summary>
    public partial class ZeroFlowCalibrationUserControl : UserControl 
    {
        public ZeroFlowCalibrationUserControl() {
            InitializeComponent();
        }
    }
}

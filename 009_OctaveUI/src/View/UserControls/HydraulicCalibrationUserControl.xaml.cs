/*
 * Code-behind for the hydraulic calibration view, a plain UserControl, so it gets no
 * BaseUserControl Loaded-command trigger.
 */
using System.Windows.Controls;

namespace Octave.UI.View.UserControls
{
    /// <summary>
    /// Interaction logic for HydraulicCalibrationUserControl.xaml
    /// </summary>
    public partial class HydraulicCalibrationUserControl : UserControl
    {
        public HydraulicCalibrationUserControl()
        {
            InitializeComponent();
        }
    }
}

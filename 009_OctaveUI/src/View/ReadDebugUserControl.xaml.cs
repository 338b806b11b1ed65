using System.Windows.Controls;

namespace Octave.UI.View
{
    /// <summary>
    /// Interaction logic for ReadDebugUserControl.xaml
    /// </summary>
    public partial class ReadDebugUserControl : UserControl
    {
        public ReadDebugUserControl()
        {
            // InitializeComponent builds the XAML content; named elements stay null until it runs.
            InitializeComponent();
        }
    }
}

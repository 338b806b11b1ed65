using System.Windows.Controls;

namespace Octave.UI.View.UserControls
{
    /// <summary>
    /// Interaction logic for AboutUserControl.xaml
    /// </summary>
    public partial class AboutUserControl : UserControl
    {
        public AboutUserControl()
        {
            // InitializeComponent builds the XAML content; named elements stay null until it runs.
            InitializeComponent();
        }
    }
}

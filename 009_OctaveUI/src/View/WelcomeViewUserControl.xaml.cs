using System.Windows.Controls;

namespace Octave.UI.View
{
    /// <summary>
    /// Interaction logic for WelcomeViewUserControl.xaml
    /// </summary>
    public partial class WelcomeViewUserControl : UserControl
    {
        public WelcomeViewUserControl()
        {
            // InitializeComponent builds the XAML content; named elements stay null until it runs.
            InitializeComponent();
        }
    }
}

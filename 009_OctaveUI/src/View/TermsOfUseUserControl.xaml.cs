using System.Windows.Controls;

namespace Octave.UI.View
{
    /// <summary>
    /// Interaction logic for TermsOfUseUserControl.xaml
    /// </summary>
    public partial class TermsOfUseUserControl
    {
        public TermsOfUseUserControl()
        {
            // InitializeComponent builds the XAML content; named elements stay null until it runs.
            InitializeComponent();
        }
    }
}

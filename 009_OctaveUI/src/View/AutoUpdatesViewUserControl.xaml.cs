/*
 * Code-behind for the auto-updates view; its constructor only builds the content declared in the
 * XAML.
 */
using System.Windows.Controls;

namespace Octave.UI.View
{
    /// <summary>
    /// Interaction logic for AutoUpdatesViewUserControl.xaml
    /// </summary>
    public partial class AutoUpdatesViewUserControl : UserControl
    {
        public AutoUpdatesViewUserControl()
        {
            InitializeComponent();
        }
    }
}

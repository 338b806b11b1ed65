/*
 * Code-behind for the Allegro output settings view, a plain WPF UserControl whose constructor only
 * loads its XAML content.
 */
using System.Windows.Controls;

namespace Octave.UI.View.UserControls
{
    /// <summary>
    /// Interaction logic for AllegroOutputSettingsUserControl.xaml
    /// </summary>
    public partial class AllegroOutputSettingsUserControl: UserControl
    {
        public AllegroOutputSettingsUserControl()
        {
            InitializeComponent();
        }
    }
}

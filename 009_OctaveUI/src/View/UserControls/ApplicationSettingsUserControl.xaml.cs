/*
 * Code-behind for the application settings view, a plain WPF UserControl whose constructor only
 * loads its XAML content.
 */
using System.Windows;
using System.Windows.Controls;

namespace Octave.UI.View.UserControls
{
    /// <summary>
    /// Interaction logic for ApplicationSettingsUserControl.xaml
    /// </summary>
    public partial class ApplicationSettingsUserControl : UserControl
    {
        public ApplicationSettingsUserControl()
        {
            InitializeComponent();
        }
    }
}

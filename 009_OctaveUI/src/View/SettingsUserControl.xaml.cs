/*
 * Code-behind for the settings view; the constructor only builds the content declared in its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

namespace Octave.UI.View
{
    /// <summary>
    /// Interaction logic for SettingsUserControl.xaml
    /// </summary>
    public partial class SettingsUserControl
    {
        public SettingsUserControl()
        {
            InitializeComponent();
        }
    }
}

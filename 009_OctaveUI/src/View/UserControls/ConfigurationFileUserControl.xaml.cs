/*
 * Code-behind for the configuration file view; the constructor only loads its XAML content. The
 * base type is written with its full namespace because System.Windows.Forms, also imported here,
 * defines its own UserControl.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

namespace Octave.UI.View.UserControls
{
    /// <summary>
    /// Interaction logic for ConfigurationFileUserControl.xaml
    /// </summary>
    public partial class ConfigurationFileUserControl : System.Windows.Controls.UserControl
    {
        public ConfigurationFileUserControl()
        {
            InitializeComponent();

        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
        
        }
    }
}

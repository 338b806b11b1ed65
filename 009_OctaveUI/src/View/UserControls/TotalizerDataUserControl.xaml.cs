using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using Octave.UI.ViewModel.ContentViewModels;

namespace Octave.UI.View.UserControls
{
    /// <summary>
    /// Interaction logic for TotalizerDataUserControl.xaml
    /// </summary>
    public partial class TotalizerDataUserControl : UserControl
    {
        #region Contructor

        /// <summary>
        /// Initializes a new instance of the TotalizerDataUserControl class.
        /// </summary>
        public TotalizerDataUserControl()
        {
            // Loads the markup and wires the handlers declared in XAML. Named elements exist only
            // after this call.
            InitializeComponent();
        }

        #endregion

        #region Event Handlers

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            
        }

        #endregion
    }
}

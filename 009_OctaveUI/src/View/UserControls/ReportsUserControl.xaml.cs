using Octave.UI.ViewModel.ContentViewModels;
using System.Windows;
using System.Windows.Controls;

namespace Octave.UI.View.UserControls
{
    /// <summary>
    /// Interaction logic for ReportsUserControl.xaml
    /// </summary>
    public partial class ReportsUserControl : BaseUserControl
    {
        #region CONSTRUCTORS
        /// <summary>
        /// Initializes a new instance of the ReportsUserControl class.
        /// </summary>
        public ReportsUserControl() {
            // Loads the markup and wires the handlers declared in XAML. Their names must match
            // methods in this class.
            InitializeComponent();
        }
        #endregion

        #region METHODS

        private void ReportsUserControl_OnUnloaded(object pSender, RoutedEventArgs pE)
        {
        }

        #endregion
    }
}

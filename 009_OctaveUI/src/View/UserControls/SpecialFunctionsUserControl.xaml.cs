using Octave.UI.ViewModel.ContentViewModels;
using System.CodeDom.Compiler;
using System.Windows.Controls;

namespace Octave.UI.View.UserControls
{
    /// <summary>
    /// Interaction logic for SpecialFunctionsUserControl.xaml
    /// </summary>
    public partial class SpecialFunctionsUserControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the SpecialFunctionsUserControl class.
        /// </summary>
        public SpecialFunctionsUserControl()
        {
            // Loads the XAML. Any control lookups or other setup must come after this call.
            InitializeComponent();
        }
    }
}

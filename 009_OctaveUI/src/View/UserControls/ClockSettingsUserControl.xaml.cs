using System.Runtime.CompilerServices;
using Octave.UI.ViewModel.MainViewModels;

namespace Octave.UI.View.UserControls
{
    /// <summary>
    /// Interaction logic for ClockSettingsUserControl.xaml
    /// </summary>
    public partial class ClockSettingsUserControl : BaseUserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ClockSettingsUserControl"/> class.
        /// </summary>
        public ClockSettingsUserControl()
        {
            // Deriving from BaseUserControl means loading this control invokes the view model's
            // CommandHandleLoaded command.
            InitializeComponent();
        }
    }
}

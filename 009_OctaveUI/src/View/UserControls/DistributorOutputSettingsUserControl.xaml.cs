/*
 * Code-behind for the distributor output settings view; through BaseUserControl, loading it
 * invokes the data context's CommandHandleLoaded command.
 */
namespace Octave.UI.View.UserControls
{
    /// <summary>
    /// Interaction logic for DistributorOutputSettingsUserControl.xaml
    /// </summary>
    public partial class DistributorOutputSettingsUserControl : BaseUserControl
    {
        public DistributorOutputSettingsUserControl()
        {
            InitializeComponent();
        }
    }
}

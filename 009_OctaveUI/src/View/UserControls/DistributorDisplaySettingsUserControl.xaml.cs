/*
 * Code-behind for the distributor display settings view; through BaseUserControl, loading it
 * invokes the data context's CommandHandleLoaded command.
 */
namespace Octave.UI.View.UserControls
{
    /// <summary>
    /// Interaction logic for DistributorDisplaySettingsUserControl.xaml
    /// </summary>
    public partial class DistributorDisplaySettingsUserControl : BaseUserControl
    {
        public DistributorDisplaySettingsUserControl()
        {
            InitializeComponent();
        }
    }
}

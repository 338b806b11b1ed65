namespace Octave.UI.View.UserControls
{
    /// <summary>
    /// Interaction logic for DisplaySettingsUserControl.xaml
    /// </summary>
    public partial class DisplaySettingsUserControl : BaseUserControl
    {
        public DisplaySettingsUserControl()
        {
            // Via BaseUserControl, loading this control invokes the view model's
            // CommandHandleLoaded.
            InitializeComponent();
        }
    }
}

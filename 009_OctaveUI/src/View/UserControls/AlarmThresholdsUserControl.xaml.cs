namespace Octave.UI.View.UserControls
{
    /// <summary>
    /// Interaction logic for AlarmThresholdsUserControl.xaml
    /// </summary>
    public partial class AlarmThresholdsUserControl : BaseUserControl
    {
        public AlarmThresholdsUserControl()
        {
            // Via BaseUserControl, loading this control invokes the view model's
            // CommandHandleLoaded.
            InitializeComponent();
        }
    }
}

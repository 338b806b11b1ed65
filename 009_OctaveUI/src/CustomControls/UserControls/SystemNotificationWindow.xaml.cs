using Octave.UI.ViewModel.CustomControlsViewModel;

namespace Octave.UI.CustomControls.UserControls
{
    /// <summary>
    /// The modal message box of SystemNotification; its buttons close it through the view model.
    /// </summary>
    public partial class SystemNotificationWindow
    {
        public SystemNotificationWindow()
        {
            InitializeComponent();
            ((SystemNotificationViewModel)DataContext).CloseAction = Close;
        }
    }
}

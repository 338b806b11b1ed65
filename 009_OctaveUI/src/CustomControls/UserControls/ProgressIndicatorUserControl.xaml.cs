using System.Windows;

namespace Octave.UI.CustomControls.UserControls
{
    /// <summary>
    /// The busy indicator of the main window: a header, the progress text and a cancel button.
    /// </summary>
    public partial class ProgressIndicatorUserControl
    {
        public event RoutedEventHandler CancelButtonClick;

        public ProgressIndicatorUserControl()
        {
            InitializeComponent();
        }

        public string Header
        {
            get => HeaderTextBlock.Text;
            set => HeaderTextBlock.Text = value;
        }

        public string ProgressMessage
        {
            get => ProgressMessageTextBlock.Text;
            set => ProgressMessageTextBlock.Text = value;
        }

        private void CancelButton_OnClick(object pSender, RoutedEventArgs pE)
        {
            CancelButtonClick?.Invoke(this, pE);
        }
    }
}

/*
 * Code-behind for a register panel whose only behavior is re-raising the exit button's click as
 * ExitButtonClick with the same RoutedEventArgs, so the host decides how to close it.
 */
using System.Windows;
using System.Windows.Controls;

namespace Octave.UI.CustomControls.UserControls
{
    /// <summary>
    /// Interaction logic for AsicRegistersUserControl.xaml
    /// </summary>
    public partial class AsicRegistersUserControl : UserControl
    {
        public event RoutedEventHandler ExitButtonClick;
        protected virtual void OnExitButtonClick(RoutedEventArgs pE )
        {
            ExitButtonClick?.Invoke(this, pE);

        }

        public AsicRegistersUserControl()
        {
            InitializeComponent();
        }
        private void ExiButton_OnClick(object pSender, RoutedEventArgs pE)
        {
            OnExitButtonClick(pE);
        }
    }
}

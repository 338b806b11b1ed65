/*
 * Code-behind for a password entry panel that clears the view model's Password on exit, before
 * raising ExitButtonClick, so the entered text does not stay in the view model.
 */
using System.Windows;
using System.Windows.Controls;
using Octave.UI.ViewModel.CustomControlsViewModel;

namespace Octave.UI.CustomControls.UserControls
{
    /// <summary>
    /// Interaction logic for EnablePasswordUserControl.xaml
    /// </summary>
    public partial class EnablePasswordUserControl : UserControl
    {
        public event RoutedEventHandler ExitButtonClick;
        protected virtual void OnExitButtonClick(RoutedEventArgs pE)
        {
            ExitButtonClick?.Invoke(this, pE);
        }

        public EnablePasswordUserControl()
        {
            InitializeComponent();
        }
        private void ExiButton_OnClick(object pSender, RoutedEventArgs pE)
        {
            // Requires DataContext to be an EnablePasswordUserControlViewModel; the direct cast
            // throws for any other type.
            var dataContext = (EnablePasswordUserControlViewModel)this.DataContext;
            dataContext.Password = "";

            OnExitButtonClick(pE);
        }
    }
}

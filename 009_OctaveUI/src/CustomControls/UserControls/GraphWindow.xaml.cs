using System;
using System.Windows;
using Octave.UI.ViewModel.CustomControlsViewModel.GraphWindow;

namespace Octave.UI.CustomControls.UserControls
{
    /// <summary>
    /// The window that hosts the flow graph; its view model hears when it loads and closes.
    /// </summary>
    public partial class GraphWindow
    {
        public GraphWindow()
        {
            InitializeComponent();
            ViewModel.CloseAction = Close;
        }

        private GraphWindowViewModel ViewModel => (GraphWindowViewModel)DataContext;

        private void GraphWindow_OnLoaded(object pSender, RoutedEventArgs pE)
        {
            ViewModel.WindowLoadedCommand.Execute(null);
        }

        private void GraphWindow_OnClosed(object pSender, EventArgs pE)
        {
            ViewModel.WindowClosedCommand.Execute(null);
        }
    }
}

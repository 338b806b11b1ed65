using System.Windows;
using System.Windows.Controls;
using Octave.UI.Application;

namespace Octave.UI.View
{
    /// <summary>
    ///     Interaction logic for MainViewUserControl.xaml
    /// </summary>
    public partial class MainViewUserControl
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="MainViewUserControl" /> class.
        /// </summary>
        public MainViewUserControl()
        {
            // InitializeComponent builds the XAML content; named elements stay null until it runs.
            InitializeComponent();
        }

        /// <summary>
        ///     Close button clicked.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event Args</param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Closing here shuts down the whole application, not just this view.
            ApplicationHelper.CloseApplication();
        }

        /// <summary>
        ///     Main view loaded event.
        /// </summary>
        /// <param name="pSender">The sender of the event.</param>
        /// <param name="pE">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void MainViewUserControl_OnLoaded(object pSender, RoutedEventArgs pE)
        {
        }

        /// <summary>
        ///     Main view unloaded event.
        /// </summary>
        /// <param name="pSender">The sender of the event.</param>
        /// <param name="pE">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void MainViewUserControl_OnUnloaded(object pSender, RoutedEventArgs pE)
        {
        }
    }
}

/*
 * Code-behind for a graph view. It exposes ShowBottomValues, which defaults to true, for the XAML
 * to bind. It forwards each visibility change to the view model's VisibilityChangedCommand,
 * passing the new visibility as a bool.
 */
using System.Windows;
using System.Windows.Controls;
using Octave.UI.ViewModel.CustomControlsViewModel.GraphWindow;

namespace Octave.UI.CustomControls.UserControls
{
    /// <summary>
    /// Interaction logic for GraphUserControl.xaml
    /// </summary>
    public partial class GraphUserControl : UserControl
    {

        /// <summary>
        /// There is no change callback, so the property has an effect only through bindings in the
        /// markup.
        /// </summary>
        public static readonly DependencyProperty ShowBottomValuesProperty = DependencyProperty.Register("ShowBottomValues",
            typeof(bool), typeof(GraphUserControl), 
            new PropertyMetadata(true));

        public GraphUserControl()
        {
            InitializeComponent();
        }

        public bool ShowBottomValues
        {
            get => (bool) GetValue(ShowBottomValuesProperty);
            set => SetValue(ShowBottomValuesProperty, value);
        }


        /// <summary>
        /// Skipped when DataContext is not a GraphUserControlViewModel or has no command;
        /// CanExecute is not consulted, so hiding the control always executes the command with
        /// false.
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var viewModel = DataContext as GraphUserControlViewModel;
            if (viewModel?.VisibilityChangedCommand != null)
            {
                viewModel.VisibilityChangedCommand.Execute((bool)e.NewValue);
            }
        }
    }
}

/*
 * A ScrollViewer that clears Handled after its base left-button handling, so the press keeps
 * bubbling to ancestors.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace Octave.UI.CustomControls
{
    public class CustomScrollViewer : ScrollViewer
    {
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs pE)
        {
            base.OnMouseLeftButtonDown(pE);

            pE.Handled = false;
        }
    }
}

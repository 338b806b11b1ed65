/*
 * Tells whether code runs inside a XAML designer by probing a throwaway DependencyObject.
 */
using System.ComponentModel;
using System.Windows;

namespace Octave.UI.Application
{
    public class Designer
    {
        public static bool IsInDesignMode => DesignerProperties.GetIsInDesignMode(new DependencyObject());
    }
}

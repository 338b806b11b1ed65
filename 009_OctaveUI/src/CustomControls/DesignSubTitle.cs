/*
 * A Label whose static constructor sets DefaultStyleKey to its own type, so it takes the style
 * keyed by DesignSubTitle instead of the Label style and adds no behavior.
 */
using System.Windows;
using System.Windows.Controls;


namespace Octave.UI.CustomControls
{
    public class DesignSubTitle : Label
    {
        #region constructor

        /// <summary>
        /// static constructor
        /// </summary>
        static DesignSubTitle()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(DesignSubTitle),
                new FrameworkPropertyMetadata(typeof(DesignSubTitle)));
        }

        #endregion
    }
}

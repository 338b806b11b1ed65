/*
 * A RadioButton subtype with five extra properties for its style to bind: a content menu flag and
 * image sources for the normal, hover, pressed and icon looks. The static constructor points
 * DefaultStyleKey at the type itself, so WPF looks up a style keyed by DesignButton rather than
 * using the RadioButton style. None of the properties has a change callback, so any visual effect
 * comes only from that style. Being a RadioButton, it keeps the grouped checked behavior, where
 * checking one button unchecks the others in its group.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace Octave.UI.CustomControls
{
    public class DesignButton : RadioButton
    {
        /// <summary>
        /// Defaults to false; the metadata sets no layout or render options, so a change does not
        /// by itself re-measure or redraw the button.
        /// </summary>
        public static readonly DependencyProperty DisplayContentMenuProperty = DependencyProperty.Register("DisplayContentMenu", typeof(bool), typeof(DesignButton), new FrameworkPropertyMetadata(false));
        /// <summary>
        /// The image properties default to null, and the style decides what is drawn when one is
        /// unset.
        /// </summary>
        public static readonly DependencyProperty ImageSourceProperty = DependencyProperty.Register("ImageSource", typeof(ImageSource), typeof(DesignButton), new FrameworkPropertyMetadata(null));
        public static readonly DependencyProperty ImageSourceHoverProperty = DependencyProperty.Register("ImageSourceHover", typeof(ImageSource), typeof(DesignButton), new FrameworkPropertyMetadata(null));
        public static readonly DependencyProperty IconSourceProperty = DependencyProperty.Register("IconSource", typeof(ImageSource), typeof(DesignButton), new FrameworkPropertyMetadata(null));
        public static readonly DependencyProperty ImageSourcePressedProperty = DependencyProperty.Register("ImageSourcePressed", typeof(ImageSource), typeof(DesignButton), new FrameworkPropertyMetadata(null));

        #region constructor
       
        /// <summary>
        /// static constructor
        /// </summary>
        static DesignButton()
        {
            // Without this override the control would take the inherited RadioButton style and
            // never show the image properties.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(DesignButton),
                new FrameworkPropertyMetadata(typeof(DesignButton)));
        }

        #endregion

        #region Properties
        
        public bool DisplayContentMenu
        {
            get
            {
                return (bool)GetValue(DisplayContentMenuProperty);
            }
            set { SetValue(DisplayContentMenuProperty, value); }
        }

        public ImageSource ImageSource
        {
            get { return (ImageSource)GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }

        public ImageSource ImageSourceHover
        {
            get { return (ImageSource)GetValue(ImageSourceHoverProperty); }
            set { SetValue(ImageSourceHoverProperty, value); }
        }

        public ImageSource IconSource
        {
            get { return (ImageSource)GetValue(IconSourceProperty); }
            set { SetValue(IconSourceProperty, value); }
        }

        public ImageSource ImageSourcePressed
        {
            get { return (ImageSource)GetValue(ImageSourcePressedProperty); }
            set { SetValue(ImageSourcePressedProperty, value); }
        }

        #endregion
    }
}

using GalaSoft.MvvmLight;

namespace Octave.UI.CustomControls.UserControls.LCDUserControls
{
    /// <summary>
    /// One symbol or text of the LCD picture; the LCD view models index their Fields by the
    /// LCD field type enums.
    /// </summary>
    public class LCDField : ObservableObject
    {
        private bool m_visible;
        private bool m_blinking;
        private string m_text;

        public bool Visible
        {
            get => m_visible;
            set => Set(() => Visible, ref m_visible, value);
        }

        public bool Blinking
        {
            get => m_blinking;
            set => Set(() => Blinking, ref m_blinking, value);
        }

        public string Text
        {
            get => m_text;
            set => Set(() => Text, ref m_text, value);
        }
    }
}

using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;

namespace Octave.UI.CustomControls
{
    /// <summary>
    /// A popup that stays above its own window only: WPF opens popups topmost over every window,
    /// so the popup's window is moved out of the topmost band once it opens.
    /// </summary>
    public class NonTopmostPopup : Popup
    {
        private static readonly IntPtr HwndNoTopmost = new IntPtr(-2);
        private const uint SwpNoSize = 0x0001;
        private const uint SwpNoMove = 0x0002;
        private const uint SwpNoActivate = 0x0010;

        [DllImport("user32.dll")]
        private static extern bool SetWindowPos(IntPtr pHWnd, IntPtr pHWndInsertAfter, int pX, int pY, int pCx, int pCy, uint pFlags);

        protected override void OnOpened(EventArgs pE)
        {
            base.OnOpened(pE);

            if (Child != null && PresentationSource.FromVisual(Child) is HwndSource source)
            {
                SetWindowPos(source.Handle, HwndNoTopmost, 0, 0, 0, 0, SwpNoMove | SwpNoSize | SwpNoActivate);
            }
        }
    }
}

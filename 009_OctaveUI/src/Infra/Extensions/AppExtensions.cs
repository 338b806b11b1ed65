using System.Windows.Threading;

namespace Octave.Infra.Extensions
{
    /// <summary>
    /// WPF helpers of the application; they live in the UI part under the Octave.Infra namespace.
    /// </summary>
    public static class AppExtensions
    {
        /// <summary>
        /// Lets the dispatcher process everything queued above background priority, such as layout
        /// and rendering, before returning.
        /// </summary>
        public static void DoEvents()
        {
            var frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(pFrame =>
            {
                ((DispatcherFrame)pFrame).Continue = false;
                return null;
            }), frame);
            Dispatcher.PushFrame(frame);
        }
    }
}

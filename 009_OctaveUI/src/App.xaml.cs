using System.Windows;
using GalaSoft.MvvmLight.Threading;
using Octave.UI.Application;
using Octave.UI.IOC;
using Octave.UI.View;

namespace Octave.UI
{
    /// <summary>
    /// The program's start: logging and the IOC container first, then the main window, whose view
    /// model the Locator resource gives.
    /// </summary>
    public partial class App
    {
        /// <summary>
        /// True in R&amp;D builds, which show extra options; false otherwise.
        /// </summary>
        public static bool IsRnd { get; set; }

        protected override void OnStartup(StartupEventArgs pE)
        {
            base.OnStartup(pE);
            DispatcherHelper.Initialize();
            AppFacade.LoadLogger();
            IOCContainer.Initialize();
            MainWindow = new ApplicationMainWindow();
            MainWindow.Show();
        }
    }
}

/*
 * Static helpers that shut down the WPF application, report the running assembly's version and
 * check whether an extra UI assembly sits beside the executable.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using Newtonsoft.Json;
using Octave.Infra.Files;

namespace Octave.UI.Application
{
    public static class ApplicationHelper
    {
        #region Static Methods

        #region Public

        public static void CloseApplication()
        {
            System.Windows.Application.Current.Shutdown();
        }

        public static string UiVersion => Assembly.GetExecutingAssembly().GetName().Version.ToString();

        /// <summary>
        /// Looks only in the application base directory, not in other probing paths.
        /// </summary>
        public static bool PrivilegeExists => FileSystem.FileExists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Velmera.UI.dll"));

        #endregion

        #endregion
    }
}

using System;

namespace Octave.UI.Report
{
    public static partial class ReportExporter
    {
        /// <summary>
        /// Opens a new Outlook mail with the report's zip attached, for the user to address and send.
        /// Outlook is reached through COM, so it has to be installed.
        /// </summary>
        private static void SendEmail(string pZipFilePath)
        {
            dynamic outlook = Activator.CreateInstance(Type.GetTypeFromProgID("Outlook.Application", true));
            dynamic mail = outlook.CreateItem(0);
            mail.Subject = Properties.Resources.Report;
            mail.Attachments.Add(pZipFilePath);
            mail.Display(false);
        }
    }
}

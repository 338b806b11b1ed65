/*
 * Export destination; the two members take 0 and 1 in declaration order.
 */
namespace Octave.UI.Report
{
    public enum ExportType
    {
        Outlook,
        Disk
    }
}

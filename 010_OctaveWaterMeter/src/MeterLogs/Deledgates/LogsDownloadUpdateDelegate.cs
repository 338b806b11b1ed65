/*
 * Progress callback for a log download, passing one status string.
 */
namespace Octave.WaterMeter.MeterLogs.Deledgates
{
    public delegate void LogsDownloadUpdateDelegate(string pStatus);
}

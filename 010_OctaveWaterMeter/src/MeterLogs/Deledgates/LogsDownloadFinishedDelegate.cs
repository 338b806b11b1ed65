/*
 * Reports download success; the state argument is optional and defaults to null.
 */
using System;

namespace Octave.WaterMeter.MeterLogs.Deledgates
{
    public delegate void LogsDownloadFinishedDelegate(bool pSuccess, Object state = null);
}

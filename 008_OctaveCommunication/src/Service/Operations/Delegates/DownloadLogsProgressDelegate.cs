using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.DataTypes.Log;

namespace Octave.Communication.Service.Operations.Delegates
{
    /// <summary>
    /// A callback to download logs progress
    /// </summary>
    /// <param name="type">The type of the log to download</param>
    /// <param name="value">The progress percentage value</param>
    /// <param name="data">The log response data array</param>
    /// <param name="last">Indicates if this is the last log row</param>
    /// <param name="dateTime">Log update rtc date/time</param>
    public delegate void DownloadLogsProgressDelegate(LogsType type, float value, BaseLog data, bool last, RTCDateTimeDTO dateTime);
}

/*
 * Callback that receives the meter's MeterResponseBase once logs are cleared.
 */
using Octave.Communication.OctaveComm.Adapter.Responses;

namespace Octave.WaterMeter.MeterLogs.Deledgates
{
    public delegate void LogsClearFinishedDelegate(MeterResponseBase pResponse);
}

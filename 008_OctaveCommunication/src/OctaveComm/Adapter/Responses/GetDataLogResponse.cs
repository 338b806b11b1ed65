/*
 * Wraps one DataLogDTO read from the meter and reports the GetDataLog command type, so callers can
 * tell it apart from other responses.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.DataTypes.Log;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetDataLogResponse : MeterResponseBase
    {
        /* Returns Data log lines following. */
        public DataLogDTO DataLogDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.GetDataLog;
    }
}

/*
 * An internal response that carries a plain integer count and reports the GetDataLogCount command
 * type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes.Log;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    internal class GetDataLogCountResponse : MeterResponseBase
    {
        public int Count { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.GetDataLogCount;
    }
}

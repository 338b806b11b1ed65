/*
 * Holds the PulseAnd4_20TypeDTO returned by the meter and reports the PulseAndQ420M command type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetPulseAndQ420MResponse : MeterResponseBase
    {
        public PulseAnd4_20TypeDTO PulseAnd4_20TypeDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.PulseAndQ420M;
    }
}

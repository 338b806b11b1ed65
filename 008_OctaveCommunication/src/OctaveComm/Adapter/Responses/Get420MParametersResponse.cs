/*
 * Holds a Q420ParametersDTO returned by the meter and reports the Q420MParameters command type for
 * this response.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class Get420MParametersResponse : MeterResponseBase
    {
        public Q420ParametersDTO Q420ParametersDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.Q420MParameters;
    }
}

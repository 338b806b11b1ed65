/*
 * Holds the Table3ParametersDTO returned by the meter and reports the Table3Params command type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetTable3ParamsResponse : MeterResponseBase
    {
        public Table3ParametersDTO Table3ParametersDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.Table3Params;
    }
}

/*
 * Holds the Table3ExParametersDTO returned by the meter and reports the Table3ExtendedParams
 * command type for this response.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetTable3ExParamsResponse : MeterResponseBase
    {
        public Table3ExParametersDTO Table3ExParametersDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.Table3ExtendedParams;
    }
}

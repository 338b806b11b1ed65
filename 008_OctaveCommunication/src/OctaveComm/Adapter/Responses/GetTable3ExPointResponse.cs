/*
 * Holds the Table3ExPointDTO returned by the meter and reports the Table3ExtendedPoint command
 * type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetTable3ExPointResponse : MeterResponseBase
    {
        public Table3ExPointDTO Table3ExPointDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.Table3ExtendedPoint;
    }
}

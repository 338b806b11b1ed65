/*
 * Holds the Table3PointDTO read from the meter and reports the Table3Point command type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetTable3PointResponse : MeterResponseBase
    {
        public Table3PointDTO Table3PointDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.Table3Point;
    }
}

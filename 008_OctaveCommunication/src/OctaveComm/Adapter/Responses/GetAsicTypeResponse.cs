/*
 * Holds the AsicTypeDTO read from the meter and reports the AsicType command type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetAsicTypeResponse : MeterResponseBase
    {
        public AsicTypeDTO AsicTypeDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.AsicType;
    }
}

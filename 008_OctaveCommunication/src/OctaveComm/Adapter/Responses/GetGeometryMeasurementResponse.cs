/*
 * Holds the GeometryDTO returned by the meter and reports the GeometryMeasurement command type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetGeometryMeasurementResponse : MeterResponseBase
    {
        public GeometryDTO GeometryDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.GeometryMeasurement;
    }
}

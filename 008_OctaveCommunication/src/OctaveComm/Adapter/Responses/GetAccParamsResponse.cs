/*
 * Holds the AccmCurrentDataDTO returned by the meter and reports the GetAccelerometerParams
 * command type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetAccParamsResponse : MeterResponseBase
    {
        public AccmCurrentDataDTO AccmCurrentDataDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.GetAccelerometerParams;
    }
}

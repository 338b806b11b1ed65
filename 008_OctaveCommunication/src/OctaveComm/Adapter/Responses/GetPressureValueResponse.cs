/*
 * Holds the PressureValueDTO read from the meter and reports the GetGetPressureValue command type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetPressureValueResponse : MeterResponseBase
    {
        public PressureValueDTO PressureValueDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.GetGetPressureValue;
    }
}

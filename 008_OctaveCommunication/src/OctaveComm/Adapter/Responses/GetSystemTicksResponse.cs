/*
 * Holds the SystemTicksDTO read from the meter and reports the SystemTicks command type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetSystemTicksResponse : MeterResponseBase
    {
        public SystemTicksDTO SystemTicksDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.SystemTicks;
    }
}

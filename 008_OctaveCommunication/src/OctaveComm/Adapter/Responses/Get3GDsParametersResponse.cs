/*
 * Holds the A3GDsParametersDTO read back from the meter and reports the A3GDsParameters command
 * type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class Get3GDsParametersResponse : MeterResponseBase
    {
        public A3GDsParametersDTO A3GDsParametersDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.A3GDsParameters;
    }
}

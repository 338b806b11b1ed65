/*
 * Holds the DisplayPropertiesDTO read from the meter and reports the DisplayProperties command
 * type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetDisplayPropertiesResponse : MeterResponseBase
    {
        public DisplayPropertiesDTO DisplayPropertiesDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.DisplayProperties;
    }
}

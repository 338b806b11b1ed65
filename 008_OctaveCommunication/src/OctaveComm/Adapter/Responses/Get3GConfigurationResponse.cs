/*
 * Holds a 3G configuration result in A3GConfigurationDTO, with ResponseType fixed to
 * A3GConfiguration so callers can tell it apart.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class Get3GConfigurationResponse : MeterResponseBase
    {
        public A3GConfigurationDTO A3GConfigurationDTO { get; set; }

        public override MeterCommandType ResponseType
        {
            get { return MeterCommandType.A3GConfiguration; }
        }
    }
}

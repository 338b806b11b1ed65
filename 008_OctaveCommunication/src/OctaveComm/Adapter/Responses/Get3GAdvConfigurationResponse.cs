/*
 * Holds a 3G Adv configuration result in A3GAdvCfgDTO; ResponseType is fixed at
 * A3GAdvConfiguration regardless of content.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class Get3GAdvConfigurationResponse : MeterResponseBase
    {
        public A3GAdvCfgDTO A3GAdvCfgDTO { get; set; }

        public override MeterCommandType ResponseType
        {
            get { return MeterCommandType.A3GAdvConfiguration; }
        }
    }
}

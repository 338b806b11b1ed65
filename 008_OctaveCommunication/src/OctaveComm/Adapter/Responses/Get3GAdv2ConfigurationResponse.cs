/*
 * Response for the 3G Adv2 configuration: it carries the settings in A3GAdv2CfgDTO and always
 * reports A3GAdv2Configuration as its type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;
namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class Get3GAdv2ConfigurationResponse : MeterResponseBase
    {
        public A3GAdv2CfgDTO A3GAdv2CfgDTO { get; set; }

        public override MeterCommandType ResponseType
        {
            get { return MeterCommandType.A3GAdv2Configuration; }
        }
    }
}

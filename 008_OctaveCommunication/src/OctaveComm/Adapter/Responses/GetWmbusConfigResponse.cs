/*
 * Holds the WmbusCfgDTO read from the meter and reports the WmbusConfig command type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetWmbusConfigResponse : MeterResponseBase
    {
        public WmbusCfgDTO WmbusCfgDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.WmbusConfig;
    }
}

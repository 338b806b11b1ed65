/*
 * Internal response holding an AllegroConfigDTO; its ResponseType is always AllegroConfig,
 * matching SetAllegroConfiguration's result tag.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    class GetAllegroConfigResponse : MeterResponseBase
    {
        public AllegroConfigDTO AllegroConfigDTO { get; set; }

        public override MeterCommandType ResponseType
        {
            get { return MeterCommandType.AllegroConfig; }
        }
    }
}

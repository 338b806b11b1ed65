/*
 * Response for the main host configuration command. ResponseType is always MainHostConfig, and
 * this class never fills MainHostConfigDTO itself.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes.Sonata;

namespace Octave.Communication.OctaveComm.Adapter.Responses.Sonata
{
    public class GetMainHostConfigResponse : MeterResponseBase
    {
        public override MeterCommandType ResponseType
        {
            get { return MeterCommandType.MainHostConfig; }
        }

        public MainHostConfigDTO MainHostConfigDTO { get; set; }
    }
}

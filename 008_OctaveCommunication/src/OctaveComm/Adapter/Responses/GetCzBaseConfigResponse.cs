/*
 * Holds the CzBaseConfigDTO read from the meter and reports the CzBaseConfig command type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetCzBaseConfigResponse : MeterResponseBase
    {
        public override MeterCommandType ResponseType => MeterCommandType.CzBaseConfig;

        public CzBaseConfigDTO CzBaseConfigDTO { get; set; }
    }
}

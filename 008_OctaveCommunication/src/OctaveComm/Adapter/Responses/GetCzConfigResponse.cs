/*
 * Holds a CzConfigDTO returned by the meter and reports the CzConfig command type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetCzConfigResponse : MeterResponseBase
    {
        public override MeterCommandType ResponseType => MeterCommandType.CzConfig;
        public CzConfigDTO CzConfigDTO { get; set; }
    }
}

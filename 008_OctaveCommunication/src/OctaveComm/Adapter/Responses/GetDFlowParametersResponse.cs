/*
 * Holds the AsicConfigurationSetDTO returned by the meter and reports the DFlowParameters command
 * type for this response.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetDFlowParametersResponse : MeterResponseBase
    {
        public AsicConfigurationSetDTO AsicConfigurationSetDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.DFlowParameters;
    }
}

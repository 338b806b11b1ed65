/*
 * Holds a SimulationParametersDTO, exposed as SimulationParams, and reports the
 * SimulationParameters command type for this response.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetSimulationParametersResponse :MeterResponseBase
    {
        public SimulationParametersDTO SimulationParams { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.SimulationParameters;
    }
}

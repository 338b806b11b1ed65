using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.Communication.Service.DataObjects;

namespace Octave.Communication.Service.Delegates {
    /// <summary>
    /// Describes callback behavior when read meter is complete
    /// </summary>
    /// <param name="pRespnsetype">The meter response type</param>
    /// <param name="pResponseStatus">The meter response status</param>
    /// <param name="pConfigurationDTO">Data transfer object for configuration data</param>
    /// <param name="pFunctionsDTO">Data transfer object for functions data</param>
    public delegate void LoadMeterDataCompletionDelegate(MeterCommandType pRespnsetype, ResponseStatus pResponseStatus, ConfigurationDTO pConfigurationDTO, FunctionsDTO pFunctionsDTO);
}

/*
 * Fetches the meter's Allegro configuration with one adapter call and, when the response passes
 * the error check, stores it in AllegroConfigDTO; on an error the property keeps its earlier
 * value.
 */
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;

namespace Octave.Communication.Service.Operations.Get
{
    public class GetAllegroOutputSettingsOperation : OperationBase
    {
        public AllegroConfigDTO AllegroConfigDTO { get; private set; }

        internal override void DoOperation(MeterCommAdapter pOctaveCommAdapter)
        {
            GetAllegroConfigResponse getAllegroConfigResponse = pOctaveCommAdapter.GetAllegroConfig();
            if (CheckForErrorAndUpdateStatus(getAllegroConfigResponse)) return;
            AllegroConfigDTO = getAllegroConfigResponse.AllegroConfigDTO;
        }
    }
}

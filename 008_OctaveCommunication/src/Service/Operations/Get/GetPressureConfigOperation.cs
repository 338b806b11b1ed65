/*
 * Fetches the pressure sensor configuration with a single adapter call and stores it in
 * PressureSensorCfgDTO only when the response passes the error check; otherwise the property keeps
 * its earlier value.
 */
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;

namespace Octave.Communication.Service.Operations.Get
{
    public class GetPressureConfigOperation : OperationBase
    {
        public PressureSensorCfgDTO PressureSensorCfgDTO { get; private set; }

        internal override void DoOperation(MeterCommAdapter pOctaveCommAdapter)
        {
            GetPressureConfigResponse getPressureConfigResponse = pOctaveCommAdapter.GetPressureConfiguration();
            if (CheckForErrorAndUpdateStatus(getPressureConfigResponse)) return;
            PressureSensorCfgDTO = getPressureConfigResponse.PressureSensorCfgDTO;
        }
    }
}

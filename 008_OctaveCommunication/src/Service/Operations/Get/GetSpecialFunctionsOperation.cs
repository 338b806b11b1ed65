/*
 * Reads the sleep mode configuration with one adapter call and stores it in SleepModeCfgDTO when
 * the response passes the error check; on failure the property keeps its earlier value.
 */
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;

namespace Octave.Communication.Service.Operations.Get
{
    public class GetSpecialFunctionsOperation : OperationBase
    {
        public SleepModeCfgDTO SleepModeCfgDTO { get; private set; }

        internal override void DoOperation(MeterCommAdapter pOctaveCommAdapter)
        {
            GetSleepModeConfigResponse getSleepModeConfigResponse = pOctaveCommAdapter.GetSleepModeConfig();
            if (CheckForErrorAndUpdateStatus(getSleepModeConfigResponse)) return;
            SleepModeCfgDTO = getSleepModeConfigResponse.SleepModeCfgDTO;
        }
    }
}

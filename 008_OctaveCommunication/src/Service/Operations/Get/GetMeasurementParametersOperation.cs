/*
 * Reads the system ticks, the ASIC configuration set from GetDFlowParameters and the ASIC high/low
 * setup, in that order, and stops at the first failed error check. The three properties are set
 * only after all reads pass, so they never mix the results of different runs.
 */
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.Service.Operations.Get
{
    public class GetMeasurementParametersOperation : OperationBase
    {
        internal override void DoOperation(MeterCommAdapter pOctaveCommAdapter)
        {
            var response = pOctaveCommAdapter.GetSystemTicks();
            if(CheckForErrorAndUpdateStatus(response))
            {
                return;
            }
            var flowRateParameterResponse = pOctaveCommAdapter.GetDFlowParameters();
            if(CheckForErrorAndUpdateStatus(flowRateParameterResponse))
            {
                return;
            }
            var highLowSetupResponse = pOctaveCommAdapter.GetAsicHighLowSetup();
            if (CheckForErrorAndUpdateStatus(highLowSetupResponse))
            {
                return;
            }

            // The assignment order differs from the request order, which is harmless because every
            // check has already passed here.
            this.AsicConfigurationSetDTO = flowRateParameterResponse.AsicConfigurationSetDTO;
            this.SystemTicksDTO = response.SystemTicksDTO;
            this.AsicHighLowSetupDTO = highLowSetupResponse.AsicHighLowSetupDTO;
        }

        public SystemTicksDTO SystemTicksDTO { get; private set; }
        public AsicConfigurationSetDTO AsicConfigurationSetDTO { get; private set; }

        public AsicHighLowSetupDTO AsicHighLowSetupDTO { get; private set; }
    }
}

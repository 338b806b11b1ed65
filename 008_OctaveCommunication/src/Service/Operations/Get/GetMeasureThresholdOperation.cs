/*
 * Reads the flow limits with GetFlowLimits, the same request GetDisplaySettingsOperation makes,
 * and exposes them as FlowLimitDTO only when the error check passes.
 */
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;

namespace Octave.Communication.Service.Operations.Get
{
    public class GetMeasureThresholdOperation : OperationBase
    {
        internal override void DoOperation(MeterCommAdapter pOctaveCommAdapter)
        {
            var response = pOctaveCommAdapter.GetFlowLimits();
            if (CheckForErrorAndUpdateStatus(response))
            {
                return;
            }

            this.FlowLimitDTO = response.FlowLimitDTO;
        }
        /// <summary>
        /// Left at its default after a failed request.
        /// </summary>
        public FlowLimitDTO FlowLimitDTO { get; private set; }
    }
}

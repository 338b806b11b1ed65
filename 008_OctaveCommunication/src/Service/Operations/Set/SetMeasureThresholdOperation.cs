/*
 * Writes flow limit settings to the meter and then sets FlowLimitDTOResult. The value comes from a
 * fresh read when m_readAfterSet is on, or from the given input otherwise.
 */
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;

namespace Octave.Communication.Service.Operations.Set
{
    public class SetMeasureThresholdOperation : OperationBase
    {
        #region Members
        private readonly FlowLimitDTO m_flowLimitDTO;
        
        #endregion
        public FlowLimitDTO FlowLimitDTOResult { get; private set; }

        #region C'Tor
        public SetMeasureThresholdOperation(FlowLimitDTO pFlowLimitDTO)
        {
            m_flowLimitDTO = pFlowLimitDTO;
        }
        #endregion

        #region Overrides of OperationBase

        internal override void DoOperation(MeterCommAdapter pOctaveCommAdapter)
        {
            // Sent without a null check. If CheckForErrorAndUpdateStatus flags the response,
            // neither the read-back nor the result assignment happens.
            var generalResponse = pOctaveCommAdapter.SetFlowLimits(m_flowLimitDTO);
            if (CheckForErrorAndUpdateStatus(generalResponse))
                return;
            if (m_readAfterSet)
            {
                var flowLimitRes = pOctaveCommAdapter.GetFlowLimits();
                if (CheckForErrorAndUpdateStatus(flowLimitRes))
                    return;
                FlowLimitDTOResult = flowLimitRes.FlowLimitDTO;
            }
            else
            {
                FlowLimitDTOResult = m_flowLimitDTO;
            }
            
        }

        #endregion
    }
}

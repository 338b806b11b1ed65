/*
 * Reads ASIC memory: the DTO given to the constructor is sent as the request, and the adapter's
 * reply is stored in a separate DFlowAsicMemoryDTO property.
 */
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;

namespace Octave.Communication.Service.Operations.Get
{
    public class GetAsicMemoryOperation : OperationBase
    {
        private readonly DFlowAsicMemoryDTO m_dFlowAsicMemoryDTO;

        public GetAsicMemoryOperation(DFlowAsicMemoryDTO pDFlowAsicMemoryDTO)
        {
            m_dFlowAsicMemoryDTO = pDFlowAsicMemoryDTO;
        }

        public DFlowAsicMemoryDTO DFlowAsicMemoryDTO { get; private set; }

        internal override void DoOperation(MeterCommAdapter pOctaveCommAdapter)
        {
            GetDFlowAsicMemoryResponse response = pOctaveCommAdapter.GetDFlowAsicMemory(m_dFlowAsicMemoryDTO);
            // On an error the result property keeps its earlier value; the request DTO is not
            // changed here.
            if (CheckForErrorAndUpdateStatus(response)) return;
            DFlowAsicMemoryDTO = response.DFlowAsicMem;
        }
    }
}

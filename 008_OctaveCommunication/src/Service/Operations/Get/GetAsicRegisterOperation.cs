/*
 * Reads an ASIC register: the DTO passed to the constructor is the request sent to the adapter,
 * and the register read back is exposed through DFlowAsicRegisterDTO.
 */
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;

namespace Octave.Communication.Service.Operations.Get
{
    public class GetAsicRegisterOperation : OperationBase
    {
        public DFlowAsicRegisterDTO DFlowAsicRegisterDTO { get; private set; }
        /// <summary>
        /// Kept only to be passed to GetDFlowAsicRegister; the result is never written back into
        /// it.
        /// </summary>
        private readonly DFlowAsicRegisterDTO m_dFlowAsicRegisterDTO;

        public GetAsicRegisterOperation(DFlowAsicRegisterDTO pDFlowAsicRegisterDTO)
        {
            m_dFlowAsicRegisterDTO = pDFlowAsicRegisterDTO;
        }

        internal override void DoOperation(MeterCommAdapter pOctaveCommAdapter)
        {
            GetDFlowAsicRegisterResponse response = pOctaveCommAdapter.GetDFlowAsicRegister(m_dFlowAsicRegisterDTO);
            if (CheckForErrorAndUpdateStatus(response)) return;
            DFlowAsicRegisterDTO = response.DFlowAsicReg;
        }
    }
}

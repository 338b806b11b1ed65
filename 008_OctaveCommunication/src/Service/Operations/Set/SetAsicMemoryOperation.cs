/*
 * Writes one DFlow ASIC memory DTO through the adapter in a single call and hands the response to
 * CheckForErrorAndUpdateStatus. Unlike the multi-setting operations, it has no null check, no
 * read-back and no result property, and it ignores the check's return value because no step
 * follows it.
 */
namespace Octave.Communication.Service.Operations.Set
{
    using OctaveComm.Adapter;
    using OctaveComm.Adapter.DataTypes;
    using OctaveComm.Adapter.Responses;

    /// <summary>
    /// Set Asic memory
    /// </summary>
    public class SetAsicMemoryOperation : OperationBase
    {
        private readonly DFlowAsicMemoryDTO m_dFlowAsicMemoryDTO;

        // Methods
        public SetAsicMemoryOperation(DFlowAsicMemoryDTO pDFlowAsicMemoryDTO)
        {
            m_dFlowAsicMemoryDTO = pDFlowAsicMemoryDTO;
        }

        /// <summary>
        /// Process the operation
        /// </summary>
        /// <param name="pOctaveCommAdapter">Octave communication adapter</param>
        internal override void DoOperation(MeterCommAdapter pOctaveCommAdapter)
        {
            GeneralResponse generalResponse = pOctaveCommAdapter.SetDFlowAsicMemory(m_dFlowAsicMemoryDTO);

            CheckForErrorAndUpdateStatus(generalResponse);
        }
    }
}

/*
 * Writes one DFlow ASIC register DTO through the adapter and passes the response to
 * CheckForErrorAndUpdateStatus. The DTO goes to the adapter without a null check. The operation
 * neither reads values back nor exposes a result, so its outcome is carried only by whatever
 * status handling the base class performs.
 */
namespace Octave.Communication.Service.Operations.Set
{
    using OctaveComm.Adapter;
    using OctaveComm.Adapter.DataTypes;
    using OctaveComm.Adapter.Responses;

    /// <summary>
    /// Set Asic register
    /// </summary>
    public class SetAsicRegisterOperation : OperationBase
    {
        private readonly DFlowAsicRegisterDTO m_dFlowAsicRegisterDTO;
        #region Constructor

        // Methods
        public SetAsicRegisterOperation(DFlowAsicRegisterDTO pDFlowAsicRegisterDTO)
        {
            m_dFlowAsicRegisterDTO = pDFlowAsicRegisterDTO;
        }

        #endregion

        /// <summary>
        /// Process the operation
        /// </summary>
        /// <param name="pOctaveCommAdapter">Octave communication adapter</param>
        internal override void DoOperation(MeterCommAdapter pOctaveCommAdapter)
        {
            GeneralResponse generalResponse = pOctaveCommAdapter.SetDFlowAsicRegister(m_dFlowAsicRegisterDTO);
            CheckForErrorAndUpdateStatus(generalResponse);
        }
    }
}

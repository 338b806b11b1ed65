/*
 * Writes measurement parameters, system ticks and then AcamRegisters, to the meter, each only when
 * its DTO is not null, and publishes the resulting values. The first failed response ends
 * DoOperation with OperationStatus at that failure. With read-after-set on, both values are read
 * back whichever ones were written, and the Results are assigned only after both reads succeed.
 * Otherwise the Results echo the constructor inputs, null included.
 */
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;

namespace Octave.Communication.Service.Operations.Set
{
    public class SetSonataMeasParamsOperation : OperationBase
    {
        private readonly SystemTicksDTO m_systemTicksDTO;
        public SystemTicksDTO SystemTicksDTOResult { get; private set; }

        private readonly AcamRegistersDTO m_acamRegistersDTO;
        public AcamRegistersDTO AcamRegistersDTOResult { get; private set; }

        /// <summary>
        /// Either argument may be null to leave that setting unwritten on the meter.
        /// </summary>
        public SetSonataMeasParamsOperation(SystemTicksDTO pSystemTicksDTO, AcamRegistersDTO pAcamRegistersDTO)
        {
            m_systemTicksDTO = pSystemTicksDTO;
            m_acamRegistersDTO = pAcamRegistersDTO;
        }

        override internal void DoOperation(MeterCommAdapter pOctaveCommAdapter)
        {
            if (m_systemTicksDTO != null)
            {
                GeneralResponse TGeneralResponse = pOctaveCommAdapter.SetSystemTicks(m_systemTicksDTO);
                if (CheckForErrorAndUpdateStatus(TGeneralResponse))
                    return;
            }

            if (m_acamRegistersDTO != null)
            {
                GeneralResponse TGeneralResponse = pOctaveCommAdapter.SetAcamRegisters(m_acamRegistersDTO);
                if (CheckForErrorAndUpdateStatus(TGeneralResponse))
                    return;
            }

            if (m_readAfterSet)
            {
                // Ticks are read before registers; a failure here returns before the register read
                // and leaves both Results unset.
                GetSystemTicksResponse TGetSystemTicksResponse = pOctaveCommAdapter.GetSystemTicks();
                if (CheckForErrorAndUpdateStatus(TGetSystemTicksResponse))
                    return;

                GetAcamRegistersResponse TGetAcamRegistersResponse = pOctaveCommAdapter.GetAcamRegisters();
                if (CheckForErrorAndUpdateStatus(TGetAcamRegistersResponse))
                    return;

                SystemTicksDTOResult = TGetSystemTicksResponse.SystemTicksDTO;
                AcamRegistersDTOResult = TGetAcamRegistersResponse.AcamRegistersDTO;
            }
            else
            {
                SystemTicksDTOResult = m_systemTicksDTO;
                AcamRegistersDTOResult = m_acamRegistersDTO;
            }
        }
    }
}

/*
 * Writes the Allegro configuration and then the communication mode to the meter, each only when
 * its DTO is not null, and then fills the two Result properties. With the shared read-after-set
 * flag on, it reads both settings back from the meter and publishes those values. Otherwise the
 * Results echo the constructor inputs, null included. The first failed response ends DoOperation,
 * leaving OperationStatus at that failure and the Results unset. If both inputs are null and
 * read-after-set is off, no call updates OperationStatus.
 */
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;

namespace Octave.Communication.Service.Operations.Set
{
    public class SetAllegroOutputSettingsOperation : OperationBase
    {
        private readonly AllegroConfigDTO m_allegroConfigDTO;
        public AllegroConfigDTO AllegroConfigDTOResult { get; set; }

        private readonly CommunicationModeDTO m_communicationModeDTO;
        public CommunicationModeDTO CommunicationModeDTOResult { get; set; }


        public SetAllegroOutputSettingsOperation(AllegroConfigDTO allegroConfigDTO, CommunicationModeDTO pCommunicationModeDTO)
        {
            m_allegroConfigDTO = allegroConfigDTO;
            m_communicationModeDTO = pCommunicationModeDTO;
        }

        override internal void DoOperation(MeterCommAdapter pOctaveCommAdapter)
        {
            if (m_allegroConfigDTO != null)
            {
                GeneralResponse TGeneralResponse = pOctaveCommAdapter.SetAllegroConfiguration(m_allegroConfigDTO);
                if (CheckForErrorAndUpdateStatus(TGeneralResponse))
                    return;
            }

            if (m_communicationModeDTO != null)
            {
                GeneralResponse TGeneralResponse = pOctaveCommAdapter.SetCommMode(m_communicationModeDTO);
                if (CheckForErrorAndUpdateStatus(TGeneralResponse))
                    return;
            }

            if (m_readAfterSet)
            {
                GetAllegroConfigResponse TGetAllegroConfigResponse = pOctaveCommAdapter.GetAllegroConfig();
                if (CheckForErrorAndUpdateStatus(TGetAllegroConfigResponse))
                    return;

                GetCommModeResponse TGetCommModeResponse = pOctaveCommAdapter.GetCommMode();
                if (CheckForErrorAndUpdateStatus(TGetCommModeResponse))
                    return;

                // Both Results are assigned only after both reads succeed, so a failed
                // communication mode read leaves neither one set.
                AllegroConfigDTOResult = TGetAllegroConfigResponse.AllegroConfigDTO;
                CommunicationModeDTOResult = TGetCommModeResponse.CommunicationModeDTO;
            }
            else
            {
                AllegroConfigDTOResult = m_allegroConfigDTO;
                CommunicationModeDTOResult = m_communicationModeDTO;
            }
        }
    }
}

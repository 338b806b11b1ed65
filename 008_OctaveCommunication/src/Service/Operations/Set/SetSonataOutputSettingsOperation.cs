/*
 * Writes output and communication settings through the adapter in a fixed order, skipping any null
 * DTO and stopping at the first response CheckForErrorAndUpdateStatus flags. The settings cover
 * communication mode, encoder interfaces, the 3G blocks, pulse and alarm-over-pulse parameters,
 * Wmbus, Allegro and main-host configuration. When the mode written is LoRa, it then waits, reads
 * the LoRa configuration and retries once; CanUpdateLoRa later judges those results. When the
 * inherited m_readAfterSet flag is set, twelve settings are read back into the result properties;
 * otherwise the inputs are echoed. SetOperationFailedResultForLoRa and
 * UnSetOperationFailedResultForLoRa let a caller mark or clear a LoRa failure on the operation
 * status.
 */
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.DataTypes.Lora;
using Octave.Communication.OctaveComm.Adapter.Responses;
using System.Threading;
using Sonata = Octave.Communication.OctaveComm.Adapter.DataTypes.Sonata;
using Octave.Communication.OctaveComm.Adapter.Responses.Sonata;

namespace Octave.Communication.Service.Operations.Set
{
    /// <summary>
    /// Set Output Settings
    /// </summary>
    public class SetSonataOutputSettingsOperation : OperationBase
    {
        #region Class Variables

        private readonly CommunicationModeDTO m_communicationModeDTO;
        private readonly EncoderInterfaceDTO m_encoderInterfaceDTO;
        private readonly A3GConfigurationDTO m_3GConfigurationDTO;
        private readonly A3GAdvCfgDTO m_3GAdvCfgDTO;
        private readonly A3GAdv2CfgDTO m_3GAdv2CfgDTO;
        private readonly A3GDsParametersDTO m_3GDsParametersDTO;
        private readonly PulseParametersDTO m_pulseParametersDTO;
        private readonly AlarmOverPulseDTO m_alarmOverPulseDTO;
        private readonly SigfoxParametersDTO m_sigfoxParametersDTO;
        private readonly WmbusCfgDTO m_wmbusCfgDTO;
        private readonly PulseParAdvDTO m_pulseParAdvDTO;
        private readonly AllegroConfigDTO m_allegroConfigDTO;
        private readonly EncoderExtInterfaceDTO m_encoderExtInterfaceDTO;
        private readonly Sonata.MainHostConfigDTO m_mainHostConfigDTO;
        #endregion

        // Methods
        public SetSonataOutputSettingsOperation(
            CommunicationModeDTO pCommunicationModeDTO,
            EncoderInterfaceDTO pEncoderInterfaceDTO,
            A3GConfigurationDTO pA3GConfigurationDTO,
            A3GAdvCfgDTO pA3GAdvCfgDTO,
            A3GDsParametersDTO pA3GDsParametersDTO,
            PulseParametersDTO pPulseParametersDTO,
            AlarmOverPulseDTO pAlarmOverPulseDTO
            , A3GAdv2CfgDTO pA3GAdv2CfgDTO
            , WmbusCfgDTO pWmbusCfgDTO
            , PulseParAdvDTO pPulseParAdvDTO
            , SigfoxParametersDTO pSigfoxParametersDTO
            , AllegroConfigDTO allegroConfigDTO
            , EncoderExtInterfaceDTO encoderExtInterfaceDTO
            , Sonata.MainHostConfigDTO mainHostConfigDTO
            )

        {
            // Parameter order differs from field order: pA3GAdv2CfgDTO comes eighth, after
            // pAlarmOverPulseDTO, and the last three parameters lack the p prefix. Positional
            // callers must follow the parameter list, not the field list.
            m_communicationModeDTO = pCommunicationModeDTO;
            m_encoderInterfaceDTO = pEncoderInterfaceDTO;
            m_3GConfigurationDTO = pA3GConfigurationDTO;
            m_3GAdvCfgDTO = pA3GAdvCfgDTO;
            m_3GDsParametersDTO = pA3GDsParametersDTO;
            m_pulseParametersDTO = pPulseParametersDTO;
            m_alarmOverPulseDTO = pAlarmOverPulseDTO;
            m_sigfoxParametersDTO = pSigfoxParametersDTO;
            m_3GAdv2CfgDTO = pA3GAdv2CfgDTO;
            m_wmbusCfgDTO = pWmbusCfgDTO;
            m_pulseParAdvDTO = pPulseParAdvDTO;
            m_allegroConfigDTO = allegroConfigDTO;
            m_encoderExtInterfaceDTO = encoderExtInterfaceDTO;
            m_mainHostConfigDTO = mainHostConfigDTO;
        }
        /// <summary>
        /// This method is used to set SetOperationFailedResult
        /// when LoRa UART/IND is not same
        /// </summary>
        public void SetOperationFailedResultForLoRa()
        {
            // This marks the whole operation failed and tags it as a LoRa parameters failure,
            // overwriting whatever status DoOperation recorded.
            OperationStatus = ResponseStatus.Failure;
            OperationType = MeterCommandType.LoraParameters;
        }

        /// <summary>
        /// This method is used to unset SetOperationFailedResult
        /// when LoRa UART/IND is not same
        /// </summary>
        public void UnSetOperationFailedResultForLoRa()
        {
            // This restores success but does not touch OperationType, so after a mark-and-clear
            // pair, OperationType still holds LoraParameters.
            OperationStatus = ResponseStatus.Success;
        }

        /// <summary>
        /// Process the operation
        /// </summary>
        /// <param name="pOctaveCommAdapter">Octave communication adapter</param>
        internal override void DoOperation(MeterCommAdapter pOctaveCommAdapter)
        {
            // The first error stops everything. For example, a failure on the 3G Adv write leaves
            // the comm mode, encoder and 3G base writes already sent, skips the rest, and also
            // skips the LoRa step and all result assignments.
            if (m_communicationModeDTO != null)
            {
                GeneralResponse generalResponse1 = pOctaveCommAdapter.SetCommMode(m_communicationModeDTO);

                if (CheckForErrorAndUpdateStatus(generalResponse1))
                {
                    return;
                }
            }
            if (m_encoderInterfaceDTO != null)
            {
                GeneralResponse generalResponse2 = pOctaveCommAdapter.SetEncoderInterface(m_encoderInterfaceDTO);

                if (CheckForErrorAndUpdateStatus(generalResponse2))
                {
                    return;
                }
            }
            // The 3G settings go in three configuration blocks (base, Adv, Adv2) followed by the
            // DS parameters. This order differs from the constructor's parameter order.
            if (m_3GConfigurationDTO != null)
            {
                GeneralResponse generalResponse3 = pOctaveCommAdapter.Set3GConfiguration(m_3GConfigurationDTO);

                if (CheckForErrorAndUpdateStatus(generalResponse3))
                {
                    return;
                }
            }
            if (m_3GAdvCfgDTO != null)
            {
                GeneralResponse generalResponse4 = pOctaveCommAdapter.Set3GAdvConfiguration(m_3GAdvCfgDTO);

                if (CheckForErrorAndUpdateStatus(generalResponse4))
                {
                    return;
                }
            }
            if (m_3GAdv2CfgDTO != null)
            {
                GeneralResponse generalResponse = pOctaveCommAdapter.Set3GAdv2Configuration(m_3GAdv2CfgDTO);

                if (CheckForErrorAndUpdateStatus(generalResponse))
                {
                    return;
                }
            }
            if (m_3GDsParametersDTO != null)
            {
                GeneralResponse generalResponse5 = pOctaveCommAdapter.Set3GDsParameters(m_3GDsParametersDTO);

                if (CheckForErrorAndUpdateStatus(generalResponse5))
                {
                    return;
                }
            }
            if (m_pulseParametersDTO != null)
            {
                GeneralResponse generalResponse6 = pOctaveCommAdapter.SetPulseParameters(m_pulseParametersDTO);

                if (CheckForErrorAndUpdateStatus(generalResponse6))
                {
                    return;
                }
            }
            if (m_alarmOverPulseDTO != null)
            {
                GeneralResponse generalResponse7 = pOctaveCommAdapter.SetAlarmOverPulse(m_alarmOverPulseDTO);

                if (CheckForErrorAndUpdateStatus(generalResponse7))
                {
                    return;
                }
            }
            // The response variable names generalResponse8 and generalResponse9 are reused in
            // separate if-scopes; the numbers carry no meaning.
            if (m_wmbusCfgDTO != null)
            {
                GeneralResponse generalResponse8 = pOctaveCommAdapter.SetWmbusConfiguration(m_wmbusCfgDTO);

                if (CheckForErrorAndUpdateStatus(generalResponse8))
                {
                    return;
                }
            }
            
            if (m_pulseParAdvDTO != null)
            {
                GeneralResponse generalResponse9 = pOctaveCommAdapter.SetPulseParametersAdv(m_pulseParAdvDTO);

                if (CheckForErrorAndUpdateStatus(generalResponse9))
                {
                    return;
                }
            }
            if (m_allegroConfigDTO != null)
            {
                GeneralResponse generalResponse9 = pOctaveCommAdapter.SetAllegroConfiguration(m_allegroConfigDTO);

                if (CheckForErrorAndUpdateStatus(generalResponse9))
                {
                    return;
                }
            }
            if (m_encoderExtInterfaceDTO != null)
            {
                GeneralResponse encoderExtInterfaceRes = pOctaveCommAdapter.SetEncoderExtInterface(m_encoderExtInterfaceDTO);

                if (CheckForErrorAndUpdateStatus(encoderExtInterfaceRes))
                {
                    return;
                }
            }
            // Main host config is the last write. Reaching the LoRa step means every supplied
            // write passed the error check.
            if (m_mainHostConfigDTO != null)
            {
                GeneralResponse generalResponse8 = pOctaveCommAdapter.SetMainHostConfig(m_mainHostConfigDTO);

                if (CheckForErrorAndUpdateStatus(generalResponse8))
                {
                    return;
                }
            }

            #region Set Lora Params
            // This step runs only when this operation was given a LoRa mode, independently of
            // m_readAfterSet. Thread.Sleep(3000) blocks the calling thread before each read, so
            // the step costs 3 or 6 seconds plus the read time.
            if (m_communicationModeDTO != null && m_communicationModeDTO.Mode == CommunicationModeDTO.LoRa)
            {

                Thread.Sleep(3000);
                GetLoraConfigurationResponse loraConfigResponse;
                loraConfigResponse = pOctaveCommAdapter.GetLoraConfiguration();
                // Whether these LoRa parts are valid is decided by CanUpdateLoRa rather than by
                // the operation status.
                LoraInfoDTOResult = loraConfigResponse.LoraInfoDTO;
                LoraTimeStampDTOResult = loraConfigResponse.LoraTimeStampDTO;
                LoraOMSParamsDTOResult = loraConfigResponse.LoraOMSParamsDTO;

                // A single invalid part triggers a re-read of all three, and the retry's parts are
                // kept even if still invalid. For example, a timestamp invalid on the first read
                // but valid on the second leaves all three parts from the second read.
                if (LoraInfoDTOResult.IsValid == false || LoraTimeStampDTOResult.IsValid == false || LoraOMSParamsDTOResult.IsValid == false)
                {
                    Thread.Sleep(3000);
                    loraConfigResponse = pOctaveCommAdapter.GetLoraConfiguration();
                    LoraInfoDTOResult = loraConfigResponse.LoraInfoDTO;
                    LoraTimeStampDTOResult = loraConfigResponse.LoraTimeStampDTO;
                    LoraOMSParamsDTOResult = loraConfigResponse.LoraOMSParamsDTO;
                }
            }
            #endregion

            // Read-back issues twelve Gets in order, regardless of which settings were written.
            // Results are assigned only after the last (main host) read passes, so any failure
            // leaves every result property unchanged.
            if (m_readAfterSet)
            {
                GetCommModeResponse generalResponse1 = pOctaveCommAdapter.GetCommMode();

                if (CheckForErrorAndUpdateStatus(generalResponse1))
                {
                    return;
                }
                GetEncoderInterfaceResponse encoderInterfaceResponse = pOctaveCommAdapter.GetEncoderInterface();

                if (CheckForErrorAndUpdateStatus(encoderInterfaceResponse))
                {
                    return;
                }
                Get3GConfigurationResponse generalResponse3 = pOctaveCommAdapter.Get3GConfiguration();

                if (CheckForErrorAndUpdateStatus(generalResponse3))
                {
                    return;
                }
                Get3GAdvConfigurationResponse generalResponse4 = pOctaveCommAdapter.Get3GAdvConfiguration();

                if (CheckForErrorAndUpdateStatus(generalResponse4))
                {
                    return;
                }
                Get3GAdv2ConfigurationResponse generalResponse11 = pOctaveCommAdapter.Get3GAdv2Configuration();

                if (CheckForErrorAndUpdateStatus(generalResponse11))
                {
                    return;
                }
                Get3GDsParametersResponse generalResponse5 = pOctaveCommAdapter.Get3GDsParameters();

                if (CheckForErrorAndUpdateStatus(generalResponse5))
                {
                    return;
                }
                GetPulseParametersResponse pulseParametersResponse = pOctaveCommAdapter.GetPulseParameters();

                if (CheckForErrorAndUpdateStatus(pulseParametersResponse))
                {
                    return;
                }
                GetAlarmOverPulseResponse alarmOverPulseResponse = pOctaveCommAdapter.GetAlarmOverPulse();

                if (CheckForErrorAndUpdateStatus(alarmOverPulseResponse))
                {
                    return;
                }
                GetWmbusConfigResponse generalResponse8 = pOctaveCommAdapter.GetWmbusConfiguration();

                if (CheckForErrorAndUpdateStatus(generalResponse8))
                {
                    return;
                }
                // Despite its name, pulseParAdvDTO holds the response object; the result comes
                // from its PulseParAdvDTO property.
                GetPulseParametersAdvResponse pulseParAdvDTO = pOctaveCommAdapter.GetPulseParametersAdv();

                if (CheckForErrorAndUpdateStatus(pulseParAdvDTO))
                {
                    return;
                }
                GetEncoderExtInterfaceResponse encoderExtInterfaceResponse = pOctaveCommAdapter.GetEncoderExtInterface();

                if (CheckForErrorAndUpdateStatus(encoderExtInterfaceResponse))
                {
                    return;
                }
                GetMainHostConfigResponse mainHostConfigResponse = pOctaveCommAdapter.GetMainHostConfig();

                if (CheckForErrorAndUpdateStatus(mainHostConfigResponse))
                {
                    return;
                }

                // Four results have no Result suffix: A3GConfigurationDTO, A3GAdvCfgDTO,
                // A3GAdv2CfgDTO and A3GDsParametersDTO. They are outputs like the others, not the
                // inputs.
                CommunicationModeDTOResult = generalResponse1.CommunicationModeDTO;
                EncoderInterfaceDTOResult = encoderInterfaceResponse.EncoderInterfaceDTO;
                A3GConfigurationDTO = generalResponse3.A3GConfigurationDTO;
                A3GAdvCfgDTO = generalResponse4.A3GAdvCfgDTO;
                A3GDsParametersDTO = generalResponse5.A3GDsParametersDTO;
                PulseParametersDTOResult = pulseParametersResponse.PulseParametersDTO;
                AlarmOverPulseDTOResult = alarmOverPulseResponse.AlarmOverPulseDTO;
                A3GAdv2CfgDTO = generalResponse11.A3GAdv2CfgDTO;
                WmbusCfgDTOResult = generalResponse8.WmbusCfgDTO;
                PulseParAdvDTOResult = pulseParAdvDTO.PulseParAdvDTO;
                EncoderExtInterfaceDTOResult = encoderExtInterfaceResponse.EncoderExtInterfaceDTO;
                MainHostConfigDTOResult = mainHostConfigResponse.MainHostConfigDTO;
            }
            else
            {
                // On the echo path the results are the caller's own DTOs, null where a setting was
                // skipped. The LoRa results keep whatever the LoRa step set.
                CommunicationModeDTOResult = m_communicationModeDTO;
                EncoderInterfaceDTOResult = m_encoderInterfaceDTO;
                A3GConfigurationDTO = m_3GConfigurationDTO;
                A3GAdvCfgDTO = m_3GAdvCfgDTO;
                A3GDsParametersDTO = m_3GDsParametersDTO;
                PulseParametersDTOResult = m_pulseParametersDTO;
                AlarmOverPulseDTOResult = m_alarmOverPulseDTO;
                SigfoxParametersDTOResult = m_sigfoxParametersDTO;
                A3GAdv2CfgDTO = m_3GAdv2CfgDTO;
                WmbusCfgDTOResult = m_wmbusCfgDTO;
                PulseParAdvDTOResult = m_pulseParAdvDTO;
                EncoderExtInterfaceDTOResult = m_encoderExtInterfaceDTO;
                MainHostConfigDTOResult = m_mainHostConfigDTO;
            }
        }

        /// <summary>
        /// Result properties keep their previous values (null on a new instance) when DoOperation
        /// returns early on an error.
        /// </summary>
        public EncoderInterfaceDTO EncoderInterfaceDTOResult { get; set; }

        public CommunicationModeDTO CommunicationModeDTOResult { get; set; }

        public A3GConfigurationDTO A3GConfigurationDTO { get; set; }

        public A3GAdvCfgDTO A3GAdvCfgDTO { get; set; }

        public A3GAdv2CfgDTO A3GAdv2CfgDTO { get; set; }

        public A3GDsParametersDTO A3GDsParametersDTO { get; set; }

        public PulseParametersDTO PulseParametersDTOResult { get; set; }

        public AlarmOverPulseDTO AlarmOverPulseDTOResult { get; set; }

        public SigfoxParametersDTO SigfoxParametersDTOResult { get; private set; }

        public WmbusCfgDTO WmbusCfgDTOResult { get; private set; }

        public PulseParAdvDTO PulseParAdvDTOResult { get; set; }
        public EncoderExtInterfaceDTO EncoderExtInterfaceDTOResult { get; set; }
        public Sonata.MainHostConfigDTO MainHostConfigDTOResult { get; set; }

        /// <summary>
        /// Within this class, these three LoRa results are set only by the LoRa step of
        /// DoOperation. They stay null unless the mode written was LoRa.
        /// </summary>
        public LoraInfoDTO LoraInfoDTOResult { get; set; }

        public LoraTimeStampDTO LoraTimeStampDTOResult { get; set; }

        public LoraOMSParamsDTO LoraOMSParamsDTOResult { get; set; }

        /// <summary>
        /// Returns false if any of the three LoRa results is missing; otherwise it applies the
        /// validity rule below.
        /// </summary>
        public bool CanUpdateLoRa()
        {
            if (LoraInfoDTOResult == null || LoraTimeStampDTOResult == null || LoraOMSParamsDTOResult == null)
            {
                return false;
            }
            // The timestamp must be valid, and either the info is valid without OMS, or OMS is
            // present with valid OMS parameters. Example: info IsValid true, HasOMS false and a
            // valid timestamp give true even if the OMS parameters are invalid. HasOMS true with
            // invalid OMS parameters gives false, and when HasOMS is true the info's own IsValid
            // is not consulted.
            return (
                ((LoraInfoDTOResult.IsValid == true && LoraInfoDTOResult.HasOMS == false) ||
                (LoraInfoDTOResult.HasOMS == true && LoraOMSParamsDTOResult.IsValid == true)) &&
                LoraTimeStampDTOResult.IsValid == true);

        }
    }
}

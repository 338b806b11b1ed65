/*
 * Writes a chosen subset of a meter's output and interface settings, then records what the
 * operation ends with. The constructor stores fourteen DTOs, any of which may be null. DoOperation
 * sends only the non-null ones, one adapter setter each, in a fixed order, and it stops at the
 * first response for which CheckForErrorAndUpdateStatus returns true. When the inherited
 * m_readAfterSet flag is set, each of the fourteen groups is then read back from the meter and the
 * readings fill the result properties; otherwise the result properties receive the constructor
 * arguments themselves.
 */
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;

namespace Octave.Communication.Service.Operations.Set
{
    /// <summary>
    /// Set pulse & encoder & 420mA & Modbus settings operation class
    /// </summary>
    public class SetOutputSettingsOperation : OperationBase
    {
        /// <summary>
        /// These are the inputs to write, and a null field means the set phase leaves that group
        /// untouched. Two fields share the ModbusMbusInterfaceDTO type but go to different setters:
        /// m_modbusInterfaceDTO to SetModbusInterface and m_mbusInterfaceDTO to SetMbusInterface.
        /// </summary>
        private readonly CommunicationModeDTO m_communicationModeDTO;
        private readonly EncoderInterfaceDTO m_encoderInterfaceDTO;
        private readonly PulseParametersDTO m_pulseParametersDTO;
        private readonly Q420ParametersDTO m_q420ParametersDTO;
        private readonly ModbusMbusInterfaceDTO m_modbusInterfaceDTO;
        private readonly AlarmOverPulseDTO m_alarmOverPulseDTO;
        private readonly CzBaseConfigDTO m_czBaseConfigDTO;
        private readonly CzConfigDTO m_czConfigDTO;
        private readonly ModbusMbusInterfaceDTO m_mbusInterfaceDTO;
        private readonly AlarmPulseCnfgDTO m_mbusPulseAlarmDTO;
        private readonly MbusAdvancedCnfgDTO m_mbusAdvancedCnfgDTO;
        private readonly PulseAnd4_20TypeDTO m_pulseAnd4_20TypeDTO;
        private readonly EncoderExtInterfaceDTO m_encoderExtInterfaceDTO;
        private readonly PulseParAdvDTO m_pulseParAdvDTO;
        /// <summary>
        /// DoOperation fills these only when it runs to the end of its chosen branch, and an early
        /// return on a failing response leaves them as they were. In the read-back branch they hold
        /// the meter's values for every group, including groups that were not sent.
        /// </summary>
        public Q420ParametersDTO Q420ParametersDTOResult { get; set; }
        public PulseParametersDTO PulseParametersDTOResult { get; set; }
        public EncoderInterfaceDTO EncoderInterfaceDTOResult { get; set; }
        public CommunicationModeDTO CommunicationModeDTOResult { get; set; }
        public ModbusMbusInterfaceDTO ModbusInterfaceDTOResult { get; set; }
        public AlarmOverPulseDTO AlarmOverPulseDTOResult { get; set; }
        public CzBaseConfigDTO CzBaseConfigDTOResult { get; set; }
        public CzConfigDTO CzConfigDTOResult { get; set; }
        public ModbusMbusInterfaceDTO MbusInterfaceDTOResult { get; set; }
        public AlarmPulseCnfgDTO MbusPulseAlarmDTOResult { get; set; }
        public MbusAdvancedCnfgDTO MbusAdvancedCnfgDTOResult { get; set; }
        public PulseAnd4_20TypeDTO PulseAnd4_20TypeDTOResult { get; set; }
        public EncoderExtInterfaceDTO EncoderExtDTOResult { get; set; }
        public PulseParAdvDTO PulseParAdvDTOResult { get; set; }
        /// <summary>
        /// Unlike the other results, this is set only inside the advanced pulse block, right after
        /// that write succeeds, and neither final branch touches it. With m_pulseParAdvDTO null it
        /// keeps whatever value it had.
        /// </summary>
        public FlowAlarmDTO FlowAlarmDTOResult { get; set; }
        /// <summary>
        /// Arguments are stored as given, with no null or consistency checks. A null argument is
        /// how a group is skipped by DoOperation.
        /// </summary>
        public SetOutputSettingsOperation(
            CommunicationModeDTO pCommunicationModeDTO,
            EncoderInterfaceDTO pEncoderInterfaceDTO,
            PulseParametersDTO pPulseParametersDTO,
            Q420ParametersDTO pQ420ParametersDTO,
            ModbusMbusInterfaceDTO pModbusInterfaceDTO,
            AlarmOverPulseDTO pAlarmOverPulseDTO,
            CzBaseConfigDTO pCzBaseConfigDTO,
            CzConfigDTO pCzConfigDTO,
            ModbusMbusInterfaceDTO pMbusInterfaceDTO,
            AlarmPulseCnfgDTO pMbusPulseAlarmDTO,
            MbusAdvancedCnfgDTO pMbusAdvancedCnfgDTO,
            PulseAnd4_20TypeDTO pPulseAnd4_20TypeDTO,
            EncoderExtInterfaceDTO pEncoderExtInterfaceDTO,
             PulseParAdvDTO pPulseParAdvDTO)
        {
            m_communicationModeDTO = pCommunicationModeDTO;
            m_encoderInterfaceDTO = pEncoderInterfaceDTO;
            m_pulseParametersDTO = pPulseParametersDTO;
            m_q420ParametersDTO = pQ420ParametersDTO;
            m_modbusInterfaceDTO = pModbusInterfaceDTO;
            m_alarmOverPulseDTO = pAlarmOverPulseDTO;
            m_czBaseConfigDTO = pCzBaseConfigDTO;
            m_czConfigDTO = pCzConfigDTO;
            m_mbusInterfaceDTO = pMbusInterfaceDTO;
            m_mbusPulseAlarmDTO = pMbusPulseAlarmDTO;
            m_mbusAdvancedCnfgDTO = pMbusAdvancedCnfgDTO;
            m_pulseAnd4_20TypeDTO = pPulseAnd4_20TypeDTO;
            m_encoderExtInterfaceDTO = pEncoderExtInterfaceDTO;
            m_pulseParAdvDTO = pPulseParAdvDTO;
        }

        /// <summary>
        /// do the required operation
        /// </summary>
        /// <param name="pOctaveCommAdapter">tao adapter</param>
        internal override void DoOperation(MeterCommAdapter pOctaveCommAdapter)
        {
            // Setters run in this order, which differs from the constructor's: SetCommMode,
            // SetPulseParameters, Set420MParameters, SetEncoderInterface, SetModbusInterface,
            // SetAlarmOverPulse, SetCzBaseConfig, SetCzConfig, SetMbusInterface,
            // SetMbusAlarmOverPulse, SetMbusAdvancedConfig, SetPulseAndQ420Type,
            // SetEncoderExtInterface, SetPulseParametersAdv. For example, with only pulse and
            // encoder DTOs given, SetPulseParameters runs first, and SetEncoderInterface runs only
            // if its response is not flagged.
            if (m_communicationModeDTO != null)
            {
                GeneralResponse localResponse = pOctaveCommAdapter.SetCommMode(m_communicationModeDTO);

                // Each block's response is checked before moving on. A failure returns at once, so
                // no result property is assigned and writes already made stay on the meter.
                if (CheckForErrorAndUpdateStatus(localResponse)) return;
            }

            if (m_pulseParametersDTO != null)
            {
                GeneralResponse localResponse = pOctaveCommAdapter.SetPulseParameters(m_pulseParametersDTO);

                if (CheckForErrorAndUpdateStatus(localResponse)) return;
            }

            if (m_q420ParametersDTO != null)
            {
                GeneralResponse localResponse = pOctaveCommAdapter.Set420MParameters(m_q420ParametersDTO);

                if (CheckForErrorAndUpdateStatus(localResponse)) return;
            }

            if (m_encoderInterfaceDTO != null)
            {
                GeneralResponse localResponse = pOctaveCommAdapter.SetEncoderInterface(m_encoderInterfaceDTO);

                if (CheckForErrorAndUpdateStatus(localResponse)) return;
            }

            if (m_modbusInterfaceDTO != null)
            {
                GeneralResponse localResponse = pOctaveCommAdapter.SetModbusInterface(m_modbusInterfaceDTO);

                if (CheckForErrorAndUpdateStatus(localResponse)) return;
            }

            if (m_alarmOverPulseDTO != null)
            {
                GeneralResponse localResponse = pOctaveCommAdapter.SetAlarmOverPulse(m_alarmOverPulseDTO);

                if (CheckForErrorAndUpdateStatus(localResponse)) return;
            }

            if (m_czBaseConfigDTO != null)
            {
                GeneralResponse localResponse = pOctaveCommAdapter.SetCzBaseConfig(m_czBaseConfigDTO);

                if (CheckForErrorAndUpdateStatus(localResponse)) return;
            }

            if (m_czConfigDTO != null)
            {
                GeneralResponse localResponse = pOctaveCommAdapter.SetCzConfig(m_czConfigDTO);

                if (CheckForErrorAndUpdateStatus(localResponse)) return;
            }

            if (m_mbusInterfaceDTO != null)
            {
                GeneralResponse localResponse = pOctaveCommAdapter.SetMbusInterface(m_mbusInterfaceDTO);

                if (CheckForErrorAndUpdateStatus(localResponse)) return;
            }

            if (m_mbusPulseAlarmDTO != null)
            {
                GeneralResponse localResponse = pOctaveCommAdapter.SetMbusAlarmOverPulse(m_mbusPulseAlarmDTO);

                if (CheckForErrorAndUpdateStatus(localResponse)) return;
            }

            if (m_mbusAdvancedCnfgDTO != null)
            {
                GeneralResponse localResponse = pOctaveCommAdapter.SetMbusAdvancedConfig(m_mbusAdvancedCnfgDTO);

                if (CheckForErrorAndUpdateStatus(localResponse)) return;
            }

            // This block and the two after it follow the same pattern: skipped on null, and
            // stopped on the first failing response.
            if(m_pulseAnd4_20TypeDTO != null)
            {
                GeneralResponse localResponse = pOctaveCommAdapter.SetPulseAndQ420Type(m_pulseAnd4_20TypeDTO);

                if (CheckForErrorAndUpdateStatus(localResponse)) return;
            }
            if (m_encoderExtInterfaceDTO != null)
            {
                GeneralResponse localResponse = pOctaveCommAdapter.SetEncoderExtInterface(m_encoderExtInterfaceDTO);

                if (CheckForErrorAndUpdateStatus(localResponse)) return;
            }

            // The advanced pulse parameters are written last among the set calls, so every other
            // chosen group has already been written without a failing response when this runs.
            if (m_pulseParAdvDTO != null)
            {
                GeneralResponse localResponse = pOctaveCommAdapter.SetPulseParametersAdv(m_pulseParAdvDTO);

                if (CheckForErrorAndUpdateStatus(localResponse)) return;
                

                // Flow alarms are read only when advanced pulse parameters were written, and only
                // after that write succeeds. The reading goes straight into FlowAlarmDTOResult,
                // and m_readAfterSet does not affect this read.
                GetFlowAlarmsResponse localGetFlowAlarmsResponse = pOctaveCommAdapter.GetFlowAlarms();
                if (CheckForErrorAndUpdateStatus(localGetFlowAlarmsResponse)) return;
                FlowAlarmDTOResult = localGetFlowAlarmsResponse.FlowAlarmDTO;
            }

            // The read-back issues all fourteen getters in the same order as the setters,
            // whichever groups were sent, and checks each response before the next call.
            if (m_readAfterSet)
            {
                GetCommModeResponse localGetCommModeResponse = pOctaveCommAdapter.GetCommMode();

                if (CheckForErrorAndUpdateStatus(localGetCommModeResponse)) return;

                GetPulseParametersResponse localGetPulseParametersResponse = pOctaveCommAdapter.GetPulseParameters();

                if (CheckForErrorAndUpdateStatus(localGetPulseParametersResponse)) return;

                Get420MParametersResponse localGet420MParametersResponse = pOctaveCommAdapter.Get420MParameters();

                if (CheckForErrorAndUpdateStatus(localGet420MParametersResponse)) return;

                GetEncoderInterfaceResponse localGetEncoderInterfaceResponse = pOctaveCommAdapter.GetEncoderInterface();

                if (CheckForErrorAndUpdateStatus(localGetEncoderInterfaceResponse)) return;

                // localGetResponse holds the Modbus interface reading and localGetReponse further
                // down holds the M-Bus one. They map to ModbusInterfaceDTOResult and
                // MbusInterfaceDTOResult below.
                GetModbusInterfaceResponse localGetResponse = pOctaveCommAdapter.GetModbusInterface();

                if (CheckForErrorAndUpdateStatus(localGetResponse)) return;

                GetAlarmOverPulseResponse localGetAlarmPulseResponse = pOctaveCommAdapter.GetAlarmOverPulse();

                if (CheckForErrorAndUpdateStatus(localGetAlarmPulseResponse)) return;

                GetCzBaseConfigResponse localGetCzBaseConfigResponse = pOctaveCommAdapter.GetCzBaseConfig();

                if (CheckForErrorAndUpdateStatus(localGetCzBaseConfigResponse)) return;

                GetCzConfigResponse localGetCzConfigResponse = pOctaveCommAdapter.GetCzConfig();

                if (CheckForErrorAndUpdateStatus(localGetCzConfigResponse)) return;

                GetMbusInterfaceResponse localGetReponse = pOctaveCommAdapter.GetMbusInterface();

                if (CheckForErrorAndUpdateStatus(localGetReponse)) return;

                GetMbusPulseAlarmResponse localGetPulseBusAlarm = pOctaveCommAdapter.GetMbusAlarmOverPulse();

                if (CheckForErrorAndUpdateStatus(localGetPulseBusAlarm)) return;

                GetMbusAdvConfigResponse localGetMbusAdvancedCnfg = pOctaveCommAdapter.GetMbusAdvancedConfig();

                if (CheckForErrorAndUpdateStatus(localGetMbusAdvancedCnfg)) return;

                GetPulseAndQ420MResponse localGetPulseQ420M = pOctaveCommAdapter.GetPulseAndQ420Type();

                if (CheckForErrorAndUpdateStatus(localGetPulseQ420M)) return;

                GetEncoderExtInterfaceResponse localGetEncoderExtInterfaceResponse = pOctaveCommAdapter.GetEncoderExtInterface();

                if (CheckForErrorAndUpdateStatus(localGetEncoderExtInterfaceResponse)) return;

                GetPulseParametersAdvResponse localGetPulseParametersAdvResponse = pOctaveCommAdapter.GetPulseParametersAdv();

                if (CheckForErrorAndUpdateStatus(localGetPulseParametersAdvResponse)) return;

                // Assignments start only after every read has succeeded. A failure at any getter
                // therefore leaves all these properties unassigned by this run rather than half
                // filled.
                CommunicationModeDTOResult = localGetCommModeResponse.CommunicationModeDTO;
                
                EncoderInterfaceDTOResult = localGetEncoderInterfaceResponse.EncoderInterfaceDTO;

                PulseParametersDTOResult = localGetPulseParametersResponse.PulseParametersDTO;
                
                Q420ParametersDTOResult = localGet420MParametersResponse.Q420ParametersDTO;
                ModbusInterfaceDTOResult = localGetResponse.ModbusInterfaceDTO;
                AlarmOverPulseDTOResult = localGetAlarmPulseResponse.AlarmOverPulseDTO;
                CzBaseConfigDTOResult = localGetCzBaseConfigResponse.CzBaseConfigDTO;
                CzConfigDTOResult = localGetCzConfigResponse.CzConfigDTO;
                MbusInterfaceDTOResult = localGetReponse.MbusInterfaceDTO;
                // The M-Bus pulse alarm reading comes back as AlarmPulseCnfgDTO, the same type
                // that is given to SetMbusAlarmOverPulse.
                MbusPulseAlarmDTOResult = localGetPulseBusAlarm.AlarmPulseCnfgDTO;
                MbusAdvancedCnfgDTOResult = localGetMbusAdvancedCnfg.MbusAdvancedCnfgDTO;
                PulseAnd4_20TypeDTOResult = localGetPulseQ420M.PulseAnd4_20TypeDTO;
                EncoderExtDTOResult = localGetEncoderExtInterfaceResponse.EncoderExtInterfaceDTO;
                PulseParAdvDTOResult = localGetPulseParametersAdvResponse.PulseParAdvDTO;
            }
            else
            {
                // Without read-back, each result is the value passed to the constructor, so groups
                // that were not sent come out null.
                CommunicationModeDTOResult = m_communicationModeDTO;
                EncoderInterfaceDTOResult = m_encoderInterfaceDTO;
                PulseParametersDTOResult = m_pulseParametersDTO;
                Q420ParametersDTOResult = m_q420ParametersDTO;
                ModbusInterfaceDTOResult = m_modbusInterfaceDTO;
                AlarmOverPulseDTOResult = m_alarmOverPulseDTO;
                CzBaseConfigDTOResult = m_czBaseConfigDTO;
                CzConfigDTOResult = m_czConfigDTO;
                MbusInterfaceDTOResult = m_mbusInterfaceDTO;
                MbusPulseAlarmDTOResult = m_mbusPulseAlarmDTO;
                MbusAdvancedCnfgDTOResult = m_mbusAdvancedCnfgDTO;
                PulseAnd4_20TypeDTOResult = m_pulseAnd4_20TypeDTO;
                EncoderExtDTOResult = m_encoderExtInterfaceDTO;
                PulseParAdvDTOResult = m_pulseParAdvDTO;
            }
        }
    }
}

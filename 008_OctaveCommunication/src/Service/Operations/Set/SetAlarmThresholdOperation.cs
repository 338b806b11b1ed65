/*
 * Writes up to four alarm settings through the adapter: flow alarms, alarm configuration, flow
 * alarm duration and pressure sensor configuration. It then fills the result properties. Each
 * constructor argument is optional, and a null one skips that write. The writes run in a fixed
 * order and stop at the first response that CheckForErrorAndUpdateStatus flags, which skips the
 * later writes and every result assignment. When the inherited m_readAfterSet flag is set, all
 * four settings are read back and published; otherwise the inputs are echoed as results.
 */
namespace Octave.Communication.Service.Operations.Set
{
    using OctaveComm.Adapter;
    using OctaveComm.Adapter.DataTypes;
    using OctaveComm.Adapter.Responses;

    /// <summary>
    /// Set Alarm Threshold
    /// </summary>
    public class SetAlarmThresholdOperation : OperationBase
    {
        /// <summary>
        /// These inputs are held from construction until DoOperation runs; any of them may be null,
        /// meaning that setting is left unwritten.
        /// </summary>
        private readonly FlowAlarmDTO m_flowAlarmDTO;
        private readonly AlarmCfgDTO m_alarmConfigDTO;
        private readonly FlowAlarmDurationDTO m_flowAlarmDurationDTO;
        private readonly PressureSensorCfgDTO m_PressureSensorCfgDTO;

        /// <summary>
        /// The result properties stay unassigned (null on a new instance) whenever DoOperation
        /// returns early on an error. Only FlowAlarmDTOResult keeps its setter private to this
        /// class.
        /// </summary>
        public FlowAlarmDTO FlowAlarmDTOResult { get; private set; }

        public AlarmCfgDTO AlarmConfigDTOResult { get; set; }

        public FlowAlarmDurationDTO FlowAlarmDurationDTOResult { get; set; }

        public PressureSensorCfgDTO PressureSensorCfgDTOResult { get; set; }

        // Methods
        public SetAlarmThresholdOperation(
            FlowAlarmDTO pFlowAlarmDTO,
            AlarmCfgDTO pAlarmConfigDTO
            , FlowAlarmDurationDTO pFlowAlarmDurDTO
            , PressureSensorCfgDTO pPressureSensorCfgDTO
            )
        {
            m_flowAlarmDTO = pFlowAlarmDTO;
            m_alarmConfigDTO = pAlarmConfigDTO;
            m_flowAlarmDurationDTO = pFlowAlarmDurDTO;
            m_PressureSensorCfgDTO = pPressureSensorCfgDTO;
        }

        /// <summary>
        /// Process the operation
        /// </summary>
        /// <param name="pOctaveCommAdapter">Octave communication adapter</param>
        internal override void DoOperation(MeterCommAdapter pOctaveCommAdapter)
        {
            // The write order is flow alarms, alarm config, duration, then pressure. If the alarm
            // config step fails, for example, the method returns with the flow alarm write already
            // issued, and nothing here undoes it.
            if (m_flowAlarmDTO != null)
            {
                GeneralResponse SetFlowAlarmsResponse = pOctaveCommAdapter.SetFlowAlarms(m_flowAlarmDTO);

                if (CheckForErrorAndUpdateStatus(SetFlowAlarmsResponse))
                {
                    return;
                }
            }
            if (m_alarmConfigDTO != null)
            {
                GeneralResponse SetAlarmConfigResponse = pOctaveCommAdapter.SetAlarmConfig(m_alarmConfigDTO);

                if (CheckForErrorAndUpdateStatus(SetAlarmConfigResponse))
                {
                    return;
                }
            }
            if (m_flowAlarmDurationDTO != null)
            {
                GeneralResponse SetflowAlarmDurationRes = pOctaveCommAdapter.SetFlowAlarmDuration(m_flowAlarmDurationDTO);

                if (CheckForErrorAndUpdateStatus(SetflowAlarmDurationRes))
                {
                    return;
                }
            }

            if (m_PressureSensorCfgDTO != null)
            {
                GeneralResponse SetflowAlarmDurationRes = pOctaveCommAdapter.SetPressureConfiguration(m_PressureSensorCfgDTO);

                if (CheckForErrorAndUpdateStatus(SetflowAlarmDurationRes))
                {
                    return;
                }
            }

            // Read-back asks for all four settings even if only one was written. Results are
            // assigned only after every read passes, so a failed third read leaves all four
            // results unset.
            if (m_readAfterSet)
            {
                GetFlowAlarmsResponse getFlowAlarmsResponse = pOctaveCommAdapter.GetFlowAlarms();

                if (CheckForErrorAndUpdateStatus(getFlowAlarmsResponse))
                {
                    return;
                }

                GetAlarmConfigResponse getAlarmConfigResponse = pOctaveCommAdapter.GetAlarmConfig();

                if (CheckForErrorAndUpdateStatus(getAlarmConfigResponse))
                {
                    return;
                }

                GetFlowAlarmDurationResponse GetflowAlarmDurationRes = pOctaveCommAdapter.GetFlowAlarmDuration();

                if (CheckForErrorAndUpdateStatus(GetflowAlarmDurationRes))
                {
                    return;
                }

                GetPressureConfigResponse getPressureConfigResponse = pOctaveCommAdapter.GetPressureConfiguration();

                if (CheckForErrorAndUpdateStatus(getPressureConfigResponse))
                {
                    return;
                }

                FlowAlarmDTOResult = getFlowAlarmsResponse.FlowAlarmDTO;
                AlarmConfigDTOResult = getAlarmConfigResponse.AlarmConfigDTO;
                FlowAlarmDurationDTOResult = GetflowAlarmDurationRes.FlowAlarmDurationDTO;
                PressureSensorCfgDTOResult = getPressureConfigResponse.PressureSensorCfgDTO;
            }
            else
            {
                // Without read-back, the results are the caller's own objects, including nulls for
                // skipped settings, rather than values returned by the adapter.
                FlowAlarmDTOResult = m_flowAlarmDTO;
                AlarmConfigDTOResult = m_alarmConfigDTO;
                FlowAlarmDurationDTOResult = m_flowAlarmDurationDTO;
                PressureSensorCfgDTOResult = m_PressureSensorCfgDTO;
            }
        }
    }
}

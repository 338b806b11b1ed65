/*
 * Pushes a bundle of display-related settings to a meter through MeterCommAdapter and then exposes
 * the resulting values through the *Result properties. The constructor supplies the optional
 * setting groups. SetModuleUnits and SetUpdateModuleUnits optionally add the encoder, Modbus and
 * M-Bus interface data. DoOperation then sends each present group in a fixed order and stops at
 * the first response that CheckForErrorAndUpdateStatus flags. Writing display properties also
 * triggers reads of related alarm, limit, pulse and timing values, and the final results come
 * either from a fresh read of the meter, when the inherited m_readAfterSet flag is on, or from the
 * inputs echoed back.
 */
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;

namespace Octave.Communication.Service.Operations.Set
{
    public class SetDisplaySettingsOperation : OperationBase
    {
        #region Members
        /// <summary>
        /// Groups given to the constructor. A null value skips that write in DoOperation, and when
        /// m_readAfterSet is off the same reference is returned as the matching result.
        /// </summary>
        private readonly DisplayPropertiesDTO m_displayPropertiesDTO;
        private readonly MeterEventTypeDTO m_meterEventTypeDTO;
        private readonly DisplayFactorDTO m_displayFactorDTO;
        private readonly TemperatureConfigDTO m_temperatureConfigDTO;
        /// <summary>
        /// These module-unit fields are not readonly because SetModuleUnits fills them after
        /// construction. DoOperation uses them without null checks, so they must be set before
        /// m_updateModuleUnits is turned on.
        /// </summary>
        private EncoderInterfaceDTO m_encoderInterfaceDTO;
        private EncoderExtConfigDTO m_encoderExtConfigDTO;
        private ModbusMbusInterfaceDTO m_modbusInterfaceDTO;
        private ModbusMbusInterfaceDTO m_mbusInterfaceDTO;
        private FlowDisplayFilterDTO m_flowDisplayFilterDTO;
        /// <summary>
        /// Off by default, so the encoder, Modbus, M-Bus and extended encoder writes happen only
        /// after SetUpdateModuleUnits(true) is called.
        /// </summary>
        private bool m_updateModuleUnits = false;
        private FlowDisplayTimingDTO m_flowDisplayTimingDTO;

        #endregion

        /// <summary>
        /// Filled near the end of DoOperation. If a step fails first, these keep whatever value
        /// they had before the call.
        /// </summary>
        public DisplayPropertiesDTO DisplayPropertiesDTOResult { get; private set; }
        /// <summary>
        /// FlowLimitDTOResult, FlowAlarmDTOResult, Q420ParametersDTOResult, AlarmCfgDTOResult and
        /// PulseParAdvDTOResult are set only when display properties are written and all six
        /// follow-up reads succeed. Neither final branch of DoOperation touches them.
        /// </summary>
        public FlowLimitDTO FlowLimitDTOResult { get; private set; }
        public FlowAlarmDTO FlowAlarmDTOResult { get; private set; }

        public MeterEventTypeDTO MeterEventTypeDTOResult { get; private set; }

        public DisplayFactorDTO DisplayFactorDTOResult { get; private set; }

        public TemperatureConfigDTO TemperatureConfigDTOResult { get; private set; }

        public EncoderInterfaceDTO EncoderInterfaceDTOResult { get; private set; }

        public EncoderExtConfigDTO EncoderExtConfigDTOResult { get; private set; }

        public ModbusMbusInterfaceDTO ModbusInterfaceDTOResult { get; private set; }

        public ModbusMbusInterfaceDTO MbusInterfaceDTOResult { get; private set; }

        public FlowDisplayFilterDTO FlowDisplayFilterDTOResult { get; private set; }

        public Q420ParametersDTO Q420ParametersDTOResult { get; private set; }

        public AlarmCfgDTO AlarmCfgDTOResult { get; private set; }

        public PulseParAdvDTO PulseParAdvDTOResult { get; private set; }
        public FlowDisplayTimingDTO FlowDisplayTimingDTOResult { get; private set; }
        #region C'Tor

        /// <summary>
        /// Any argument may be null, and DoOperation then skips that write.
        /// </summary>
        public SetDisplaySettingsOperation(DisplayPropertiesDTO pDisplayPropertiesDTO, MeterEventTypeDTO pMeterEventTypeDTO,
                                           DisplayFactorDTO pDisplayFactorDTO, TemperatureConfigDTO pTemperatureConfigDTO, FlowDisplayFilterDTO pflowDisplayFilterDTO, FlowDisplayTimingDTO pFlowDisplayTimingDTO)
        {
            m_displayPropertiesDTO = pDisplayPropertiesDTO;
            m_meterEventTypeDTO = pMeterEventTypeDTO;
            m_displayFactorDTO = pDisplayFactorDTO;
            m_temperatureConfigDTO = pTemperatureConfigDTO;
            m_flowDisplayFilterDTO = pflowDisplayFilterDTO;
            m_flowDisplayTimingDTO = pFlowDisplayTimingDTO;
        }

        /// <summary>
        /// Only stores the module data; nothing is sent unless SetUpdateModuleUnits(true) is also
        /// called before DoOperation. When m_readAfterSet is off, these same references are
        /// returned as results even if the update flag stays false.
        /// </summary>
        public void SetModuleUnits(EncoderInterfaceDTO pEncoderInterfaceDTO,
                                   ModbusMbusInterfaceDTO pModbusInterfaceDTO, ModbusMbusInterfaceDTO pMbusInterfaceDTO, EncoderExtConfigDTO pEncoderExtConfigDTO)
        {
            m_encoderInterfaceDTO = pEncoderInterfaceDTO;
            m_modbusInterfaceDTO = pModbusInterfaceDTO;
            m_mbusInterfaceDTO = pMbusInterfaceDTO;
            m_encoderExtConfigDTO = pEncoderExtConfigDTO;
        }

        public void SetUpdateModuleUnits(bool update)
        {
            m_updateModuleUnits = update;
        }
        #endregion

        #region Overrides of OperationBase

        internal override void DoOperation(MeterCommAdapter pMeterCommAdapter)
        {
            if (m_displayPropertiesDTO != null)
            {
                // Display properties go first, so a failure here returns before any other group is
                // written.
                GeneralResponse generalResponse = pMeterCommAdapter.SetDisplayProperties(m_displayPropertiesDTO);
                if (CheckForErrorAndUpdateStatus(generalResponse))
                    return;

                // After display properties change, six related settings are read from the meter.
                // Every read must succeed before any of them is stored, so a failure on, for
                // example, the pulse read leaves all six results untouched.
                var flowAlarm = pMeterCommAdapter.GetFlowAlarms();
                if (CheckForErrorAndUpdateStatus(flowAlarm))
                    return;
                var flowLimit = pMeterCommAdapter.GetFlowLimits();
                if (CheckForErrorAndUpdateStatus(flowLimit))
                    return;

                var get420M = pMeterCommAdapter.Get420MParameters();
                if (CheckForErrorAndUpdateStatus(get420M))
                    return;

                var getAlarm = pMeterCommAdapter.GetAlarmConfig();
                if (CheckForErrorAndUpdateStatus(getAlarm))
                    return;
                var getPulse = pMeterCommAdapter.GetPulseParametersAdv();
                if (CheckForErrorAndUpdateStatus(getPulse))
                    return;
                var getFlow = pMeterCommAdapter.GetDisplayFlowTimingParam();
                if (CheckForErrorAndUpdateStatus(getFlow))
                    return;

                // The FlowDisplayTimingDTOResult set here is overwritten by either final branch
                // whenever DoOperation reaches its end.
                Q420ParametersDTOResult = get420M.Q420ParametersDTO;
                AlarmCfgDTOResult = getAlarm.AlarmConfigDTO;
                FlowAlarmDTOResult = flowAlarm.FlowAlarmDTO;
                FlowLimitDTOResult = flowLimit.FlowLimitDTO;
                PulseParAdvDTOResult = getPulse.PulseParAdvDTO;
                FlowDisplayTimingDTOResult = getFlow.FlowDisplayTimingDTO;
            }

            // The remaining groups are written in a fixed order: event type, display factor,
            // temperature config, flow display filter, module units, then flow display timing.
            // Writes already sent before a failing one are not undone by this method.
            if (m_meterEventTypeDTO != null)
            {
                GeneralResponse generalResponse = pMeterCommAdapter.SetEventType(m_meterEventTypeDTO);
                if (CheckForErrorAndUpdateStatus(generalResponse))
                    return;
            }
            if (m_displayFactorDTO != null)
            {
                GeneralResponse generalResponse = pMeterCommAdapter.SetDisplayFactor(m_displayFactorDTO);
                if (CheckForErrorAndUpdateStatus(generalResponse))
                    return;
            }
            if (m_temperatureConfigDTO != null)
            {
                GeneralResponse generalResponse = pMeterCommAdapter.SetTemperatureConfig(m_temperatureConfigDTO);
                if (CheckForErrorAndUpdateStatus(generalResponse))
                    return;
            }
            if (m_flowDisplayFilterDTO != null)
            {
                GeneralResponse generalResponse = pMeterCommAdapter.SetFlowDisplayFilter(m_flowDisplayFilterDTO);
                if (CheckForErrorAndUpdateStatus(generalResponse))
                    return;
            }
            if (m_updateModuleUnits)
            {
                // Encoder, Modbus and M-Bus interfaces are written one after another. The extended
                // encoder write below runs only if all three succeed.
                var generalResponsEn = pMeterCommAdapter.SetEncoderInterface(m_encoderInterfaceDTO);
                if (CheckForErrorAndUpdateStatus(generalResponsEn))
                    return;
                var generalResponsMod = pMeterCommAdapter.SetModbusInterface(m_modbusInterfaceDTO);
                if (CheckForErrorAndUpdateStatus(generalResponsMod))
                    return;
                var generalResponsMbus = pMeterCommAdapter.SetMbusInterface(m_mbusInterfaceDTO);
                if (CheckForErrorAndUpdateStatus(generalResponsMbus))
                    return;
                //Set encoder extended properties


                var encoderExtInterfaceDTO = new EncoderExtInterfaceDTO()
                {
                    EncoderModeDTO = m_encoderInterfaceDTO.EncoderModeDTO,
                    EncoderParametersDTO = m_encoderInterfaceDTO.EncoderConfigParamsDTO.EncoderParametersDTO,
                    EncoderPulsesDTO = m_encoderInterfaceDTO.EncoderPulsesDTO,
                    EncoderExtConfigDTO = m_encoderExtConfigDTO,
                };
                // The extended encoder payload combines the encoder interface's mode, its
                // parameters (reached through EncoderConfigParamsDTO) and its pulses with the
                // separate extended config. Both m_encoderInterfaceDTO and its
                // EncoderConfigParamsDTO must therefore be non-null here.
                var generalResponsEncoderExt = pMeterCommAdapter.SetEncoderExtInterface(encoderExtInterfaceDTO);
                if (CheckForErrorAndUpdateStatus(generalResponsEncoderExt))
                    return;

            }
            if (m_flowDisplayTimingDTO != null)
            {
                //Apply the display intervals 
                GeneralResponse flowDisplayTimingRsp = pMeterCommAdapter.SetDisplayFlowTimingParam(m_flowDisplayTimingDTO);
                if (CheckForErrorAndUpdateStatus(flowDisplayTimingRsp))
                    return;
            }

            // Read-back queries all ten groups regardless of which ones were written in this call,
            // so the results reflect the meter's current state even for groups passed as null.
            if (m_readAfterSet)
            {
                var generalResponsDp1 = pMeterCommAdapter.GetDisplayProperties();
                if (CheckForErrorAndUpdateStatus(generalResponsDp1))
                    return;
                var generalResponsDp2 = pMeterCommAdapter.GetDisplayFactor();
                if (CheckForErrorAndUpdateStatus(generalResponsDp2))
                    return;
                var generalResponsDp3 = pMeterCommAdapter.GetEventType();
                if (CheckForErrorAndUpdateStatus(generalResponsDp3))
                    return;
                var generalResponsDp4 = pMeterCommAdapter.GetTemperatureConfig();
                if (CheckForErrorAndUpdateStatus(generalResponsDp4))
                    return;
                var generalResponsDp5 = pMeterCommAdapter.GetFlowDisplayFilter();
                if (CheckForErrorAndUpdateStatus(generalResponsDp5))
                    return;
                var generalResponsDp6 = pMeterCommAdapter.GetEncoderInterface();
                if (CheckForErrorAndUpdateStatus(generalResponsDp6))
                    return;
                var generalResponsDp7 = pMeterCommAdapter.GetModbusInterface();
                if (CheckForErrorAndUpdateStatus(generalResponsDp7))
                    return;
                var generalResponsDp8 = pMeterCommAdapter.GetMbusInterface();
                if (CheckForErrorAndUpdateStatus(generalResponsDp8))
                    return;

                var generalResponsDp9 = pMeterCommAdapter.GetEncoderExtInterface();
                if (CheckForErrorAndUpdateStatus(generalResponsDp9))
                    return;

                var generalResponsDp10 = pMeterCommAdapter.GetDisplayFlowTimingParam();
                if (CheckForErrorAndUpdateStatus(generalResponsDp10))
                    return;

                // Results are assigned only after all ten reads succeed. The extended encoder
                // result keeps just the EncoderExtConfigDTO part of the combined interface
                // response.
                ModbusInterfaceDTOResult = generalResponsDp7.ModbusInterfaceDTO;
                MbusInterfaceDTOResult = generalResponsDp8.MbusInterfaceDTO;
                EncoderInterfaceDTOResult = generalResponsDp6.EncoderInterfaceDTO;
                DisplayPropertiesDTOResult = generalResponsDp1.DisplayPropertiesDTO;
                DisplayFactorDTOResult = generalResponsDp2.DisplayFactorDTO;
                MeterEventTypeDTOResult = generalResponsDp3.EventTypeDTO;
                TemperatureConfigDTOResult = generalResponsDp4.TemperatureConfigDTO;
                FlowDisplayFilterDTOResult = generalResponsDp5.FlowDisplayFilterDTO;
                EncoderExtConfigDTOResult = generalResponsDp9.EncoderExtInterfaceDTO.EncoderExtConfigDTO;
                FlowDisplayTimingDTOResult = generalResponsDp10.FlowDisplayTimingDTO;
            }
            else
            {
                // Without read-back the inputs are echoed. A group passed as null yields a null
                // result, and the module-unit results reflect SetModuleUnits even if those values
                // were never sent.
                ModbusInterfaceDTOResult = m_modbusInterfaceDTO;
                MbusInterfaceDTOResult = m_mbusInterfaceDTO;
                EncoderInterfaceDTOResult = m_encoderInterfaceDTO;
                DisplayPropertiesDTOResult = m_displayPropertiesDTO;
                DisplayFactorDTOResult = m_displayFactorDTO;
                MeterEventTypeDTOResult = m_meterEventTypeDTO;
                TemperatureConfigDTOResult = m_temperatureConfigDTO;
                FlowDisplayFilterDTOResult = m_flowDisplayFilterDTO;
                EncoderExtConfigDTOResult = m_encoderExtConfigDTO;
                TemperatureConfigDTOResult = m_temperatureConfigDTO;
                FlowDisplayTimingDTOResult = m_flowDisplayTimingDTO;
            }
        }

        #endregion
    }
}

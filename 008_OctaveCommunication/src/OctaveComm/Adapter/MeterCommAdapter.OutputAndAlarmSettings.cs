/*
 * Pushes one group of device settings per public method to the device identified by m_deviceId,
 * through OctaveCommWrapper. Every method runs the same steps under a lock on SyncObject: convert
 * the caller's DTO with ToStruct, pass that struct by ref to one wrapper setter, log the command
 * code with the DTO, the struct and the converted status, then return a GeneralResponse tagged
 * with a MeterCommandType. Any exception inside the try block goes to OnException and becomes a
 * failed response from BuildGeneralFailedResponse, so these setters report failure by return
 * value. The methods share only SyncObject and m_deviceId, and this code imposes no call order
 * among them.
 */
using System;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.Communication.OctaveComm.Wrapper;
using Octave.Communication.OctaveComm.Wrapper.Structs;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter
{
    internal partial class MeterCommAdapter 
    {
        /// <summary>
        /// The result status comes from ConvertResponseStatus applied to the wrapper's raw return
        /// value. A device-side refusal therefore arrives as a normal GeneralResponse carrying that
        /// status, while the catch path handles only exceptions thrown inside the try block.
        /// </summary>
        public GeneralResponse SetCommMode(CommunicationModeDTO pCommunicationModeDTO)
        {
            // Holding SyncObject keeps conversion, device call and logging together as one unit,
            // so another setter on this adapter cannot slip its own wrapper call in between. The
            // log order then matches the order of the calls.
            lock (SyncObject)
            {
                try
                {
                    // Conversion sits inside the try block, so an exception from ToStruct yields a
                    // failed CommMode response instead of escaping to the caller.
                    var commMode = pCommunicationModeDTO.ToStruct();
                    // The struct goes by ref. The raw status returned here is read only through
                    // ConvertResponseStatus, never directly.
                    var status = OctaveCommWrapper.SetCommMode(m_deviceId, ref commMode);
                    // Logging happens after the device call so the converted status is known. The
                    // logged struct is the same variable passed by ref, so any values the wrapper
                    // writes back into it are what the log records.
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SETCOMMMODE, pCommunicationModeDTO, commMode,
                        ConvertResponseStatus(status).ToString());
                    // ConvertResponseStatus runs a second time on the same raw status, once for
                    // the log text and once here, so both see the same input.
                    return new GeneralResponse(MeterCommandType.CommMode, ConvertResponseStatus(status));
                }
                catch (Exception ex)
                {
                    // The method name is passed as a literal string, so renaming the method leaves
                    // the name reported by OnException unchanged.
                    OnException(ex, "SetCommMode");
                    // The failure response uses the same command type as the success path. Callers
                    // can match the response to this command whether the call succeeded or threw.
                    return BuildGeneralFailedResponse(MeterCommandType.CommMode);
                }
            }
        }

        /// <summary>
        /// Same lock, convert, call, log and respond sequence as SetCommMode. Only the DTO type,
        /// the wrapper setter, the logged command code and the command types differ.
        /// </summary>
        public GeneralResponse SetPulseParameters(PulseParametersDTO pPulseParametersDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    var pulseParameters = pPulseParametersDTO.ToStruct();
                    // If the wrapper call throws, LogDeviceCommand is skipped, so no
                    // device-command log entry exists for this attempt and only OnException sees
                    // it.
                    var status = OctaveCommWrapper.SetPulseParameters(m_deviceId, ref pulseParameters);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GETPULSEPAR, pPulseParametersDTO, pulseParameters,
                        ConvertResponseStatus(status).ToString());
                    return new GeneralResponse(MeterCommandType.PulseParameters, ConvertResponseStatus(status));
                }
                catch (Exception ex)
                {
                    OnException(ex, "SetPulseParameters");
                    return BuildGeneralFailedResponse(MeterCommandType.General);
                }
            }
        }

        /// <summary>
        /// The method name, the wrapper's Set4_20mParams and the command type Q420MParameters each
        /// spell the output differently. Search for each spelling when tracing this path.
        /// </summary>
        public GeneralResponse Set420MParameters(Q420ParametersDTO pQ420ParametersDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    var q420Parameters = pQ420ParametersDTO.ToStruct();
                    var status = OctaveCommWrapper.Set4_20mParams(m_deviceId, ref q420Parameters);
                    // If LogDeviceCommand throws after the wrapper has returned, the catch still
                    // produces a failed response. The device call has already happened, and its
                    // real status is not returned.
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SET_4_20_PAR, pQ420ParametersDTO, q420Parameters,
                        ConvertResponseStatus(status).ToString());
                    return new GeneralResponse(MeterCommandType.Q420MParameters, ConvertResponseStatus(status));
                }
                catch (Exception ex)
                {
                    OnException(ex, "Set420MParameters");
                    return BuildGeneralFailedResponse(MeterCommandType.Q420MParameters);
                }
            }
        }

        /// <summary>
        /// Pushes simulation values through the shared setter sequence. Nothing is read back beyond
        /// the status.
        /// </summary>
        public GeneralResponse SetSimulationParameters(SimulationParametersDTO pSimulationParametersDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    // Only the struct from ToStruct crosses to the wrapper. A DTO field that
                    // ToStruct does not map never reaches the device, though the whole DTO still
                    // appears in the log.
                    var simulationParameters = pSimulationParametersDTO.ToStruct();
                    var status = OctaveCommWrapper.SetSimulationParams(m_deviceId, ref simulationParameters);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SETSIMVAL, pSimulationParametersDTO, simulationParameters,
                        ConvertResponseStatus(status).ToString());
                    return new GeneralResponse(MeterCommandType.SimulationParameters, ConvertResponseStatus(status));
                }
                catch (Exception ex)
                {
                    OnException(ex, "SetSimulationParameters");
                    return BuildGeneralFailedResponse(MeterCommandType.SimulationParameters);
                }
            }
        }

        /// <summary>
        /// Pushes the LCD work mode. The result carries command type SetLCDWorkMode on both the
        /// success and the failure path.
        /// </summary>
        public GeneralResponse SetLCDWorkMode(LCDWorkModeDTO pLCDWorkModeDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    var lcdWorkMode = pLCDWorkModeDTO.ToStruct();
                    var status = OctaveCommWrapper.SetLCDWorkMode(m_deviceId, ref lcdWorkMode);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SET_LCD_WORK_MODE, pLCDWorkModeDTO, lcdWorkMode,
                        ConvertResponseStatus(status).ToString());
                    return new GeneralResponse(MeterCommandType.SetLCDWorkMode, ConvertResponseStatus(status));
                }
                catch (Exception ex)
                {
                    OnException(ex, "SetLCDWorkMode");
                    return BuildGeneralFailedResponse(MeterCommandType.SetLCDWorkMode);
                }
            }
        }

        /// <summary>
        /// The parameter is named pOctaveEventTypeDTO but typed MeterEventTypeDTO. Its struct goes
        /// to the wrapper's SetEventType.
        /// </summary>
        public GeneralResponse SetEventType(MeterEventTypeDTO pOctaveEventTypeDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    // As in every setter here, the converted struct is a local that is discarded
                    // after logging. No adapter state keeps the last value sent.
                    var eventType = pOctaveEventTypeDTO.ToStruct();
                    var status = OctaveCommWrapper.SetEventType(m_deviceId, ref eventType);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GET_EVENT_TYPE, pOctaveEventTypeDTO, eventType,
                        ConvertResponseStatus(status).ToString());
                    return new GeneralResponse(MeterCommandType.EventType, ConvertResponseStatus(status));
                }
                catch (Exception ex)
                {
                    OnException(ex, "SetEventType");
                    return BuildGeneralFailedResponse(MeterCommandType.EventType);
                }
            }
        }

        /// <summary>
        /// Pushes holiday settings. The DTO, the wrapper setter and the logged command code are the
        /// only parts specific to this setting.
        /// </summary>
        public GeneralResponse SetHoliday(HolidayDTO pHolidayDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    var holiday = pHolidayDTO.ToStruct();
                    var status = OctaveCommWrapper.SetHoliday(m_deviceId, ref holiday);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SETSHABAT, pHolidayDTO, holiday,
                        ConvertResponseStatus(status).ToString());
                    return new GeneralResponse(MeterCommandType.Holiday, ConvertResponseStatus(status));
                }
                catch (Exception ex)
                {
                    OnException(ex, "SetHoliday");
                    return BuildGeneralFailedResponse(MeterCommandType.Holiday);
                }
            }
        }

        /// <summary>
        /// Pushes the security configuration. It is a separate wrapper call from
        /// SetSecurityPasswords, each with its own command type, and this code does not require
        /// either to come first.
        /// </summary>
        public GeneralResponse SetSecurityConfig(SecurityConfigurationDTO pSecurityConfigurationDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    var securityConfig = pSecurityConfigurationDTO.ToStruct();
                    var status = OctaveCommWrapper.SetSecurityConfig(m_deviceId, ref securityConfig);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SETSECURITYCFG, pSecurityConfigurationDTO, securityConfig,
                        ConvertResponseStatus(status).ToString());
                    return new GeneralResponse(MeterCommandType.SecurityConfig, ConvertResponseStatus(status));
                }
                catch (Exception ex)
                {
                    OnException(ex, "SetSecurityConfig");
                    return BuildGeneralFailedResponse(MeterCommandType.SecurityConfig);
                }
            }
        }

        /// <summary>
        /// Sends the password struct through the same path as every other setter: converted, passed
        /// by ref, then handed with the DTO to LogDeviceCommand.
        /// </summary>
        public GeneralResponse SetSecurityPasswords(SecurityPasswordsDTO pSecurityPasswordsDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    var securityPasswords = pSecurityPasswordsDTO.ToStruct();
                    var status = OctaveCommWrapper.SetSecurityPasswords(m_deviceId, ref securityPasswords);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SETSECURITYPASSWORDS, pSecurityPasswordsDTO, securityPasswords,
                        ConvertResponseStatus(status).ToString());
                    return new GeneralResponse(MeterCommandType.SecurityPasswords, ConvertResponseStatus(status));
                }
                catch (Exception ex)
                {
                    OnException(ex, "SetSecurityPasswords");
                    return BuildGeneralFailedResponse(MeterCommandType.SecurityPasswords);
                }
            }
        }

        /// <summary>
        /// The ASIC memory setter and the register setter that follows are independent calls. Each
        /// converts its own DTO and reports its own command type, and neither reads the device
        /// back.
        /// </summary>
        public GeneralResponse SetDFlowAsicMemory(DFlowAsicMemoryDTO pDFlowAsicMemoryDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    // Exceptions raised while building the struct, for example from data ToStruct
                    // cannot convert, end in a failed DFlowAsicMemory response.
                    var asicMemory = pDFlowAsicMemoryDTO.ToStruct();
                    var status = OctaveCommWrapper.SetDFlowAsicMemory(m_deviceId, ref asicMemory);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SET_ASIC_MEM, pDFlowAsicMemoryDTO, asicMemory,
                        ConvertResponseStatus(status).ToString());
                    return new GeneralResponse(MeterCommandType.DFlowAsicMemory, ConvertResponseStatus(status));
                }
                catch (Exception ex)
                {
                    OnException(ex, "SetDFlowAsicMemory");
                    return BuildGeneralFailedResponse(MeterCommandType.DFlowAsicMemory);
                }
            }
        }

        /// <summary>
        /// Writes an ASIC register through SetDFlowAsicRegister. The outcome is known only from the
        /// returned status.
        /// </summary>
        public GeneralResponse SetDFlowAsicRegister(DFlowAsicRegisterDTO pDFlowAsicRegisterDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    var asicRegister = pDFlowAsicRegisterDTO.ToStruct();
                    var status = OctaveCommWrapper.SetDFlowAsicRegister(m_deviceId, ref asicRegister);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SET_ASIC_REG, pDFlowAsicRegisterDTO, asicRegister,
                        ConvertResponseStatus(status).ToString());
                    return new GeneralResponse(MeterCommandType.DFlowAsicRegister, ConvertResponseStatus(status));
                }
                catch (Exception ex)
                {
                    OnException(ex, "SetDFlowAsicRegister");
                    return BuildGeneralFailedResponse(MeterCommandType.DFlowAsicRegister);
                }
            }
        }

        /// <summary>
        /// Pushes the encoder interface settings. The local holding the converted struct is named
        /// sensus, and it is the value both sent and logged.
        /// </summary>
        public GeneralResponse SetEncoderInterface(EncoderInterfaceDTO pEncoderInterfaceDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    var sensus = pEncoderInterfaceDTO.ToStruct();
                    var status = OctaveCommWrapper.SetEncoderInterface(m_deviceId, ref sensus);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SETSENSUS, pEncoderInterfaceDTO, sensus,
                        ConvertResponseStatus(status).ToString());
                    return new GeneralResponse(MeterCommandType.EncoderInterface, ConvertResponseStatus(status));
                }
                catch (Exception ex)
                {
                    OnException(ex, "SetEncoderInterface");
                    return BuildGeneralFailedResponse(MeterCommandType.EncoderInterface);
                }
            }
        }

        /// <summary>
        /// Takes the same ModbusMbusInterfaceDTO type as SetMbusInterface, so both build their
        /// struct with the same ToStruct. Only the wrapper setter, the logged command code and the
        /// command type differ between the two.
        /// </summary>
        public GeneralResponse SetModbusInterface(ModbusMbusInterfaceDTO pModbusInterfaceDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    var modbusConfig = pModbusInterfaceDTO.ToStruct();
                    var status = OctaveCommWrapper.SetModbusInterface(m_deviceId, ref modbusConfig);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SETMODBUSCFG, pModbusInterfaceDTO, modbusConfig,
                        ConvertResponseStatus(status).ToString());
                    return new GeneralResponse(MeterCommandType.ModbusInterface, ConvertResponseStatus(status));
                }
                catch (Exception ex)
                {
                    OnException(ex, "SetModbusInterface");
                    return BuildGeneralFailedResponse(MeterCommandType.ModbusInterface);
                }
            }
        }

        /// <summary>
        /// Takes AlarmOverPulseDTO and calls SetAlarmOverPulse. SetMbusAlarmOverPulse further down
        /// is a different method with its own DTO type, AlarmPulseCnfgDTO.
        /// </summary>
        public GeneralResponse SetAlarmOverPulse(AlarmOverPulseDTO pAlarmOverPulseDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    var alarmOverPulse = pAlarmOverPulseDTO.ToStruct();
                    var status = OctaveCommWrapper.SetAlarmOverPulse(m_deviceId, ref alarmOverPulse);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SET_ALARM_OVER_PULSE, pAlarmOverPulseDTO, alarmOverPulse,
                        ConvertResponseStatus(status).ToString());
                    // The success response always carries AlarmOverPulse, whatever status value
                    // the wrapper returned.
                    return new GeneralResponse(MeterCommandType.AlarmOverPulse, ConvertResponseStatus(status));
                }
                catch (Exception ex)
                {
                    OnException(ex, "SetAlarmOverPulse");
                    return BuildGeneralFailedResponse(MeterCommandType.AlarmOverPulse);
                }
            }
        }

        /// <summary>
        /// Pushes the display factor. The value travels inside the struct unchanged by this method;
        /// any scaling happens in ToStruct or beyond the wrapper.
        /// </summary>
        public GeneralResponse SetDisplayFactor(DisplayFactorDTO pDisplayFactorDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    var displayFactor = pDisplayFactorDTO.ToStruct();
                    var status = OctaveCommWrapper.SetDisplayFactor(m_deviceId, ref displayFactor);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SET_DISPL_FACTOR, pDisplayFactorDTO, displayFactor,
                        ConvertResponseStatus(status).ToString());
                    return new GeneralResponse(MeterCommandType.DisplayFactor, ConvertResponseStatus(status));
                }
                catch (Exception ex)
                {
                    OnException(ex, "SetDisplayFactor");
                    return BuildGeneralFailedResponse(MeterCommandType.DisplayFactor);
                }
            }
        }

        /// <summary>
        /// Pushes the temperature configuration. The local is named tempModeCfg to match the logged
        /// command code.
        /// </summary>
        public GeneralResponse SetTemperatureConfig(TemperatureConfigDTO pTemperatureConfigDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    var tempModeCfg = pTemperatureConfigDTO.ToStruct();
                    var status = OctaveCommWrapper.SetTemperatureConfig(m_deviceId, ref tempModeCfg);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SET_TEMP_MODE, pTemperatureConfigDTO, tempModeCfg,
                        ConvertResponseStatus(status).ToString());
                    return new GeneralResponse(MeterCommandType.TemperatureConfig, ConvertResponseStatus(status));
                }
                catch (Exception ex)
                {
                    OnException(ex, "SetTemperatureConfig");
                    return BuildGeneralFailedResponse(MeterCommandType.TemperatureConfig);
                }
            }
        }

        /// <summary>
        /// The base configuration goes through SetBellanorBaseConfig. The full configuration goes
        /// through SetBellanorConfig, a separate wrapper call with its own command type.
        /// </summary>
        public GeneralResponse SetCzBaseConfig(CzBaseConfigDTO pCzBaseConfigDTO)
        {
            // This setter locks the same SyncObject as the others, so it cannot overlap with
            // SetCzConfig on the same adapter.
            lock (SyncObject)
            {
                try
                {
                    var czBaseConfig = pCzBaseConfigDTO.ToStruct();
                    // The method and its command type say Cz, while the wrapper setter carries a
                    // different name. The logged command code MSI_SETCZBASECFG ties the two
                    // together.
                    var status = OctaveCommWrapper.SetBellanorBaseConfig(m_deviceId, ref czBaseConfig);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SETCZBASECFG, pCzBaseConfigDTO, czBaseConfig,
                        ConvertResponseStatus(status).ToString());
                    return new GeneralResponse(MeterCommandType.CzBaseConfig, ConvertResponseStatus(status));
                }
                catch (Exception ex)
                {
                    OnException(ex, "SetCzBaseConfig");
                    return BuildGeneralFailedResponse(MeterCommandType.CzBaseConfig);
                }
            }
        }

        /// <summary>
        /// Independent of SetCzBaseConfig in this code: neither calls the other, and nothing here
        /// enforces which is sent first.
        /// </summary>
        public GeneralResponse SetCzConfig(CzConfigDTO pCzConfigDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    var czConfig = pCzConfigDTO.ToStruct();
                    var status = OctaveCommWrapper.SetBellanorConfig(m_deviceId, ref czConfig);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SETCZCFG, pCzConfigDTO, czConfig,
                        ConvertResponseStatus(status).ToString());
                    return new GeneralResponse(MeterCommandType.CzConfig, ConvertResponseStatus(status));
                }
                catch (Exception ex)
                {
                    OnException(ex, "SetCzConfig");
                    return BuildGeneralFailedResponse(MeterCommandType.CzConfig);
                }
            }
        }

        /// <summary>
        /// The DTO is AlarmCfgDTO, the wrapper call is SetAlarmParamsConfig, and the logged code
        /// names advanced alarm parameters. All three refer to this one setter.
        /// </summary>
        public GeneralResponse SetAlarmConfig(AlarmCfgDTO pAlConfigDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    var alarmAdvCfg = pAlConfigDTO.ToStruct();
                    var status = OctaveCommWrapper.SetAlarmParamsConfig(m_deviceId, ref alarmAdvCfg);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SET_ALARMS_ADV_PARAM, pAlConfigDTO, alarmAdvCfg,
                        ConvertResponseStatus(status).ToString());
                    return new GeneralResponse(MeterCommandType.AlarmConfig, ConvertResponseStatus(status));
                }
                catch (Exception ex)
                {
                    OnException(ex, "SetAlarmConfig");
                    return BuildGeneralFailedResponse(MeterCommandType.AlarmConfig);
                }
            }
        }

        /// <summary>
        /// Pushes the flow alarm duration as its own command. It is not combined with
        /// SetAlarmConfig even though both deal with alarms.
        /// </summary>
        public GeneralResponse SetFlowAlarmDuration(FlowAlarmDurationDTO pFlowDurationDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    var flowAlarmDuration = pFlowDurationDTO.ToStruct();
                    var status = OctaveCommWrapper.SetFlowAlarmDuration(m_deviceId, ref flowAlarmDuration);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SET_FLOW_ALARM_DURATION, pFlowDurationDTO, flowAlarmDuration,
                        ConvertResponseStatus(status).ToString());
                    return new GeneralResponse(MeterCommandType.FlowAlarmDuration, ConvertResponseStatus(status));
                }
                catch (Exception ex)
                {
                    OnException(ex, "SetFlowAlarmDuration");
                    return BuildGeneralFailedResponse(MeterCommandType.FlowAlarmDuration);
                }
            }
        }

        /// <summary>
        /// SetLogParamConfig and SetLogParamConfig2 reuse the parameter name pLogParamConfigDTO and
        /// the local name logParam. They differ in DTO type, wrapper setter, logged code and
        /// command type, with LogAlarmConfig here and LogAlarmConfig2 there.
        /// </summary>
        public GeneralResponse SetLogParamConfig(LogParamConfigDTO pLogParamConfigDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    var logParam = pLogParamConfigDTO.ToStruct();
                    var status = OctaveCommWrapper.SetLogParamConfig(m_deviceId, ref logParam);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SET_LOG_PARAM, pLogParamConfigDTO, logParam,
                        ConvertResponseStatus(status).ToString());
                    return new GeneralResponse(MeterCommandType.LogAlarmConfig, ConvertResponseStatus(status));
                }
                catch (Exception ex)
                {
                    OnException(ex, "SetLogParamConfig");
                    return BuildGeneralFailedResponse(MeterCommandType.LogAlarmConfig);
                }
            }
        }

        /// <summary>
        /// Sends the second log-parameter struct. This code enforces no order between this and
        /// SetLogParamConfig.
        /// </summary>
        public GeneralResponse SetLogParamConfig2(LogParamConfig2DTO pLogParamConfigDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    var logParam = pLogParamConfigDTO.ToStruct();
                    var status = OctaveCommWrapper.SetLogParamConfig2(m_deviceId, ref logParam);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SET_LOG_PARAM2, pLogParamConfigDTO, logParam,
                        ConvertResponseStatus(status).ToString());
                    return new GeneralResponse(MeterCommandType.LogAlarmConfig2, ConvertResponseStatus(status));
                }
                catch (Exception ex)
                {
                    OnException(ex, "SetLogParamConfig2");
                    return BuildGeneralFailedResponse(MeterCommandType.LogAlarmConfig2);
                }
            }
        }

        /// <summary>
        /// Converts ModbusMbusInterfaceDTO exactly as SetModbusInterface does, then sends the
        /// result to SetMbusInterface under command type MbusInterface.
        /// </summary>
        public GeneralResponse SetMbusInterface(ModbusMbusInterfaceDTO pMbusInterfaceDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    var mbusConfig = pMbusInterfaceDTO.ToStruct();
                    var status = OctaveCommWrapper.SetMbusInterface(m_deviceId, ref mbusConfig);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SETMBUSCFG, pMbusInterfaceDTO, mbusConfig,
                        ConvertResponseStatus(status).ToString());
                    return new GeneralResponse(MeterCommandType.MbusInterface, ConvertResponseStatus(status));
                }
                catch (Exception ex)
                {
                    OnException(ex, "SetMbusInterface");
                    return BuildGeneralFailedResponse(MeterCommandType.MbusInterface);
                }
            }
        }

        /// <summary>
        /// Pushes the advanced M-Bus configuration. The response reports MbusAdvConfiguration on
        /// both the success and the failure path.
        /// </summary>
        public GeneralResponse SetMbusAdvancedConfig(MbusAdvancedCnfgDTO pMbusadvCfgDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    var mbusAdvCfg = pMbusadvCfgDTO.ToStruct();
                    var status = OctaveCommWrapper.SetMbusAdvancedConfig(m_deviceId, ref mbusAdvCfg);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SET_MBUS_ADV_CNFG, pMbusadvCfgDTO, mbusAdvCfg,
                        ConvertResponseStatus(status).ToString());
                    return new GeneralResponse(MeterCommandType.MbusAdvConfiguration, ConvertResponseStatus(status));
                }
                catch (Exception ex)
                {
                    OnException(ex, "SetMbusAdvancedConfig");
                    return BuildGeneralFailedResponse(MeterCommandType.MbusAdvConfiguration);
                }
            }
        }

        /// <summary>
        /// Uses AlarmPulseCnfgDTO and reports MbusPulseAlarm. It stays separate from
        /// SetAlarmOverPulse even though the wrapper setter names look alike.
        /// </summary>
        public GeneralResponse SetMbusAlarmOverPulse(AlarmPulseCnfgDTO pAlarmPulseCnfgDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    var alarmPulseCnfg = pAlarmPulseCnfgDTO.ToStruct();
                    var status = OctaveCommWrapper.SetMbusAlarmOverPulse(m_deviceId, ref alarmPulseCnfg);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SET_MBUS_ALARMS_PARAM, pAlarmPulseCnfgDTO, alarmPulseCnfg,
                        ConvertResponseStatus(status).ToString());
                    return new GeneralResponse(MeterCommandType.MbusPulseAlarm, ConvertResponseStatus(status));
                }
                catch (Exception ex)
                {
                    OnException(ex, "SetMbusAlarmOverPulse");
                    return BuildGeneralFailedResponse(MeterCommandType.MbusPulseAlarm);
                }
            }
        }

        /// <summary>
        /// Pushes the sleep mode configuration through the shared sequence. Only the status is
        /// returned.
        /// </summary>
        public GeneralResponse SetSleepModeConfig(SleepModeCfgDTO pSleepModeCfgDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    var sleepModeCfg = pSleepModeCfgDTO.ToStruct();
                    var status = OctaveCommWrapper.SetSleepModeConfig(m_deviceId, ref sleepModeCfg);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SET_SLEEP_MODE_CFG, pSleepModeCfgDTO, sleepModeCfg,
                        ConvertResponseStatus(status).ToString());
                    return new GeneralResponse(MeterCommandType.SleepModeConfig, ConvertResponseStatus(status));
                }
                catch (Exception ex)
                {
                    OnException(ex, "SetSleepModeConfig");
                    return BuildGeneralFailedResponse(MeterCommandType.SleepModeConfig);
                }
            }
        }

        /// <summary>
        /// The local holding the converted struct is named pA3GConfiguration. It is a struct local
        /// here, not the parameter, and is both passed by ref and logged.
        /// </summary>
        public GeneralResponse Set3GConfiguration(A3GConfigurationDTO pA3GConfigurationDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    var pA3GConfiguration = pA3GConfigurationDTO.ToStruct();
                    var status = OctaveCommWrapper.Set3GConfigParams(m_deviceId, ref pA3GConfiguration);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SET_3G_CONF_PARAM, pA3GConfigurationDTO, pA3GConfiguration,
                        ConvertResponseStatus(status).ToString());
                    return new GeneralResponse(MeterCommandType.A3GConfiguration, ConvertResponseStatus(status));
                }
                catch (Exception ex)
                {
                    OnException(ex, "Set3GConfiguration");
                    return BuildGeneralFailedResponse(MeterCommandType.A3GConfiguration);
                }
            }

        }

        /// <summary>
        /// Pushes the advanced 3G parameters. It is a separate wrapper call from
        /// Set3GConfiguration, with its own command type, and this code enforces no order between
        /// the two.
        /// </summary>
        public GeneralResponse Set3GAdvConfiguration(A3GAdvCfgDTO pA3GAdvCfgDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    var pA3GAdvConfiguration = pA3GAdvCfgDTO.ToStruct();
                    var status = OctaveCommWrapper.Set3GAdvConfigParams(m_deviceId, ref pA3GAdvConfiguration);
                    // As in the other setters, the log gets both the DTO and the struct as they
                    // stand after the wrapper call, plus the converted status text.
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SET_3G_ADV_PARAM, pA3GAdvCfgDTO, pA3GAdvConfiguration,
                        ConvertResponseStatus(status).ToString());
                    return new GeneralResponse(MeterCommandType.A3GAdvConfiguration, ConvertResponseStatus(status));
                }
                catch (Exception ex)
                {
                    OnException(ex, "Set3GAdvConfiguration");
                    return BuildGeneralFailedResponse(MeterCommandType.A3GAdvConfiguration);
                }
            }
        }
    }
}

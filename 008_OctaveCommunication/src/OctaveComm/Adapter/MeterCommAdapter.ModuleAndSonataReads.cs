/*
 * Reads configuration and status blocks from the connected meter through the native wrapper and
 * hands them to callers as response objects holding a DTO and a ResponseStatus. Most methods
 * follow one sequence while holding SyncObject: they allocate a blank native struct, pass it by
 * ref with m_deviceId to a wrapper call, convert the integer result, build a DTO from the struct
 * and log the command, then return. The three meter-kind checks skip the DTO and the logging and
 * turn an integer flag into a bool. The two LCD-update reads make no device call. Any exception
 * goes to OnException and comes back as a Failure response with no DTO set.
 */
using System;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.Communication.OctaveComm.Wrapper;
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter
{
    internal partial class MeterCommAdapter
    {
        /// <summary>
        /// Reads the advanced M-Bus configuration block and returns it as a DTO together with the
        /// converted status of the wrapper call.
        /// </summary>
        public GetMbusAdvConfigResponse GetMbusAdvancedConfig()
        {
            // Holding SyncObject keeps this read from interleaving with any other call on the
            // adapter that takes the same lock, so only one command uses the device handle at a
            // time.
            lock (SyncObject)
            {
                try
                {
                    // Starts from a default struct so the DTO still has defined contents if the
                    // wrapper returns without writing to it.
                    MBUS_ADVANCE_CNFG mbus_adv_cnfg = new MBUS_ADVANCE_CNFG();
                    // The struct is passed by ref so the wrapper can write the device's values
                    // into it; m_deviceId picks the device, and the integer return code is the
                    // only failure signal before conversion.
                    int result = OctaveCommWrapper.GetMbusAdvancedConfig(m_deviceId, ref mbus_adv_cnfg);
                    var responseStatus = ConvertResponseStatus(result);
                    // The DTO is built whatever the result code is, so on a non-success status it
                    // reflects whatever the struct holds after the call, possibly its defaults;
                    // callers should check ResponseStatus before trusting the values.
                    MbusAdvancedCnfgDTO mbusAdvancedCnfgDTO = MbusAdvancedCnfgDTO.From(mbus_adv_cnfg);

                    // Logs the command code, the raw struct and the converted DTO with the status
                    // text, so a log entry can be matched to what the device returned. The status
                    // string comes from the same conversion of result used for the response.
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GET_MBUS_ADV_CNFG, mbus_adv_cnfg, mbusAdvancedCnfgDTO, ConvertResponseStatus(result).ToString());

                    return new GetMbusAdvConfigResponse
                    {
                        MbusAdvancedCnfgDTO = mbusAdvancedCnfgDTO,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception ex)
                {
                    // The exception is passed to OnException with the method name as context; the
                    // method then returns a Failure response instead of rethrowing, so callers
                    // only have to check ResponseStatus.
                    OnException(ex, "GetMbusAdvancedConfig");
                    return new GetMbusAdvConfigResponse { ResponseStatus = ResponseStatus.Failure };
                }
            }
        }

        /// <summary>
        /// Reads the M-Bus alarm-over-pulse settings into an ALARM_PULSE_CNFG and returns them as
        /// an AlarmPulseCnfgDTO, following the same lock, call, convert, log order as the other
        /// reads.
        /// </summary>
        public GetMbusPulseAlarmResponse GetMbusAlarmOverPulse()
        {
            lock (SyncObject)
            {
                try
                {
                    ALARM_PULSE_CNFG pulseMbusCfg = new ALARM_PULSE_CNFG();
                    // The wrapper writes the alarm settings through the ref argument; the return
                    // code is converted on the next line and also re-converted for the log entry.
                    int result = OctaveCommWrapper.GetMbusAlarmOverPulse(m_deviceId, ref pulseMbusCfg);
                    var responseStatus = ConvertResponseStatus(result);
                    AlarmPulseCnfgDTO alarmPulseCnfgDTO = AlarmPulseCnfgDTO.From(pulseMbusCfg);
                    // The command code MSI_GET_MBUS_ALARMS_PARAM tags this log entry; the raw
                    // struct and the DTO are both logged so a mismatch in the mapping can be seen.
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GET_MBUS_ALARMS_PARAM, pulseMbusCfg, alarmPulseCnfgDTO, ConvertResponseStatus(result).ToString());

                    return new GetMbusPulseAlarmResponse
                    {
                        AlarmPulseCnfgDTO = alarmPulseCnfgDTO,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetMbusAlarmOverPulse");
                    return new GetMbusPulseAlarmResponse { ResponseStatus = ResponseStatus.Failure };
                }
            }
        }

        /// <summary>
        /// Reads the accelerometer's current data block and returns it as an AccmCurrentDataDTO
        /// with the converted status.
        /// </summary>
        public GetAccParamsResponse GetAccelerometerParameters()
        {
            lock (SyncObject)
            {
                try
                {
                    ACCM_CURRENT_DATA accm_current_data = new ACCM_CURRENT_DATA();
                    // On a failing return code no exception is raised here; the failure appears
                    // only as a non-success ResponseStatus, with the DTO built from whatever the
                    // struct holds.
                    int result = OctaveCommWrapper.GetAccelerometerParameters(m_deviceId, ref accm_current_data);
                    var responseStatus = ConvertResponseStatus(result);
                    AccmCurrentDataDTO accmCurrentDataDTO = AccmCurrentDataDTO.From(accm_current_data);

                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GETACCMPARAMETERS, accm_current_data, accmCurrentDataDTO, ConvertResponseStatus(result).ToString());

                    return new GetAccParamsResponse
                    {
                        AccmCurrentDataDTO = accmCurrentDataDTO,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetAccelerometerParameters");
                    return new GetAccParamsResponse { ResponseStatus = ResponseStatus.Failure };
                }
            }
        }

        /// <summary>
        /// Reads the sleep-mode configuration into a SLEEP_MODE_CFG and maps it to a
        /// SleepModeCfgDTO under the adapter lock.
        /// </summary>
        public GetSleepModeConfigResponse GetSleepModeConfig()
        {
            lock (SyncObject)
            {
                try
                {
                    SLEEP_MODE_CFG sleep_mode_cfg = new SLEEP_MODE_CFG();
                    // The same m_deviceId handle is used by every read in this class, so these
                    // reads all address the device that the handle currently refers to.
                    int result = OctaveCommWrapper.GetSleepModeConfig(m_deviceId, ref sleep_mode_cfg);
                    var responseStatus = ConvertResponseStatus(result);
                    SleepModeCfgDTO sleepModeCfgDTO = SleepModeCfgDTO.From(sleep_mode_cfg);

                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GET_SLEEP_MODE_CFG, sleep_mode_cfg, sleepModeCfgDTO, ConvertResponseStatus(result).ToString());

                    return new GetSleepModeConfigResponse
                    {
                        SleepModeCfgDTO = sleepModeCfgDTO,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetSleepModeConfig");
                    return new GetSleepModeConfigResponse { ResponseStatus = ResponseStatus.Failure };
                }
            }
        }

        /// <summary>
        /// Reads the 3G configuration parameters and returns them as an A3GConfigurationDTO. The
        /// wrapper method is named Get3GConfigParams, while the adapter method is
        /// Get3GConfiguration.
        /// </summary>
        public Get3GConfigurationResponse Get3GConfiguration()
        {
            lock (SyncObject)
            {
                try
                {
                    A3G_CONFIGURATION a3G_cfg = new A3G_CONFIGURATION();
                    // The wrapper fills the A3G_CONFIGURATION through ref; the status and the DTO
                    // are derived from it afterwards in the usual order.
                    int result = OctaveCommWrapper.Get3GConfigParams(m_deviceId, ref a3G_cfg);
                    var responseStatus = ConvertResponseStatus(result);
                    A3GConfigurationDTO a3GConfigurationDTO = A3GConfigurationDTO.From(a3G_cfg);

                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GET_3G_CONF_PARAM, a3G_cfg, a3GConfigurationDTO, ConvertResponseStatus(result).ToString());

                    return new Get3GConfigurationResponse
                    {
                        A3GConfigurationDTO = a3GConfigurationDTO,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception ex)
                {
                    OnException(ex, "Get3GConfiguration");
                    return new Get3GConfigurationResponse { ResponseStatus = ResponseStatus.Failure };
                }
            }
        }

        /// <summary>
        /// Reads the advanced 3G parameter block into an A3G_ADV_CNFG and returns it as an
        /// A3GAdvCfgDTO.
        /// </summary>
        public Get3GAdvConfigurationResponse Get3GAdvConfiguration()
        {
            lock (SyncObject)
            {
                try
                {
                    A3G_ADV_CNFG a3G_adv_cfg = new A3G_ADV_CNFG();
                    // Uses the advanced-parameter wrapper call; the basic, advanced and second
                    // advanced 3G blocks are read by three separate methods and three separate
                    // device commands.
                    int result = OctaveCommWrapper.Get3GAdvConfigParams(m_deviceId, ref a3G_adv_cfg);
                    var responseStatus = ConvertResponseStatus(result);
                    A3GAdvCfgDTO a3GAdvCfgDTO = A3GAdvCfgDTO.From(a3G_adv_cfg);

                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GET_3G_ADV_PARAM, a3G_adv_cfg, a3GAdvCfgDTO, ConvertResponseStatus(result).ToString());

                    return new Get3GAdvConfigurationResponse
                    {
                        A3GAdvCfgDTO = a3GAdvCfgDTO,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception ex)
                {
                    OnException(ex, "Get3GAdvConfiguration");
                    return new Get3GAdvConfigurationResponse { ResponseStatus = ResponseStatus.Failure };
                }
            }
        }

        /// <summary>
        /// Reads the second advanced 3G parameter block and returns it as an A3GAdv2CfgDTO with the
        /// converted status.
        /// </summary>
        public Get3GAdv2ConfigurationResponse Get3GAdv2Configuration()
        {
            lock (SyncObject)
            {
                try
                {
                    A3G_ADV2_CNFG a3G_adv2_cfg = new A3G_ADV2_CNFG();
                    // Same flow as the other 3G reads: the wrapper fills the A3G_ADV2_CNFG through
                    // ref and returns a code that ConvertResponseStatus maps.
                    int result = OctaveCommWrapper.Get3GAdv2ConfigParams(m_deviceId, ref a3G_adv2_cfg);
                    var responseStatus = ConvertResponseStatus(result);
                    A3GAdv2CfgDTO a3GAdv2CfgDTO = A3GAdv2CfgDTO.From(a3G_adv2_cfg);

                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GET_3G_ADV2_PARAM, a3G_adv2_cfg, a3GAdv2CfgDTO, ConvertResponseStatus(result).ToString());

                    return new Get3GAdv2ConfigurationResponse
                    {
                        A3GAdv2CfgDTO = a3GAdv2CfgDTO,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception ex)
                {
                    OnException(ex, "Get3GAdv2Configuration");
                    return new Get3GAdv2ConfigurationResponse { ResponseStatus = ResponseStatus.Failure };
                }
            }
        }

        /// <summary>
        /// Reads the 3G DS parameters into an A3G_DS_PARAMETERS and maps them to an
        /// A3GDsParametersDTO, logged under MSI_GET_DS_CONFIG.
        /// </summary>
        public Get3GDsParametersResponse Get3GDsParameters()
        {
            lock (SyncObject)
            {
                try
                {
                    A3G_DS_PARAMETERS a3G_ds_parameters = new A3G_DS_PARAMETERS();
                    // The wrapper method is Get3GDSConfigParams; its return code drives
                    // ResponseStatus and the logged status text.
                    int result = OctaveCommWrapper.Get3GDSConfigParams(m_deviceId, ref a3G_ds_parameters);
                    var responseStatus = ConvertResponseStatus(result);
                    A3GDsParametersDTO a3GDsParametersDTO = A3GDsParametersDTO.From(a3G_ds_parameters);

                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GET_DS_CONFIG, a3G_ds_parameters, a3GDsParametersDTO, ConvertResponseStatus(result).ToString());

                    return new Get3GDsParametersResponse
                    {
                        A3GDsParametersDTO = a3GDsParametersDTO,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception ex)
                {
                    OnException(ex, "Get3GDsParameters");
                    return new Get3GDsParametersResponse { ResponseStatus = ResponseStatus.Failure };
                }
            }
        }

        /// <summary>
        /// Asks the device whether it is a Sonata meter and returns the answer as a bool. Unlike
        /// the struct reads, this makes no LogDeviceCommand call.
        /// </summary>
        public GetIsSonataMeterResponse GetIsSonataMeter()
        {
            lock (SyncObject)
            {
                try
                {
                    // Starts at 0, so if the wrapper does not write the flag the answer defaults
                    // to false.
                    int result = 0;
                    // The wrapper's return code becomes the status, and the out-value through ref
                    // becomes the flag; the two are independent.
                    var responseStatus = ConvertResponseStatus(OctaveCommWrapper.IsSonataMeter(m_deviceId, ref result));

                    // Any nonzero flag counts as true: 1 gives true, 0 gives false. On the
                    // exception path IsSonataMeter is never set and keeps its default.
                    return new GetIsSonataMeterResponse
                    {
                        IsSonataMeter = (result != 0),
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetIsSonataMeter");
                    return new GetIsSonataMeterResponse { ResponseStatus = ResponseStatus.Failure };
                }
            }
        }

        /// <summary>
        /// Same pattern as GetIsSonataMeter for the Sonata Sprint check: an integer flag written
        /// through ref becomes a bool, with no logging.
        /// </summary>
        public GetIsSonataSprintMeterResponse GetIsSonataSprintMeter()
        {
            lock (SyncObject)
            {
                try
                {
                    int result = 0;
                    // The flag starts at 0, so a wrapper that writes nothing yields
                    // IsSonataSprintMeter false, while the status still reflects the wrapper's
                    // return code.
                    var responseStatus = ConvertResponseStatus(OctaveCommWrapper.IsSonataSprintMeter(m_deviceId, ref result));

                    return new GetIsSonataSprintMeterResponse
                    {
                        IsSonataSprintMeter = (result != 0),
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetIsSonataSprintMeter");
                    return new GetIsSonataSprintMeterResponse { ResponseStatus = ResponseStatus.Failure };
                }
            }
        }

        /// <summary>
        /// Same pattern for the Allegro check: the integer flag is turned into a bool, and no log
        /// entry is written.
        /// </summary>
        public GetIsAllegroMeterResponse GetIsAllegroMeter()
        {
            lock (SyncObject)
            {
                try
                {
                    int result = 0;
                    // A returned flag of 2 would also map to true, since only zero is treated as
                    // false.
                    var responseStatus = ConvertResponseStatus(OctaveCommWrapper.IsAllegroMeter(m_deviceId, ref result));

                    return new GetIsAllegroMeterResponse
                    {
                        IsAllegroMeter = (result != 0),
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetIsAllegroMeter");
                    return new GetIsAllegroMeterResponse { ResponseStatus = ResponseStatus.Failure };
                }
            }
        }

        /// <summary>
        /// Reads the LCD type from the device into an LCD_TYPE struct and returns it as an
        /// LCDTypeDTO, logged under MSI_GET_LCD_TYPE.
        /// </summary>
        public GetSonataLCDTypeResponse GetSonataLCDType()
        {
            lock (SyncObject)
            {
                try
                {
                    LCD_TYPE lcdType = new LCD_TYPE();
                    // The wrapper call is GetSonataLcdType, so this read goes through the Sonata
                    // LCD command whatever kind of meter the device handle points to.
                    int result = OctaveCommWrapper.GetSonataLcdType(m_deviceId, ref lcdType);
                    var responseStatus = ConvertResponseStatus(result);
                    LCDTypeDTO lCDTypeDTO = LCDTypeDTO.From(lcdType);

                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GET_LCD_TYPE, lcdType, lCDTypeDTO, ConvertResponseStatus(result).ToString());

                    return new GetSonataLCDTypeResponse
                    {
                        LCDTypeDTO = lCDTypeDTO,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetSonataLCDType");
                    return new GetSonataLCDTypeResponse { ResponseStatus = ResponseStatus.Failure };
                }
            }
        }

        /// <summary>
        /// Builds an OctaveLCDUpdateDTO with no device call and no logging; the lock and the try
        /// block still wrap the work, so an exception from From goes through OnException.
        /// </summary>
        public GetOctaveLCDUpdateResponse GetOctaveLCDUpdate()
        {
            lock (SyncObject)
            {
                try
                {
                    // From takes no arguments here, so the DTO's contents do not depend on
                    // m_deviceId or on any device response.
                    OctaveLCDUpdateDTO octaveLCDUpdateDTO = OctaveLCDUpdateDTO.From();

                    // Only the DTO is set; ResponseStatus is not assigned on this path and keeps
                    // whatever value the response type starts with.
                    return new GetOctaveLCDUpdateResponse
                    {
                        OctaveLCDUpdateDTO = octaveLCDUpdateDTO
                    };
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetOctaveLCDUpdate");
                    return new GetOctaveLCDUpdateResponse { ResponseStatus = ResponseStatus.Failure };
                }
            }
        }

        /// <summary>
        /// Same as GetOctaveLCDUpdate for the Sonata variant: the DTO comes from a parameterless
        /// From, with no device call and no log entry.
        /// </summary>
        public GetSonataLCDUpdateResponse GetSonataLCDUpdate()
        {
            lock (SyncObject)
            {
                try
                {
                    // Nothing device-specific is passed, so repeated calls build their DTO from
                    // the same inputs.
                    SonataLCDUpdateDTO sonataLCDUpdateDTO = SonataLCDUpdateDTO.From();

                    return new GetSonataLCDUpdateResponse
                    {
                        SonataLCDUpdateDTO = sonataLCDUpdateDTO
                    };
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetSonataLCDUpdate");
                    return new GetSonataLCDUpdateResponse { ResponseStatus = ResponseStatus.Failure };
                }
            }
        }

        /// <summary>
        /// Reads the ASIC high/low setup into a DFLOW_HIGH_LOW_SETUP and returns it as an
        /// AsicHighLowSetupDTO with the converted status.
        /// </summary>
        public GetAsicHighLowSetupResponse GetAsicHighLowSetup()
        {
            lock (SyncObject)
            {
                try
                {
                    DFLOW_HIGH_LOW_SETUP asicHighLowSetup = new DFLOW_HIGH_LOW_SETUP();
                    // The wrapper writes the setup through ref; logging uses the
                    // MSI_ASIC_GET_HIGH_LOW_SETUP code.
                    int result = OctaveCommWrapper.GetAsicHighLowSetup(m_deviceId, ref asicHighLowSetup);
                    var responseStatus = ConvertResponseStatus(result);
                    AsicHighLowSetupDTO asicHighLowSetupDTO = AsicHighLowSetupDTO.From(asicHighLowSetup);

                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_ASIC_GET_HIGH_LOW_SETUP, asicHighLowSetup, asicHighLowSetupDTO, ConvertResponseStatus(result).ToString());

                    return new GetAsicHighLowSetupResponse
                    {
                        AsicHighLowSetupDTO = asicHighLowSetupDTO,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetAsicHighLowSetup");
                    return new GetAsicHighLowSetupResponse { ResponseStatus = ResponseStatus.Failure };
                }
            }
        }

        /// <summary>
        /// Reads the current pressure value into a PRESSURE_VALUE and returns it as a
        /// PressureValueDTO under the adapter lock.
        /// </summary>
        public GetPressureValueResponse GetPressureValue()
        {
            lock (SyncObject)
            {
                try
                {
                    PRESSURE_VALUE pressure_value = new PRESSURE_VALUE();
                    // As with the other reads, a failing code does not stop the DTO from being
                    // built or the command from being logged; only ResponseStatus marks the
                    // failure.
                    int result = OctaveCommWrapper.GetPressureValue(m_deviceId, ref pressure_value);
                    var responseStatus = ConvertResponseStatus(result);
                    PressureValueDTO pressureValueDTO = PressureValueDTO.From(pressure_value);

                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GET_PRESSURE, pressure_value, pressureValueDTO, ConvertResponseStatus(result).ToString());

                    return new GetPressureValueResponse
                    {
                        PressureValueDTO = pressureValueDTO,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetPressureValue");
                    return new GetPressureValueResponse { ResponseStatus = ResponseStatus.Failure };
                }
            }
        }

        /// <summary>
        /// Reads the flow display filter setting into a FLOW_DISP_FILTER and maps it to a
        /// FlowDisplayFilterDTO, logged under MSI_GET_FLOW_DISP_FILTER.
        /// </summary>
        public GetFlowDisplayFilterResponse GetFlowDisplayFilter()
        {
            lock (SyncObject)
            {
                try
                {
                    FLOW_DISP_FILTER flowDispFilter = new FLOW_DISP_FILTER();
                    // The wrapper fills the filter struct through ref; its return code is the only
                    // status source.
                    int result = OctaveCommWrapper.GetFlowDisplayFilter(m_deviceId, ref flowDispFilter);
                    var responseStatus = ConvertResponseStatus(result);
                    FlowDisplayFilterDTO flowDisplayFilterDTO = FlowDisplayFilterDTO.From(flowDispFilter);

                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GET_FLOW_DISP_FILTER, flowDispFilter, flowDisplayFilterDTO, ConvertResponseStatus(result).ToString());

                    return new GetFlowDisplayFilterResponse
                    {
                        FlowDisplayFilterDTO = flowDisplayFilterDTO,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetFlowDisplayFilter");
                    return new GetFlowDisplayFilterResponse { ResponseStatus = ResponseStatus.Failure };
                }
            }
        }

        /// <summary>
        /// Reads the pressure sensor configuration and returns it as a PressureSensorCfgDTO. It is
        /// a separate command from GetPressureValue, which reads the measured value.
        /// </summary>
        public GetPressureConfigResponse GetPressureConfiguration()
        {
            lock (SyncObject)
            {
                try
                {
                    PRESSURE_SENSOR_CONFIG pressure_sensor_cfg = new PRESSURE_SENSOR_CONFIG();
                    // Uses GetPressureSensorConfig on the wrapper, with the struct filled through
                    // ref and the result converted afterwards.
                    int result = OctaveCommWrapper.GetPressureSensorConfig(m_deviceId, ref pressure_sensor_cfg);
                    var responseStatus = ConvertResponseStatus(result);
                    PressureSensorCfgDTO pressureSensorCfgDTO = PressureSensorCfgDTO.From(pressure_sensor_cfg);

                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GET_PRESSURE_CONFIG, pressure_sensor_cfg, pressureSensorCfgDTO, ConvertResponseStatus(result).ToString());

                    return new GetPressureConfigResponse
                    {
                        PressureSensorCfgDTO = pressureSensorCfgDTO,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetPressureConfiguration");
                    return new GetPressureConfigResponse { ResponseStatus = ResponseStatus.Failure };
                }
            }
        }

        /// <summary>
        /// Reads the wireless M-Bus configuration into a WMBUS_CONFIGURATION and returns it as a
        /// WmbusCfgDTO with the converted status.
        /// </summary>
        public GetWmbusConfigResponse GetWmbusConfiguration()
        {
            lock (SyncObject)
            {
                try
                {
                    WMBUS_CONFIGURATION wmbus_configuration = new WMBUS_CONFIGURATION();
                    int result = OctaveCommWrapper.GetWMbusConfig(m_deviceId, ref wmbus_configuration);
                    var responseStatus = ConvertResponseStatus(result);
                    WmbusCfgDTO wmbusCfgDTO = WmbusCfgDTO.From(wmbus_configuration);

                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GET_MBUS_ALARMS_PARAM, wmbus_configuration, wmbusCfgDTO, ConvertResponseStatus(result).ToString());

                    return new GetWmbusConfigResponse
                    {
                        WmbusCfgDTO = wmbusCfgDTO,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetWmbusConfiguration");
                    return new GetWmbusConfigResponse { ResponseStatus = ResponseStatus.Failure };
                }
            }
        }

        /// <summary>
        /// Reads the wireless M-Bus info block into a WMBUS_INFO and returns it as a WmbusInfoDTO,
        /// logged under MSI_WMBUS_GET_INFO.
        /// </summary>
        public GetWmbusInfoResponse GetWmbusInfo()
        {
            lock (SyncObject)
            {
                try
                {
                    WMBUS_INFO wmbus_info = new WMBUS_INFO();
                    // GetWMbusInfo is a separate wrapper call from GetWMbusConfig; each fills its
                    // own struct type.
                    int result = OctaveCommWrapper.GetWMbusInfo(m_deviceId, ref wmbus_info);
                    var responseStatus = ConvertResponseStatus(result);
                    WmbusInfoDTO wmbusInfoDTO = WmbusInfoDTO.From(wmbus_info);

                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_WMBUS_GET_INFO, wmbus_info, wmbusInfoDTO, ConvertResponseStatus(result).ToString());

                    return new GetWmbusInfoResponse
                    {
                        WmbusInfoDTO = wmbusInfoDTO,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetWmbusInfo");
                    return new GetWmbusInfoResponse { ResponseStatus = ResponseStatus.Failure };
                }
            }
        }

        /// <summary>
        /// Reads the device's test-mode state into a TEST_MODE and returns it as a TestModeDTO with
        /// the converted status.
        /// </summary>
        public GetTestModeResponse GetTestMode()
        {
            lock (SyncObject)
            {
                try
                {
                    TEST_MODE test_mode = new TEST_MODE();
                    // The test-mode struct is filled through ref, and the DTO mapping follows
                    // whatever the wrapper returned.
                    int result = OctaveCommWrapper.GetTestMode(m_deviceId, ref test_mode);
                    var responseStatus = ConvertResponseStatus(result);
                    TestModeDTO testModeDTO = TestModeDTO.From(test_mode);

                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GET_TEST_MODE, test_mode, testModeDTO, ConvertResponseStatus(result).ToString());

                    return new GetTestModeResponse
                    {
                        TestModeDTO = testModeDTO,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetTestMode");
                    return new GetTestModeResponse { ResponseStatus = ResponseStatus.Failure };
                }
            }
        }

        /// <summary>
        /// Reads the advanced pulse parameters through GetPulseAdvancedParameters and returns them
        /// as a PulseParAdvDTO.
        /// </summary>
        public GetPulseParametersAdvResponse GetPulseParametersAdv()
        {
            lock (SyncObject)
            {
                try
                {
                    PULSE_PAR_ADV pulse_par_adv = new PULSE_PAR_ADV();
                    int result = OctaveCommWrapper.GetPulseAdvancedParameters(m_deviceId, ref pulse_par_adv);
                    var responseStatus = ConvertResponseStatus(result);
                    PulseParAdvDTO pulseParAdvDTO = PulseParAdvDTO.From(pulse_par_adv);

                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GETPULSEPAR, pulse_par_adv, pulseParAdvDTO, ConvertResponseStatus(result).ToString());

                    return new GetPulseParametersAdvResponse
                    {
                        PulseParAdvDTO = pulseParAdvDTO,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetPulseParametersAdv");
                    return new GetPulseParametersAdvResponse { ResponseStatus = ResponseStatus.Failure };
                }
            }
        }

        /// <summary>
        /// Reads the ASIC type into an ASIC_TYPE and returns it as an AsicTypeDTO, logged under
        /// MSI_GET_ASIC_TYPE.
        /// </summary>
        public GetAsicTypeResponse GetAsicType()
        {
            lock (SyncObject)
            {
                try
                {
                    ASIC_TYPE asic_type = new ASIC_TYPE();
                    // The wrapper method is GetASICType; it fills the struct through ref, and its
                    // code becomes ResponseStatus and the logged status text.
                    int result = OctaveCommWrapper.GetASICType(m_deviceId, ref asic_type);
                    var responseStatus = ConvertResponseStatus(result);
                    AsicTypeDTO asicTypeDTO = AsicTypeDTO.From(asic_type);

                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GET_ASIC_TYPE, asic_type, asicTypeDTO, ConvertResponseStatus(result).ToString());

                    return new GetAsicTypeResponse
                    {
                        AsicTypeDTO = asicTypeDTO,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetAsicType");
                    return new GetAsicTypeResponse { ResponseStatus = ResponseStatus.Failure };
                }
            }
        }
    }
}

/*
 * Reads meter state through the native wrapper, with one method per read command, and returns each
 * result as a response that pairs a DTO with a status. Every method takes the same path under the
 * shared SyncObject lock: it builds a wrapper struct, passes it by ref with m_deviceId to the
 * wrapper call, turns the integer return into a ResponseStatus, converts the struct into a DTO,
 * logs the command with both forms, and returns. Any exception in those steps goes to OnException
 * with the method's name and yields a Failure response with no DTO set. The ASIC memory and
 * register reads differ in one way: they seed the struct from a caller-supplied DTO instead of a
 * default one.
 */
using Octave.Communication.OctaveComm.Adapter;
using System;
namespace Octave.Communication.OctaveComm.Adapter
{
    partial class MeterCommAdapter
    {
        /// <summary>
        /// Reads the display properties and sets the pattern that the other reads in this class
        /// repeat, so a change to the status, logging or catch handling here usually has to be
        /// mirrored in each of them.
        /// </summary>
        public Responses.GetDisplayPropertiesResponse GetDisplayProperties()
        {
            // The lock covers the native call, the conversion and the logging together, so threads
            // sharing this adapter cannot interleave commands for m_deviceId; a slow device reply
            // holds up every other call locking the same SyncObject until it returns.
            lock (SyncObject)
            {
                try
                {
                    // A default-constructed struct goes in, and the wrapper fills it through ref,
                    // so its fields hold device data only once the call has written them.
                    Wrapper.Structs.DISPL_PROP pDispProp = new Wrapper.Structs.DISPL_PROP();
                    // The integer result is the only success signal; the method does not stop on a
                    // bad code but still converts and logs.
                    int cmdRet = Wrapper.OctaveCommWrapper.VELMERA_GetDisplayProperties(m_deviceId, ref pDispProp);
                    Responses.ResponseStatus responseStatus = ConvertResponseStatus(cmdRet);
                    // The DTO is built whatever the status, so after a failed command it reflects
                    // the struct as the wrapper left it, possibly still default values; callers
                    // need to check ResponseStatus before using it.
                    DataTypes.DisplayPropertiesDTO DisplayPropertiesDTO = DataTypes.DisplayPropertiesDTO.From(pDispProp);

                    // ConvertResponseStatus is called a second time on the same cmdRet to get the
                    // log text, and the raw struct is logged beside the DTO so both forms can be
                    // compared.
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GETDISPLAYPROP, pDispProp, DisplayPropertiesDTO, ConvertResponseStatus(cmdRet).ToString());
                    return new Responses.GetDisplayPropertiesResponse()
                    {
                        DisplayPropertiesDTO = DisplayPropertiesDTO,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception exception)
                {
                    // Exceptions from the wrapper, From or LogDeviceCommand all land here, so even
                    // a logging failure turns a completed device read into Failure; the string
                    // names the method for OnException.
                    OnException(exception, "GetDisplayProperties");
                    // Only ResponseStatus is set, so DisplayPropertiesDTO keeps its default value
                    // in this response.
                    return new Responses.GetDisplayPropertiesResponse() { ResponseStatus = Responses.ResponseStatus.Failure };
                }
            }

        }
        /// <summary>
        /// Reads the communication timeout with the same lock, status, convert, log and catch steps
        /// as GetDisplayProperties.
        /// </summary>
        public Responses.GetCommTimeoutResponse GetCommTimeout()
        {
            lock (SyncObject)
            {
                try
                {
                    Wrapper.Structs.COMM_TIMEOUT pCommTO = new Wrapper.Structs.COMM_TIMEOUT();
                    // The wrapper entry point is spelled GetCommTimeOut and is logged as
                    // MSI_GETCOMMTO; the struct type, wrapper call and command constant must stay
                    // paired if any of them changes.
                    int cmdRet = Wrapper.OctaveCommWrapper.VELMERA_GetCommTimeOut(m_deviceId, ref pCommTO);
                    Responses.ResponseStatus responseStatus = ConvertResponseStatus(cmdRet);
                    // The DTO comes from the struct even when responseStatus is not a success.
                    DataTypes.CommunicationTimeoutDTO CommTimeoutDTO = DataTypes.CommunicationTimeoutDTO.From(pCommTO);

                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GETCOMMTO, pCommTO, CommTimeoutDTO, ConvertResponseStatus(cmdRet).ToString());
                    return new Responses.GetCommTimeoutResponse()
                    {
                        CommTimeoutDTO = CommTimeoutDTO,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception exception)
                {
                    // On an exception the caller gets Failure with CommTimeoutDTO unset, and the
                    // failure detail goes only to OnException.
                    OnException(exception, "GetCommTimeout");
                    return new Responses.GetCommTimeoutResponse() { ResponseStatus = Responses.ResponseStatus.Failure };
                }
            }
        }
        /// <summary>
        /// Reads the meter identity into a DEV_ID struct and follows the shared read sequence.
        /// </summary>
        public Responses.GetMeterIDInfoResponse GetMeterIDInfo()
        {
            lock (SyncObject)
            {
                try
                {
                    Wrapper.Structs.DEV_ID pDevID = new Wrapper.Structs.DEV_ID();
                    // m_deviceId picks the device for this adapter; the same field is passed to
                    // every wrapper call in this class.
                    int cmdRet = Wrapper.OctaveCommWrapper.VELMERA_GetMeterIDInfo(m_deviceId, ref pDevID);
                    Responses.ResponseStatus responseStatus = ConvertResponseStatus(cmdRet);
                    // The struct is converted after the status is computed but regardless of it,
                    // so a failed read still yields a DeviceIDDTO built from whatever the struct
                    // holds.
                    DataTypes.DeviceIDDTO deviceIDDTO = DataTypes.DeviceIDDTO.From(pDevID);

                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GETIDINFO, pDevID, deviceIDDTO, ConvertResponseStatus(cmdRet).ToString());
                    return new Responses.GetMeterIDInfoResponse()
                    {
                        DeviceIDDTO = deviceIDDTO,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception exception)
                {
                    // The method name string here has to be updated by hand if the method is
                    // renamed, because it is a literal rather than derived.
                    OnException(exception, "GetMeterIDInfo");
                    return new Responses.GetMeterIDInfoResponse() { ResponseStatus = Responses.ResponseStatus.Failure };
                }
            }
        }
        /// <summary>
        /// Reads the ASIC version into a DEV_VER struct through the shared sequence.
        /// </summary>
        public Responses.GetAsicVersionResponse GetAsicVersion()
        {
            lock (SyncObject)
            {
                try
                {
                    Wrapper.Structs.DEV_VER pDevVer = new Wrapper.Structs.DEV_VER();
                    // A failing native call shows up only in cmdRet; an exception thrown across
                    // the wrapper call is handled by the catch below instead.
                    int cmdRet = Wrapper.OctaveCommWrapper.VELMERA_GetAsicVersion(m_deviceId, ref pDevVer);
                    Responses.ResponseStatus responseStatus = ConvertResponseStatus(cmdRet);
                    DataTypes.DeviceVersionDTO deviceVersionDTO = DataTypes.DeviceVersionDTO.From(pDevVer);

                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GETASICVER, pDevVer, deviceVersionDTO, ConvertResponseStatus(cmdRet).ToString());
                    return new Responses.GetAsicVersionResponse()
                    {
                        DeviceVersionDTO = deviceVersionDTO,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception exception)
                {
                    // Failure from the catch differs from a failed cmdRet: here no DTO is attached
                    // at all, while a bad cmdRet still returns a DTO.
                    OnException(exception, "GetAsicVersion");
                    return new Responses.GetAsicVersionResponse() { ResponseStatus = Responses.ResponseStatus.Failure };
                }
            }
        }
        /// <summary>
        /// Reads the flow alarm settings into a FLOW_ALARM struct; nothing is written to the
        /// device.
        /// </summary>
        public Responses.GetFlowAlarmsResponse GetFlowAlarms()
        {
            lock (SyncObject)
            {
                try
                {
                    Wrapper.Structs.FLOW_ALARM pFlowAlarm = new Wrapper.Structs.FLOW_ALARM();
                    int cmdRet = Wrapper.OctaveCommWrapper.VELMERA_GetFlowAlarms(m_deviceId, ref pFlowAlarm);
                    Responses.ResponseStatus responseStatus = ConvertResponseStatus(cmdRet);
                    // The DTO is built from the struct after the call, so it carries what the
                    // wrapper wrote into pFlowAlarm.
                    DataTypes.FlowAlarmDTO flowAlarmDTO = DataTypes.FlowAlarmDTO.From(pFlowAlarm);

                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GETFLOWALR, pFlowAlarm, flowAlarmDTO, ConvertResponseStatus(cmdRet).ToString());
                    return new Responses.GetFlowAlarmsResponse()
                    {
                        FlowAlarmDTO = flowAlarmDTO,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception exception)
                {
                    // The catch ends the read; no retry is made, so a caller wanting one must call
                    // again after the lock is released.
                    OnException(exception, "GetFlowAlarms");
                    return new Responses.GetFlowAlarmsResponse() { ResponseStatus = Responses.ResponseStatus.Failure };
                }
            }
        }
        /// <summary>
        /// Reads the flow limits into a FLOW_LIMIT struct with the same status and logging handling
        /// as the other reads.
        /// </summary>
        public Responses.GetFlowLimitsResponse GetFlowLimits()
        {
            lock (SyncObject)
            {
                try
                {
                    Wrapper.Structs.FLOW_LIMIT pFlowLimits = new Wrapper.Structs.FLOW_LIMIT();
                    int cmdRet = Wrapper.OctaveCommWrapper.VELMERA_GetFlowLimits(m_deviceId, ref pFlowLimits);
                    Responses.ResponseStatus responseStatus = ConvertResponseStatus(cmdRet);
                    DataTypes.FlowLimitDTO flowLimitDTO = DataTypes.FlowLimitDTO.From(pFlowLimits);

                    // Each read logs its own command constant, here MSI_GETFLOWLIM, together with
                    // the struct and the DTO.
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GETFLOWLIM, pFlowLimits, flowLimitDTO, ConvertResponseStatus(cmdRet).ToString());
                    return new Responses.GetFlowLimitsResponse()
                    {
                        FlowLimitDTO = flowLimitDTO,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception exception)
                {
                    OnException(exception, "GetFlowLimits");
                    return new Responses.GetFlowLimitsResponse() { ResponseStatus = Responses.ResponseStatus.Failure };
                }
            }
        }
        /// <summary>
        /// Reads the geometry measurement into a GEOMETRY struct and returns it as a GeometryDTO.
        /// </summary>
        public Responses.GetGeometryMeasurementResponse GetGeometryMeasurement()
        {
            lock (SyncObject)
            {
                try
                {
                    Wrapper.Structs.GEOMETRY pGeometry = new Wrapper.Structs.GEOMETRY();
                    int cmdRet = Wrapper.OctaveCommWrapper.VELMERA_GetGeometryMeasurement(m_deviceId, ref pGeometry);
                    Responses.ResponseStatus responseStatus = ConvertResponseStatus(cmdRet);
                    DataTypes.GeometryDTO geometryDTO = DataTypes.GeometryDTO.From(pGeometry);

                    // The logged command constant, MSI_GET_GEOMETRY, differs in form from the
                    // other constants, so searches of the log should use it as written.
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GET_GEOMETRY, pGeometry, geometryDTO, ConvertResponseStatus(cmdRet).ToString());
                    return new Responses.GetGeometryMeasurementResponse()
                    {
                        GeometryDTO = geometryDTO,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception exception)
                {
                    OnException(exception, "GetGeometryMeasurement");
                    return new Responses.GetGeometryMeasurementResponse() { ResponseStatus = Responses.ResponseStatus.Failure };
                }
            }
        }
        /// <summary>
        /// Reads the system ticks into a SYS_TICKS struct through the shared sequence.
        /// </summary>
        public Responses.GetSystemTicksResponse GetSystemTicks()
        {
            lock (SyncObject)
            {
                try
                {
                    Wrapper.Structs.SYS_TICKS pSystemTicks = new Wrapper.Structs.SYS_TICKS();
                    // The wrapper entry point is named GetSystemTick in the singular, unlike the
                    // method.
                    int cmdRet = Wrapper.OctaveCommWrapper.VELMERA_GetSystemTick(m_deviceId, ref pSystemTicks);
                    Responses.ResponseStatus responseStatus = ConvertResponseStatus(cmdRet);
                    DataTypes.SystemTicksDTO systemTicksDTO = DataTypes.SystemTicksDTO.From(pSystemTicks);

                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GETSYSTICK, pSystemTicks, systemTicksDTO, ConvertResponseStatus(cmdRet).ToString());
                    return new Responses.GetSystemTicksResponse()
                    {
                        SystemTicksDTO = systemTicksDTO,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception exception)
                {
                    // The literal passed to OnException matches the C# method name, not the
                    // wrapper entry point.
                    OnException(exception, "GetSystemTicks");
                    return new Responses.GetSystemTicksResponse() { ResponseStatus = Responses.ResponseStatus.Failure };
                }
            }
        }
        /// <summary>
        /// Reads the simulation parameters. The wrapper entry point here has no VELMERA_ prefix,
        /// but the status and log handling match the others.
        /// </summary>
        public Responses.GetSimulationParametersResponse GetSimulationParameters()
        {
            lock (SyncObject)
            {
                try
                {
                    Wrapper.Structs.SIMULATOR_PARAM pSimParam = new Wrapper.Structs.SIMULATOR_PARAM();
                    int cmdRet = Wrapper.OctaveCommWrapper.GetSimulationParams(m_deviceId, ref pSimParam);
                    Responses.ResponseStatus responseStatus = ConvertResponseStatus(cmdRet);
                    // The result is exposed on the response as SimulationParams, a property name
                    // that differs in pattern from the other responses' DTO properties.
                    DataTypes.SimulationParametersDTO simParams = DataTypes.SimulationParametersDTO.From(pSimParam);

                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GETSIMVAL, pSimParam, simParams, ConvertResponseStatus(cmdRet).ToString());
                    return new Responses.GetSimulationParametersResponse()
                    {
                        SimulationParams = simParams,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception exception)
                {
                    OnException(exception, "GetSimulationParameters");
                    return new Responses.GetSimulationParametersResponse() { ResponseStatus = Responses.ResponseStatus.Failure };
                }
            }
        }
        /// <summary>
        /// Reads the current event type into an OCTAVE_EVENT_TYPE struct and wraps it in a
        /// MeterEventTypeDTO.
        /// </summary>
        public Responses.GetEventTypeResponse GetEventType()
        {
            lock (SyncObject)
            {
                try
                {
                    Wrapper.Structs.OCTAVE_EVENT_TYPE pEvent = new Wrapper.Structs.OCTAVE_EVENT_TYPE();
                    // From here on the wrapper entry points carry no VELMERA_ prefix, but the call
                    // shape with m_deviceId and a ref struct is unchanged.
                    int cmdRet = Wrapper.OctaveCommWrapper.GetEventType(m_deviceId, ref pEvent);
                    Responses.ResponseStatus responseStatus = ConvertResponseStatus(cmdRet);
                    DataTypes.MeterEventTypeDTO eventTypeDTO = DataTypes.MeterEventTypeDTO.From(pEvent);

                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GET_EVENT_TYPE, pEvent, eventTypeDTO, ConvertResponseStatus(cmdRet).ToString());
                    return new Responses.GetEventTypeResponse()
                    {
                        EventTypeDTO = eventTypeDTO,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception exception)
                {
                    // On an exception EventTypeDTO is left unset and only the status reports
                    // Failure.
                    OnException(exception, "GetEventType");
                    return new Responses.GetEventTypeResponse() { ResponseStatus = Responses.ResponseStatus.Failure };
                }
            }
        }
        /// <summary>
        /// Reads the holiday settings into an E_HOLIDAY struct through the shared sequence.
        /// </summary>
        public Responses.GetHolidayResponse GetHoliday()
        {
            lock (SyncObject)
            {
                try
                {
                    Wrapper.Structs.E_HOLIDAY pHoliday = new Wrapper.Structs.E_HOLIDAY();
                    int cmdRet = Wrapper.OctaveCommWrapper.GetHoliday(m_deviceId, ref pHoliday);
                    Responses.ResponseStatus responseStatus = ConvertResponseStatus(cmdRet);
                    DataTypes.HolidayDTO HolidayDTO = DataTypes.HolidayDTO.From(pHoliday);

                    // This read is logged under MSI_GETSHABAT rather than a constant named after
                    // the method, so log searches for holiday reads must use that constant.
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GETSHABAT, pHoliday, HolidayDTO, ConvertResponseStatus(cmdRet).ToString());
                    return new Responses.GetHolidayResponse()
                    {
                        HolidayDTO = HolidayDTO,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception exception)
                {
                    OnException(exception, "GetHoliday");
                    return new Responses.GetHolidayResponse() { ResponseStatus = Responses.ResponseStatus.Failure };
                }
            }
        }
        /// <summary>
        /// Reads the security configuration into a SECURITY_CONFIG struct and returns it as a
        /// SecurityConfigurationDTO.
        /// </summary>
        public Responses.GetSecurityConfigResponse GetSecurityConfig()
        {
            lock (SyncObject)
            {
                try
                {
                    Wrapper.Structs.SECURITY_CONFIG pSecurityConfig = new Wrapper.Structs.SECURITY_CONFIG();
                    int cmdRet = Wrapper.OctaveCommWrapper.GetSecurityConfig(m_deviceId, ref pSecurityConfig);
                    Responses.ResponseStatus responseStatus = ConvertResponseStatus(cmdRet);
                    DataTypes.SecurityConfigurationDTO SecurityConfig = DataTypes.SecurityConfigurationDTO.From(pSecurityConfig);

                    // Both the raw struct and the DTO are handed to LogDeviceCommand, so whatever
                    // the DTO exposes is also what reaches the log.
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GETSECURITYCFG, pSecurityConfig, SecurityConfig, ConvertResponseStatus(cmdRet).ToString());
                    return new Responses.GetSecurityConfigResponse()
                    {
                        SecurityConfig = SecurityConfig,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception exception)
                {
                    OnException(exception, "GetSecurityConfig");
                    return new Responses.GetSecurityConfigResponse() { ResponseStatus = Responses.ResponseStatus.Failure };
                }
            }
        }

        /// <summary>
        /// Reads ASIC memory and is one of the two reads that take an input DTO; the caller
        /// describes the request in pDFlowAsicMemoryDTO, and the filled result comes back in a new
        /// response.
        /// </summary>
        public Responses.GetDFlowAsicMemoryResponse GetDFlowAsicMemory(DataTypes.DFlowAsicMemoryDTO pDFlowAsicMemoryDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    // ToStruct turns the request DTO into the wrapper struct, so its fields go
                    // into the call; a null argument throws here, is caught below, and returns
                    // Failure without touching the device.
                    Wrapper.Structs.DFLOW_ASIC_MEM pDflowAsicMem = pDFlowAsicMemoryDTO.ToStruct();
                    // The same struct serves as the request and as the reply buffer, since the
                    // wrapper reads it and writes it back through ref.
                    int cmdRet = Wrapper.OctaveCommWrapper.GetDFlowAsicMemory(m_deviceId, ref pDflowAsicMem);
                    Responses.ResponseStatus responseStatus = ConvertResponseStatus(cmdRet);
                    // The result is read from the response's DFlowAsicMem, which From builds from
                    // the struct after the call, not from the argument passed in.
                    DataTypes.DFlowAsicMemoryDTO DFlowAsicMemoryDTO = DataTypes.DFlowAsicMemoryDTO.From(pDflowAsicMem);

                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GET_ASIC_MEM, pDflowAsicMem, DFlowAsicMemoryDTO, ConvertResponseStatus(cmdRet).ToString());
                    return new Responses.GetDFlowAsicMemoryResponse()
                    {
                        DFlowAsicMem = DFlowAsicMemoryDTO,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception exception)
                {
                    // Exceptions from ToStruct are reported here along with device errors, all
                    // under the same method name.
                    OnException(exception, "GetDFlowAsicMemory");
                    return new Responses.GetDFlowAsicMemoryResponse() { ResponseStatus = Responses.ResponseStatus.Failure };
                }
            }
        }
        /// <summary>
        /// Reads an ASIC register; like the memory read, it sends the caller's request fields in
        /// through the struct and returns the filled result.
        /// </summary>
        public Responses.GetDFlowAsicRegisterResponse GetDFlowAsicRegister(DataTypes.DFlowAsicRegisterDTO pDFlowAsicRegisterDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    // A null pDFlowAsicRegisterDTO fails at this conversion, goes to the catch,
                    // and yields Failure before any wrapper call is made.
                    Wrapper.Structs.DFLOW_ASIC_REG pDFlowAsicReg = pDFlowAsicRegisterDTO.ToStruct();
                    int cmdRet = Wrapper.OctaveCommWrapper.GetDFlowAsicRegister(m_deviceId, ref pDFlowAsicReg);
                    Responses.ResponseStatus responseStatus = ConvertResponseStatus(cmdRet);
                    // The response's DFlowAsicReg is built from the struct after the wrapper has
                    // written it, so it can differ from the request the caller passed.
                    DataTypes.DFlowAsicRegisterDTO DFlowAsicRegisterDTO = DataTypes.DFlowAsicRegisterDTO.From(pDFlowAsicReg);

                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GET_ASIC_REG, pDFlowAsicReg, DFlowAsicRegisterDTO, ConvertResponseStatus(cmdRet).ToString());
                    return new Responses.GetDFlowAsicRegisterResponse()
                    {
                        DFlowAsicReg = DFlowAsicRegisterDTO,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception exception)
                {
                    OnException(exception, "GetDFlowAsicRegister");
                    return new Responses.GetDFlowAsicRegisterResponse() { ResponseStatus = Responses.ResponseStatus.Failure };
                }
            }
        }
        /// <summary>
        /// Reads the encoder mode into an ENCODER_MODE struct through the shared sequence.
        /// </summary>
        public Responses.GetEncoderModeResponse GetEncoderMode()
        {
            lock (SyncObject)
            {
                try
                {
                    Wrapper.Structs.ENCODER_MODE pEncoderMode = new Wrapper.Structs.ENCODER_MODE();
                    int cmdRet = Wrapper.OctaveCommWrapper.GetEncoderMode(m_deviceId, ref pEncoderMode);
                    Responses.ResponseStatus responseStatus = ConvertResponseStatus(cmdRet);
                    DataTypes.EncoderModeDTO EncoderModeDTO = DataTypes.EncoderModeDTO.From(pEncoderMode);

                    // Encoder reads are logged under the MSI_GETSENSUS* constants rather than
                    // constants named after the method.
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GETSENSUSMODE, pEncoderMode, EncoderModeDTO, ConvertResponseStatus(cmdRet).ToString());
                    return new Responses.GetEncoderModeResponse()
                    {
                        EncoderModeDTO = EncoderModeDTO,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception exception)
                {
                    OnException(exception, "GetEncoderMode");
                    return new Responses.GetEncoderModeResponse() { ResponseStatus = Responses.ResponseStatus.Failure };
                }
            }
        }
        /// <summary>
        /// Reads the encoder configuration into an ENCODER_CONFIG struct and returns it as an
        /// EncoderConfigurationDTO.
        /// </summary>
        public Responses.GetEncoderConfigResponse GetEncoderConfig()
        {
            lock (SyncObject)
            {
                try
                {
                    Wrapper.Structs.ENCODER_CONFIG pEncoderConfig = new Wrapper.Structs.ENCODER_CONFIG();
                    int cmdRet = Wrapper.OctaveCommWrapper.GetEncoderConfig(m_deviceId, ref pEncoderConfig);
                    Responses.ResponseStatus responseStatus = ConvertResponseStatus(cmdRet);
                    DataTypes.EncoderConfigurationDTO EncoderConfig = DataTypes.EncoderConfigurationDTO.From(pEncoderConfig);

                    // The log entry uses MSI_GETSENSUSCFG, the configuration member of the same
                    // constant family as the encoder mode read.
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GETSENSUSCFG, pEncoderConfig, EncoderConfig, ConvertResponseStatus(cmdRet).ToString());
                    return new Responses.GetEncoderConfigResponse()
                    {
                        EncoderConfig = EncoderConfig,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception exception)
                {
                    OnException(exception, "GetEncoderConfig");
                    return new Responses.GetEncoderConfigResponse() { ResponseStatus = Responses.ResponseStatus.Failure };
                }
            }
        }
        /// <summary>
        /// Reads the encoder parameters; the method, response type and DTO use different spellings
        /// (Params and Parameters), so match each by its own name when editing.
        /// </summary>
        public Responses.GetEncoderParametersResponse GetEncoderParams()
        {
            lock (SyncObject)
            {
                try
                {
                    Wrapper.Structs.ENCODER_PARAM pEncoderParam = new Wrapper.Structs.ENCODER_PARAM();
                    int cmdRet = Wrapper.OctaveCommWrapper.GetEncoderParams(m_deviceId, ref pEncoderParam);
                    Responses.ResponseStatus responseStatus = ConvertResponseStatus(cmdRet);
                    DataTypes.EncoderParametersDTO EncoderParams = DataTypes.EncoderParametersDTO.From(pEncoderParam);

                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GETSENSUSPAR, pEncoderParam, EncoderParams, ConvertResponseStatus(cmdRet).ToString());
                    return new Responses.GetEncoderParametersResponse()
                    {
                        EncoderParams = EncoderParams,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception exception)
                {
                    // The literal is the method name GetEncoderParams, not the response type name.
                    OnException(exception, "GetEncoderParams");
                    return new Responses.GetEncoderParametersResponse() { ResponseStatus = Responses.ResponseStatus.Failure };
                }
            }
        }
        /// <summary>
        /// Reads the volume totalizer into a VOLUME_TOTALIZER struct through the shared sequence.
        /// </summary>
        public Responses.GetVolumeTotalizerResponse GetVolumeTotalizer()
        {
            lock (SyncObject)
            {
                try
                {
                    Wrapper.Structs.VOLUME_TOTALIZER pVolume = new Wrapper.Structs.VOLUME_TOTALIZER();
                    int cmdRet = Wrapper.OctaveCommWrapper.GetVolumeTotalizer(m_deviceId, ref pVolume);
                    Responses.ResponseStatus responseStatus = ConvertResponseStatus(cmdRet);
                    DataTypes.VolumeTotalizerDTO VolumeTotalizerDTO = DataTypes.VolumeTotalizerDTO.From(pVolume);

                    // The totalizer read is logged as MSI_GETVOLUME along with the raw struct and
                    // its DTO.
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GETVOLUME, pVolume, VolumeTotalizerDTO, ConvertResponseStatus(cmdRet).ToString());
                    return new Responses.GetVolumeTotalizerResponse()
                    {
                        VolumeTotalizerDTO = VolumeTotalizerDTO,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception exception)
                {
                    OnException(exception, "GetVolumeTotalizer");
                    return new Responses.GetVolumeTotalizerResponse() { ResponseStatus = Responses.ResponseStatus.Failure };
                }
            }
        }
        /// <summary>
        /// Reads the totalizer backup into an ACC_PARAM_TO_SAV struct and returns it as a
        /// VolumeTotalizerBackupDTO.
        /// </summary>
        public Responses.GetVolumeTotalizerBackupResponse GetVolumeTotalizerBackup()
        {
            lock (SyncObject)
            {
                try
                {
                    Wrapper.Structs.ACC_PARAM_TO_SAV pAccParam = new Wrapper.Structs.ACC_PARAM_TO_SAV();
                    int cmdRet = Wrapper.OctaveCommWrapper.GetVolumeTotalizerBackup(m_deviceId, ref pAccParam);
                    Responses.ResponseStatus responseStatus = ConvertResponseStatus(cmdRet);
                    DataTypes.VolumeTotalizerBackupDTO VolumeTotalizerBackupDTO = DataTypes.VolumeTotalizerBackupDTO.From(pAccParam);

                    // This read is logged under MSI_GET_LAST_ACCUM_RST_VAL; the struct, wrapper
                    // call and constant need to stay together if any of them is renamed.
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GET_LAST_ACCUM_RST_VAL, pAccParam, VolumeTotalizerBackupDTO, ConvertResponseStatus(cmdRet).ToString());
                    return new Responses.GetVolumeTotalizerBackupResponse()
                    {
                        VolumeTotalizerBackupDTO = VolumeTotalizerBackupDTO,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception exception)
                {
                    OnException(exception, "GetVolumeTotalizerBackup");
                    return new Responses.GetVolumeTotalizerBackupResponse() { ResponseStatus = Responses.ResponseStatus.Failure };
                }
            }
        }

        /// <summary>
        /// Reads the battery ADC value into a BATTERY_ADC struct through the shared sequence; the
        /// method name uses Adc while the wrapper call and response type use ADC.
        /// </summary>
        public Responses.GetBatteryADCResponse GetBatteryAdc()
        {
            lock (SyncObject)
            {
                try
                {
                    Wrapper.Structs.BATTERY_ADC pBatteryADC = new Wrapper.Structs.BATTERY_ADC();
                    int cmdRet = Wrapper.OctaveCommWrapper.GetBatteryADC(m_deviceId, ref pBatteryADC);
                    Responses.ResponseStatus responseStatus = ConvertResponseStatus(cmdRet);
                    DataTypes.BatteryAdcDTO batteryAdcDTO = DataTypes.BatteryAdcDTO.From(pBatteryADC);

                    // As in every read here, the status text is taken from a fresh
                    // ConvertResponseStatus call on the same cmdRet.
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GETBATTERY_ADC, pBatteryADC, batteryAdcDTO, ConvertResponseStatus(cmdRet).ToString());
                    return new Responses.GetBatteryADCResponse()
                    {
                        BatteryAdcDTO = batteryAdcDTO,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception exception)
                {
                    OnException(exception, "GetBatteryAdc");
                    return new Responses.GetBatteryADCResponse() { ResponseStatus = Responses.ResponseStatus.Failure };
                }
            }
        }
        /// <summary>
        /// Reads the encoder pulses into an ENCODER_PULSES struct; unlike the other reads, its
        /// local variable has no p prefix, but the handling is identical.
        /// </summary>
        public Responses.GetEncoderPulsesResponse GetEncoderPulses()
        {
            lock (SyncObject)
            {
                try
                {
                    Wrapper.Structs.ENCODER_PULSES encoderPulses = new Wrapper.Structs.ENCODER_PULSES();
                    int cmdRet = Wrapper.OctaveCommWrapper.GetEncoderPulses(m_deviceId, ref encoderPulses);
                    Responses.ResponseStatus responseStatus = ConvertResponseStatus(cmdRet);
                    DataTypes.EncoderPulsesDTO encoderPulsesDTO = DataTypes.EncoderPulsesDTO.From(encoderPulses);

                    // The pulse read is logged as MSI_GETSENSUSPULSE, within the same constant
                    // family as the other encoder reads.
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GETSENSUSPULSE, encoderPulses, encoderPulsesDTO, ConvertResponseStatus(cmdRet).ToString());
                    return new Responses.GetEncoderPulsesResponse()
                    {
                        EncoderPulsesDTO = encoderPulsesDTO,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception exception)
                {
                    // As in every method here, the catch turns any exception into a Failure
                    // response, so callers never see an exception escape from these reads.
                    OnException(exception, "GetEncoderPulses");
                    return new Responses.GetEncoderPulsesResponse() { ResponseStatus = Responses.ResponseStatus.Failure };
                }
            }
        }

    }
}

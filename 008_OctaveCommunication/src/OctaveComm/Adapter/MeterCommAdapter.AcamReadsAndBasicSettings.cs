/*
 * Wraps native meter calls from OctaveCommWrapper as typed, thread-serialized operations that
 * return response objects instead of raw return codes. Each read builds an empty native struct,
 * passes it by ref with m_deviceId so the native call fills it, converts the integer return code
 * with ConvertResponseStatus, maps the struct to a DTO through its From method, logs most
 * commands, and returns the DTO with the status. Each write runs the reverse path: DTO.ToStruct(),
 * the native setter by ref, usually a log entry, then a GeneralResponse tagged with a
 * MeterCommandType. Every method takes the SyncObject lock, and any exception goes to OnException
 * and comes back as a failure response rather than being thrown to the caller.
 */
using System;
using System.Runtime.InteropServices;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.Communication.OctaveComm.Wrapper;
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter
{
    internal partial class MeterCommAdapter
    {
        /// <summary>
        /// allows to retrieve the device's ACAM registers
        /// </summary>
        /// <returns> an object holding the required data</returns>
        public GetAcamRegistersResponse GetAcamRegisters()
        {
            // The lock is held across the native call, the DTO mapping and the logging. Any other
            // member that locks SyncObject therefore waits until this command has fully finished,
            // so two device commands never overlap through these methods.
            lock (SyncObject)
            {
                try
                {
                    // A default-initialized struct is filled by the native call through the ref
                    // parameter.
                    ACAM_REGS acamRegs = new ACAM_REGS();
                    // The native return code is kept as an int and only interpreted through
                    // ConvertResponseStatus. No branch here depends on its value.
                    var retCode = OctaveCommWrapper.GetACAMRegisters(m_deviceId, ref acamRegs);
                    var responseStatus = ConvertResponseStatus(retCode);
                    // The DTO is built from whatever the struct holds after the call, whatever the
                    // status. Callers must check ResponseStatus before trusting AcamRegistersDTO.
                    AcamRegistersDTO acamRegistersDTO = AcamRegistersDTO.From(acamRegs);
                    // The log receives the command id, the raw native struct, the mapped DTO and
                    // the status as text. ConvertResponseStatus is evaluated a second time here
                    // from the same retCode, so its result matches responseStatus.
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GET_ACAM_REGISTERS, acamRegs, acamRegistersDTO, ConvertResponseStatus(retCode).ToString());
                    GetAcamRegistersResponse getAcamRegistersResponse = new GetAcamRegistersResponse()
                    {
                        AcamRegistersDTO = acamRegistersDTO,
                        ResponseStatus = responseStatus
                    };
                    return getAcamRegistersResponse;
                }
                catch (Exception ex)
                {
                    // The method name is passed to OnException as a literal string, so renaming
                    // the method does not change what is reported.
                    OnException(ex, "GetAcamRegisters");
                    // The failure response sets only ResponseStatus, so the data property keeps
                    // its default and must not be read when the status is Failure.
                    GetAcamRegistersResponse getAcamRegistersResponse = new GetAcamRegistersResponse()
                    {
                        ResponseStatus = ResponseStatus.Failure
                    };
                    return getAcamRegistersResponse;
                }
            }
        }

        public GetAcamAdvConfigResponse GetAcamAdvancedConfiguration()
        {
            lock (SyncObject)
            {
                try
                {
                    // This is the advanced-configuration counterpart of GetAcamRegisters, with the
                    // same flow: the struct is filled by ref, mapped to a DTO regardless of
                    // status, logged and returned together with the status.
                    ACAM_ADV_CNG acamAvdCnfg = new ACAM_ADV_CNG();
                    var retCode = OctaveCommWrapper.GetACAMAdvanceConfig(m_deviceId, ref acamAvdCnfg);
                    var responseStatus = ConvertResponseStatus(retCode);
                    // The mapping runs even when retCode signals an error, so the returned
                    // AcamAdvCnfgDTO is only meaningful when ResponseStatus is Success.
                    AcamAdvCnfgDTO acamAvdCnfgDTO = AcamAdvCnfgDTO.From(acamAvdCnfg);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GET_ACAM_ADV_CNG, acamAvdCnfg, acamAvdCnfgDTO, ConvertResponseStatus(retCode).ToString());
                    GetAcamAdvConfigResponse getAcamAdvConfigResponse = new GetAcamAdvConfigResponse()
                    {
                        AcamAdvCnfgDTO = acamAvdCnfgDTO,
                        ResponseStatus = responseStatus
                    };
                    return getAcamAdvConfigResponse;
                }
                catch (Exception ex)
                {
                    // A thrown exception ends up here. Because of the lock and the catch, the
                    // caller always gets a response object and the lock is released when the lock
                    // block exits.
                    OnException(ex, "GetAcamAdvancedConfiguration");
                    GetAcamAdvConfigResponse getAcamAdvConfigResponse = new GetAcamAdvConfigResponse()
                    {
                        ResponseStatus = ResponseStatus.Failure
                    };
                    return getAcamAdvConfigResponse;
                }
            }
        }

        public GetDebugParamsResponse GetDebugParameters()
        {
            lock (SyncObject)
            {
                try
                {
                    // The extended debug parameters use the same read pattern, with
                    // DEBUG_EXT_PARAMS filled by the native read through ref.
                    DEBUG_EXT_PARAMS extDebugParams = new DEBUG_EXT_PARAMS();
                    var retCode = OctaveCommWrapper.VELMERA_ReadExtDebugParameters(m_deviceId, ref extDebugParams);
                    var responseStatus = ConvertResponseStatus(retCode);
                    DebugExtParamsDTO debugExtParamsDTO = DebugExtParamsDTO.From(extDebugParams);
                    // The logged command id is ReadExtDebugParameters, and the entry carries both
                    // the native struct and its DTO form.
                    LogDeviceCommand(OCTAVE_COMMANDS.ReadExtDebugParameters, extDebugParams, debugExtParamsDTO, ConvertResponseStatus(retCode).ToString());
                    GetDebugParamsResponse getDebugParamsResponse = new GetDebugParamsResponse()
                    {
                        DebugExtParamsDTO = debugExtParamsDTO,
                        ResponseStatus = responseStatus
                    };
                    return getDebugParamsResponse;
                }
                catch (Exception ex)
                {
                    // The failure response carries no DebugExtParamsDTO, so consumers must branch
                    // on ResponseStatus before reading it.
                    OnException(ex, "GetDebugParameters");
                    GetDebugParamsResponse getDebugParamsResponse = new GetDebugParamsResponse()
                    {
                        ResponseStatus = ResponseStatus.Failure
                    };
                    return getDebugParamsResponse;
                }
            }
        }

        /// <summary>
        /// Retrieves the backup parameters
        /// </summary>
        /// <param name="offset"></param>
        /// <param name="count"></param>
        /// <returns> an object containing the data </returns>
        public GetBackupParametersResponse GetBackupParameters(int offset, int count)
        {
            lock (SyncObject)
            {
                try
                {
                    // An unmanaged buffer of count bytes is allocated because the native reader
                    // writes raw bytes through a pointer rather than into a struct. The offset is
                    // passed straight to the device and is not checked here.
                    IntPtr byteArry = Marshal.AllocHGlobal(count);
                    // The native call receives the device id, the start offset, the buffer and its
                    // length. Its return code is converted to a status in the same expression.
                    var responseStatus = ConvertResponseStatus(OctaveCommWrapper.VELMERA_ReadBackupParameters(m_deviceId, offset, byteArry, count));
                    GetBackupParametersResponse getBackupParametersResponse = new GetBackupParametersResponse();
                    getBackupParametersResponse.ResponseStatus = responseStatus;
                    // Bytes are copied out only on Success, so on any other status BackupData
                    // stays unset and the unmanaged buffer contents are discarded.
                    if (getBackupParametersResponse.ResponseStatus == ResponseStatus.Success)
                    {
                        // The managed array is sized to the requested count, not to a length
                        // reported by the device. For example, offset 16 and count 32 yield a
                        // 32-byte array holding whatever the native call placed in those 32 buffer
                        // bytes.
                        getBackupParametersResponse.BackupData = new byte[count];
                        Marshal.Copy(byteArry, getBackupParametersResponse.BackupData, 0, count);
                    }
                    // The free comes after the copy because BackupData is a separate managed copy.
                    // Freeing first would make Marshal.Copy read released memory.
                    Marshal.FreeHGlobal(byteArry);

                    // Unlike the struct reads, this method makes no LogDeviceCommand call.
                    return getBackupParametersResponse;
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetBackupParameters");
                    GetBackupParametersResponse getBackupParametersResponse = new GetBackupParametersResponse()
                    {
                        ResponseStatus = ResponseStatus.Failure
                    };
                    return getBackupParametersResponse;
                }
            }
        }
        /// <summary>
        /// Retrieves an ACAM register's value
        /// </summary>
        /// <param name="pAcamTestRegsDTO">contains the relevant register's address</param>
        /// <returns> an object containing the response's values </returns>
        public GetReadAcamRegisterResponse GetAcamRegister(AcamTestRegsDTO pAcamTestRegsDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    // The caller's DTO supplies the register address. The struct built from it
                    // carries the request in and the register value back out through the same ref
                    // parameter.
                    ACAM_TEST_REGS acamTestRegs = pAcamTestRegsDTO.ToStruct();
                    var retCode = OctaveCommWrapper.ReadACAMRegister(m_deviceId, ref acamTestRegs);
                    var responseStatus = ConvertResponseStatus(retCode);
                    // The returned DTO is rebuilt from the struct after the native call, not
                    // copied from pAcamTestRegsDTO, so it reflects what the device wrote back.
                    AcamTestRegsDTO acamTestRegsDTO = AcamTestRegsDTO.From(acamTestRegs);
                    // This single-register read logs under MSI_GET_ACAM_REGISTERS, the same
                    // command id GetAcamRegisters uses, so log entries for the two are told apart
                    // by their struct and DTO types.
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GET_ACAM_REGISTERS, acamTestRegs, acamTestRegsDTO, ConvertResponseStatus(retCode).ToString());
                    var getAcamRegistersResponse = new GetReadAcamRegisterResponse()
                    {
                        AcamTestRegsDTO = acamTestRegsDTO,
                        ResponseStatus = responseStatus
                    };
                    return getAcamRegistersResponse;
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetAcamRegister");
                    var getAcamRegistersResponse = new GetReadAcamRegisterResponse()
                    {
                        ResponseStatus = ResponseStatus.Failure
                    };
                    return getAcamRegistersResponse;
                }
            }
        }

        /// <summary>
        /// Retrieves the configured Pulse and 4-20 values
        /// </summary>
        /// <returns>contains configured Pulse and 4-20 values</returns>
        public GetPulseAndQ420MResponse GetPulseAndQ420Type()
        {
            lock (SyncObject)
            {
                try
                {
                    // The pulse and 4-20 mA configuration struct is filled by the native getter
                    // and mapped to PulseAnd4_20TypeDTO with the same read-map-log sequence as the
                    // other getters.
                    PULSE_AND_4_20mA_Handler_Type pulseAnd4_20Type = new PULSE_AND_4_20mA_Handler_Type();
                    var retCode = OctaveCommWrapper.GetPulseAnd4_20Type(m_deviceId, ref pulseAnd4_20Type);
                    var responseStatus = ConvertResponseStatus(retCode);
                    PulseAnd4_20TypeDTO pulseAnd4_20TypeDTO = PulseAnd4_20TypeDTO.From(pulseAnd4_20Type);
                    // The log entry uses MSI_PULSE_AND_4_20mA_GET_DATA as its command id.
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_PULSE_AND_4_20mA_GET_DATA, pulseAnd4_20Type, pulseAnd4_20TypeDTO, ConvertResponseStatus(retCode).ToString());
                    var getPulseAndQ420MResponse = new GetPulseAndQ420MResponse()
                    {
                        PulseAnd4_20TypeDTO = pulseAnd4_20TypeDTO,
                        ResponseStatus = responseStatus
                    };
                    return getPulseAndQ420MResponse;
                }
                catch (Exception ex)
                {
                    // The failure path leaves PulseAnd4_20TypeDTO at its default and reports
                    // Failure.
                    OnException(ex, "GetPulseAndQ420Type");
                    var getPulseAndQ420MResponse = new GetPulseAndQ420MResponse()
                    {
                        ResponseStatus = ResponseStatus.Failure
                    };
                    return getPulseAndQ420MResponse;
                }
            }

        }

        /// <summary>
        /// Retrieve the extended encoder interface configured for MSI200MR
        /// </summary>
        /// <returns> configured extended encoder interface</returns>
        public GetEncoderExtInterfaceResponse GetEncoderExtInterface()
        {
            lock (SyncObject)
            {
                try
                {
                    // The extended encoder interface settings are read into NEW_ENCODER_INTERFACE
                    // by ref and converted with EncoderExtInterfaceDTO.From.
                    NEW_ENCODER_INTERFACE encoderInterface = new NEW_ENCODER_INTERFACE();
                    var retCode = OctaveCommWrapper.GetExtendedEncoderInterface(m_deviceId, ref encoderInterface);
                    var responseStatus = ConvertResponseStatus(retCode);
                    // The DTO is produced whether or not the native call succeeded, so
                    // ResponseStatus decides whether it is usable.
                    EncoderExtInterfaceDTO encoderExtInterfaceDTO = EncoderExtInterfaceDTO.From(encoderInterface);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GET_GUI_NEW_ENCODER_INTERFACE, encoderInterface, encoderExtInterfaceDTO, ConvertResponseStatus(retCode).ToString());
                    var getEncoderExtInterfaceResponse = new GetEncoderExtInterfaceResponse()
                    {
                        EncoderExtInterfaceDTO = encoderExtInterfaceDTO,
                        ResponseStatus = responseStatus
                    };
                    return getEncoderExtInterfaceResponse;
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetEncoderExtInterface");
                    var getEncoderExtInterfaceResponse = new GetEncoderExtInterfaceResponse()
                    {
                        ResponseStatus = ResponseStatus.Failure
                    };
                    return getEncoderExtInterfaceResponse;
                }
            }
        }
        /// <summary>
        /// Retrieves the pipe standard type configured for MSI200MR  (asic-lite)
        /// </summary>
        /// <returns> the configured pipe standard type</returns>
        public GetPipeStandardTypeResponse GetPipeStandardType()
        {
            lock (SyncObject)
            {
                try
                {
                    // The pipe standard type is read into PIPE_STANDARD_Type by ref and returned
                    // as PipeStandardTypeDTO alongside the converted status.
                    PIPE_STANDARD_Type pipeStdType = new PIPE_STANDARD_Type();
                    var retCode = OctaveCommWrapper.GetPipeStandardType(m_deviceId, ref pipeStdType);
                    var responseStatus = ConvertResponseStatus(retCode);
                    PipeStandardTypeDTO pipeStandardTypeDTO = PipeStandardTypeDTO.From(pipeStdType);
                    // The log entry uses MSI_GET_GUI_PIPE_STD_TYPE with the native struct and the
                    // DTO.
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GET_GUI_PIPE_STD_TYPE, pipeStdType, pipeStandardTypeDTO, ConvertResponseStatus(retCode).ToString());
                    GetPipeStandardTypeResponse getPipeStandardType = new GetPipeStandardTypeResponse()
                    {
                        PipeStandardTypeDTO = pipeStandardTypeDTO,
                        ResponseStatus = responseStatus
                    };
                    return getPipeStandardType;
                }
                catch (Exception ex)
                {
                    // Exceptions are reported under the literal name "GetPipeStandardType" and
                    // turned into a Failure response.
                    OnException(ex, "GetPipeStandardType");
                    var getPipeStandardType = new GetPipeStandardTypeResponse()
                    {
                        ResponseStatus = ResponseStatus.Failure
                    };
                    return getPipeStandardType;
                }
            }
        }


        #region Set commands
        /// <summary>
        /// sets the fota size
        /// </summary>
        /// <param name="pImageHeaderStoreDTO"></param>
        /// <returns></returns>
        public GeneralResponse SetFotaSize(ImageHeaderStoreDTO pImageHeaderStoreDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    // The DTO is turned into the native image header struct, which is passed by
                    // ref to the size setter.
                    IMAGE_HEADER_STORE imageHeader = pImageHeaderStoreDTO.ToStruct();
                    var retCode = OctaveCommWrapper.SetFotaSize(m_deviceId, ref imageHeader);
                    // The GeneralResponse pairs a fixed command type with the converted status. No
                    // LogDeviceCommand call is made for this command.
                    return new GeneralResponse(MeterCommandType.SetAllegroFotaSize, ConvertResponseStatus(retCode));
                }
                catch (Exception ex)
                {
                    OnException(ex, "SetFotaSize");
                    var asicHighLowSetupResponse = BuildGeneralFailedResponse(MeterCommandType.AsicHighLowSetup);
                    return asicHighLowSetupResponse;
                }
            }
        }
        /// <summary>
        /// sets the fota block
        /// </summary>
        /// <param name="pImagePacketDataDTO"></param>
        /// <returns></returns>
        public GeneralResponse SetAllegroFotaBlock(ImagePacketDataDTO pImagePacketDataDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    // Each call sends one image packet built from the DTO. Ordering and repetition
                    // of packets across calls are left to the caller.
                    IMAGE_PCK_DATA_NFC imagePacketData = pImagePacketDataDTO.ToStruct();
                    var retCode = OctaveCommWrapper.SetFotaBlock(m_deviceId, ref imagePacketData);
                    // Success is reported per block, so a caller sending several blocks has to
                    // check each returned status.
                    return new GeneralResponse(MeterCommandType.SetAllegroFotaBlock, ConvertResponseStatus(retCode));
                }
                catch (Exception ex)
                {
                    OnException(ex, "SetAllegroFotaBlock");
                    var asicHighLowSetupResponse = BuildGeneralFailedResponse(MeterCommandType.AsicHighLowSetup);
                    return asicHighLowSetupResponse;
                }
            }
        }

        public GeneralResponse SetMeterIdInfo(DeviceIDDTO pDeviceIddto)
        {
            lock (SyncObject)
            {
                try
                {
                    // The device identity struct comes from the DTO and is passed by ref to the
                    // native setter.
                    DEV_ID DevData = pDeviceIddto.ToStruct();
                    var retCode = OctaveCommWrapper.VELMERA_SetMeterIDInfo(m_deviceId, ref DevData);
                    // Setters log the input DTO before the native struct, the reverse of the
                    // getters' argument order. The struct is logged as it stands after the native
                    // call.
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SETIDINFO, pDeviceIddto, DevData, ConvertResponseStatus(retCode).ToString());
                    // The command type MeterIDInfo lets callers holding only a GeneralResponse
                    // tell which setting it refers to.
                    return new GeneralResponse(MeterCommandType.MeterIDInfo, ConvertResponseStatus(retCode));
                }
                catch (Exception ex) { OnException(ex, "SetMeterIdInfo"); var meterIdInfoResponse = BuildGeneralFailedResponse(MeterCommandType.MeterIDInfo); return meterIdInfoResponse; }
            }
        }
        public GeneralResponse SetFlowLimits(FlowLimitDTO pFlowLimitDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    // The flow limits DTO is converted to FLOW_LIMIT and sent with the same set,
                    // log and respond sequence as the other setters.
                    FLOW_LIMIT flowLimit = pFlowLimitDTO.ToStruct();
                    var retCode = OctaveCommWrapper.VELMERA_SetFlowLimits(m_deviceId, ref flowLimit);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SETFLOWLIM, pFlowLimitDTO, flowLimit, ConvertResponseStatus(retCode).ToString());
                    return new GeneralResponse(MeterCommandType.FlowLimits, ConvertResponseStatus(retCode));
                }
                catch (Exception ex) { OnException(ex, "SetFlowLimits"); var flowLimitResponse = BuildGeneralFailedResponse(MeterCommandType.FlowLimits); return flowLimitResponse; }
            }
        }
        public GeneralResponse SetFlowAlarms(FlowAlarmDTO pFlowAlarmDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    // The flow alarm thresholds go to the device as FLOW_ALARM by ref. The result
                    // is tagged with the FlowAlarms command type.
                    FLOW_ALARM flowAlarm = pFlowAlarmDTO.ToStruct();
                    var retCode = OctaveCommWrapper.VELMERA_SetFlowAlarms(m_deviceId, ref flowAlarm);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SETFLOWALR, pFlowAlarmDTO, flowAlarm, ConvertResponseStatus(retCode).ToString());
                    return new GeneralResponse(MeterCommandType.FlowAlarms, ConvertResponseStatus(retCode));
                }
                catch (Exception ex) { OnException(ex, "SetFlowAlarms"); var flowAlarmResponse = BuildGeneralFailedResponse(MeterCommandType.FlowAlarms); return flowAlarmResponse; }
            }
        }
        public GeneralResponse SetSystemTicks(SystemTicksDTO pSystemTicksDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    // System tick settings are sent as SYS_TICKS. Failure in either the conversion
                    // or the native call ends in the catch with the SystemTicks command type.
                    SYS_TICKS sysTicks = pSystemTicksDTO.ToStruct();
                    var retCode = OctaveCommWrapper.VELMERA_SetSystemTick(m_deviceId, ref sysTicks);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SETSYSTICK, pSystemTicksDTO, sysTicks, ConvertResponseStatus(retCode).ToString());
                    return new GeneralResponse(MeterCommandType.SystemTicks, ConvertResponseStatus(retCode)); ;
                }
                catch (Exception ex) { OnException(ex, "SetSystemTicks"); var systemTicksResponse = BuildGeneralFailedResponse(MeterCommandType.SystemTicks); return systemTicksResponse; }
            }
        }
        public GeneralResponse SetDisplayProperties(DisplayPropertiesDTO pDisplayPropertiesDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    // Display properties are sent as DISPL_PROP and logged under
                    // MSI_SETDISPLAYPROP.
                    DISPL_PROP displProp = pDisplayPropertiesDTO.ToStruct();
                    var retCode = OctaveCommWrapper.VELMERA_SetDisplayProperties(m_deviceId, ref displProp);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SETDISPLAYPROP, pDisplayPropertiesDTO, displProp, ConvertResponseStatus(retCode).ToString());
                    return new GeneralResponse(MeterCommandType.DisplayProperties, ConvertResponseStatus(retCode));
                }
                catch (Exception ex) { OnException(ex, "SetDisplayProperties"); var setDisplayPropResponse = BuildGeneralFailedResponse(MeterCommandType.General); return setDisplayPropResponse; }
            }
        }
        public GeneralResponse SetCommTimeout(CommunicationTimeoutDTO pCommunicationTimeoutDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    // The communication timeout is sent to the device as COMM_TIMEOUT. It is
                    // logged under MSI_SETCOMMTO and reported as CommTimeout.
                    COMM_TIMEOUT commTimeout = pCommunicationTimeoutDTO.ToStruct();
                    var retCode = OctaveCommWrapper.VELMERA_SetCommTimeOut(m_deviceId, ref commTimeout);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SETCOMMTO, pCommunicationTimeoutDTO, commTimeout, ConvertResponseStatus(retCode).ToString());
                    return new GeneralResponse(MeterCommandType.CommTimeout, ConvertResponseStatus(retCode)); ;
                }
                catch (Exception ex) { OnException(ex, "SetCommTimeout"); var commTimeoutResponse = BuildGeneralFailedResponse(MeterCommandType.CommTimeout); return commTimeoutResponse; }
            }
        }
        public GeneralResponse SetGeometryMeasurement(GeometryDTO pGeometryDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    // Geometry measurement values go out as GEOMETRY and are reported under the
                    // GeometryMeasurement command type.
                    GEOMETRY geometryMeasurement = pGeometryDTO.ToStruct();
                    var retCode = OctaveCommWrapper.VELMERA_SetGeometryMeasurement(m_deviceId, ref geometryMeasurement);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SET_GEOMETRY, pGeometryDTO, geometryMeasurement, ConvertResponseStatus(retCode).ToString());
                    return new GeneralResponse(MeterCommandType.GeometryMeasurement, ConvertResponseStatus(retCode)); ;
                }
                catch (Exception ex) { OnException(ex, "SetGeometryMeasurement"); var setGeometryResponse = BuildGeneralFailedResponse(MeterCommandType.GeometryMeasurement); return setGeometryResponse; }
            }
        }

        public GeneralResponse SetDFlowParameters(AsicConfigurationSetDTO pAsicConfigurationSetDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    // The ASIC configuration DTO becomes ASIC_CONFIG_SET for the native
                    // SetDFlowParameters call. The log uses MSI_SET_ASIC_LITE while the response
                    // uses DFlowParameters.
                    ASIC_CONFIG_SET asicHighLowSettings = pAsicConfigurationSetDTO.ToStruct();
                    var retCode = OctaveCommWrapper.SetDFlowParameters(m_deviceId, ref asicHighLowSettings);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SET_ASIC_LITE, pAsicConfigurationSetDTO, asicHighLowSettings, ConvertResponseStatus(retCode).ToString());
                    return new GeneralResponse(MeterCommandType.DFlowParameters, ConvertResponseStatus(retCode));
                }
                catch (Exception ex) { OnException(ex, "SetDFlowParameters"); var asicHighLowSetupResponse = BuildGeneralFailedResponse(MeterCommandType.DFlowParameters); return asicHighLowSetupResponse; }
            }
        }
        /// <summary>
        /// Used to set the dflow stage time to the device
        /// </summary>
        /// <param name="dflowStageTime">dflowStageTime to set to device</param>
        /// <returns>Retrieves the success or failure response.</returns>
        public GeneralResponse SetDFlowStageTime(FlowStageTimeDTO dflowStageTime)
        {
            lock (SyncObject)
            {
                try
                {
                    // The stage time is passed by value as a single field of the DTO rather than
                    // as a struct, and no log entry is written for this command.
                    int retCode = OctaveCommWrapper.SetDflowStageTime(m_deviceId, dflowStageTime.dflowStageTime);
                    // The response shares the DFlowParameters command type with
                    // SetDFlowParameters, so the command type alone does not distinguish the two
                    // setters.
                    return new GeneralResponse(MeterCommandType.DFlowParameters, ConvertResponseStatus(retCode));
                }
                catch (Exception ex) { OnException(ex, "SetDFlowStageTime"); var setDFlowStageTimeResponse = BuildGeneralFailedResponse(MeterCommandType.DFlowParameters); return setDFlowStageTimeResponse; }
            }
        }
        /// <summary>
        /// Used to get the dflow stage time from the meter.
        /// </summary>
        /// <returns>Retrieves the dflow stage time value.</returns>
        public GetDFlowStageTimeResponse GetDFlowStageTime()
        {
            lock (SyncObject)
            {
                try
                {
                    // The variable starts at 0 and is filled by the native getter through ref. If
                    // the call leaves it unwritten, 0 is what gets reported.
                    ushort dflowStageTime = 0;
                    var retCode = OctaveCommWrapper.GetDflowStageTime(m_deviceId, ref dflowStageTime);
                    // The DTO is built from dflowStageTime whatever the status, so callers must
                    // check ResponseStatus before using the value.
                    return new GetDFlowStageTimeResponse() { FlowStageTimeDTO = new FlowStageTimeDTO() { dflowStageTime = dflowStageTime }, ResponseStatus = ConvertResponseStatus(retCode) };
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetDFlowStageTime");
                    // On an exception the response has no FlowStageTimeDTO, which differs from the
                    // non-success path above where a DTO is still attached.
                    return new GetDFlowStageTimeResponse() { ResponseStatus = ResponseStatus.Failure };
                }
            }
        }
        public GeneralResponse SetCalibrationParameters(CalibrationParametersMCUDTO pCalibrationParametersMcudto)
        {
            lock (SyncObject)
            {
                try
                {
                    // Calibration parameters are converted to CALIB_PARAM_MCU and sent by ref. The
                    // log uses MSI_SETSONARPAR while the response reports CalibrationParameters.
                    CALIB_PARAM_MCU calibSonParMcu = pCalibrationParametersMcudto.ToStruct();
                    var retCode = OctaveCommWrapper.SetCalibParameters(m_deviceId, ref calibSonParMcu);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SETSONARPAR, pCalibrationParametersMcudto, calibSonParMcu, ConvertResponseStatus(retCode).ToString());
                    return new GeneralResponse(MeterCommandType.CalibrationParameters, ConvertResponseStatus(retCode)); ;
                }
                catch (Exception ex) { OnException(ex, "SetCalibrationParameters"); var calibrationParametersResponse = BuildGeneralFailedResponse(MeterCommandType.CalibrationParameters); return calibrationParametersResponse; }
            }
        }
        public GeneralResponse SetTable3Params(Table3ParametersDTO pTable3ParametersDTO)
        {

            lock (SyncObject)
            {
                try
                {
                    // The Table3 parameters are converted to TABLE3_PARAM and passed by ref to the
                    // native setter.
                    TABLE3_PARAM Table3Parame = pTable3ParametersDTO.ToStruct(); 
                    var retCode = OctaveCommWrapper.SetTable3Params(m_deviceId, ref Table3Parame);
                    // The log uses MSI_SETREYSIZE for this command.
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SETREYSIZE, pTable3ParametersDTO, Table3Parame, ConvertResponseStatus(retCode).ToString());
                    return new GeneralResponse(MeterCommandType.Table3Params, ConvertResponseStatus(retCode)); ;
                }
                catch (Exception ex) { OnException(ex, "SetTable3Params"); var setTable3ParametersResponse = BuildGeneralFailedResponse(MeterCommandType.Table3Params); return setTable3ParametersResponse; }
            }
        }
        public GeneralResponse SetTable3ExtendeddParams(Table3ExParametersDTO pTable3ParametersDTO)
        {

            lock (SyncObject)
            {
                try
                {
                    // The extended variant sends TABLE3_EX_PARAM but logs under MSI_SETREYSIZE and
                    // reports Table3Params, the same identifiers as SetTable3Params. Only the
                    // logged struct type separates the two in logs and responses.
                    TABLE3_EX_PARAM Table3Parame = pTable3ParametersDTO.ToStruct();
                    var retCode = OctaveCommWrapper.SetTable3EExtendedParams(m_deviceId, ref Table3Parame);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SETREYSIZE, pTable3ParametersDTO, Table3Parame, ConvertResponseStatus(retCode).ToString());
                    return new GeneralResponse(MeterCommandType.Table3Params, ConvertResponseStatus(retCode)); ;
                }
                catch (Exception ex) { OnException(ex, "SetTable3ExtendeddParams"); var setTable3ParametersResponse = BuildGeneralFailedResponse(MeterCommandType.Table3Params); return setTable3ParametersResponse; }
            }
        }
        public GeneralResponse SetTable3Point(Table3PointDTO pTable3PointDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    // A single Table3 point is converted to TABLE3_POINT and sent. Each call
                    // writes one point, so filling a table takes one call per point.
                    TABLE3_POINT Table3Point = pTable3PointDTO.ToStruct();
                    var retCode = OctaveCommWrapper.SetTable3Point(m_deviceId, ref Table3Point);
                    // Point writes are logged under MSI_SETREYITEM, separate from the
                    // parameter-level MSI_SETREYSIZE entries.
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SETREYITEM, pTable3PointDTO, Table3Point, ConvertResponseStatus(retCode).ToString());
                    return new GeneralResponse(MeterCommandType.Table3Point, ConvertResponseStatus(retCode)); ;
                }
                catch (Exception ex) { OnException(ex, "SetTable3Point"); var table3PointRes = BuildGeneralFailedResponse(MeterCommandType.Table3Point); return table3PointRes; }
            }
        }
        public GeneralResponse SetTable3ExtendedPoint(Table3ExPointDTO pTable3ExPointDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    // The extended point uses TABLE3_EXTENDED_POINT and its own log id and command
                    // type, Table3ExtendedPoint, unlike the extended parameters setter.
                    TABLE3_EXTENDED_POINT Table3Point = pTable3ExPointDTO.ToStruct();
                    var retCode = OctaveCommWrapper.SetTable3ExtendedPoint(m_deviceId, ref Table3Point);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SET_TABLE3_EXTENDED_ITEM, pTable3ExPointDTO, Table3Point, ConvertResponseStatus(retCode).ToString());
                    return new GeneralResponse(MeterCommandType.Table3ExtendedPoint, ConvertResponseStatus(retCode)); ;
                }
                catch (Exception ex) { OnException(ex, "SetTable3ExtendedPoint"); var table3PointRes = BuildGeneralFailedResponse(MeterCommandType.Table3ExtendedPoint); return table3PointRes; }
            }
        }
        public GeneralResponse SetRTCDataTime(RTCDateTimeDTO pRtcDateTimeDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    // The date and time DTO is converted to RTC_DATE_TIME and passed by ref to the
                    // native clock setter.
                    RTC_DATE_TIME helper_date_time = pRtcDateTimeDTO.ToStruct();
                    var retCode = OctaveCommWrapper.SetRTCDataTime(m_deviceId, ref helper_date_time);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SETDATETIME, pRtcDateTimeDTO, helper_date_time, ConvertResponseStatus(retCode).ToString());
                    // Success is reported under the RTCDataTime command type, and the log entry
                    // uses MSI_SETDATETIME.
                    return new GeneralResponse(MeterCommandType.RTCDataTime, ConvertResponseStatus(retCode));
                }
                catch (Exception ex) { OnException(ex, "SetRTCDataTime"); var setRTCDataTimeResponse = BuildGeneralFailedResponse(MeterCommandType.General); return setRTCDataTimeResponse; }
            }
        }
        #endregion
    }
}

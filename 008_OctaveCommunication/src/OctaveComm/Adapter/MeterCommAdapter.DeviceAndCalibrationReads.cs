/*
 * Reads device, LoRa module and calibration settings from the meter, one native exchange per
 * method. Each public read holds SyncObject for its whole exchange, so reads that take the same
 * lock never interleave on m_deviceId. The direct reads fill a zeroed struct through an
 * OctaveCommWrapper call, map the integer status with ConvertResponseStatus, turn the struct into
 * a DTO, log the command and return status and DTO together. The three LoRa reads use a two-step
 * tunnel instead: a 60-byte command goes out with SetTunnelToModule, and the reply is fetched with
 * GetTunnelFromModule and marshalled from the pinned buffer. Any exception is passed to
 * OnException and becomes a Failure response with the DTO left unset.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.DataTypes.Lora;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.Communication.OctaveComm.Wrapper;
using Octave.Communication.OctaveComm.Wrapper.Structs;
using Octave.Communication.OctaveComm.Wrapper.Structs.Lora;
using System;
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Adapter
{
    internal partial class MeterCommAdapter
    {
        #region Methods
        

        /// <summary>
        /// Requests the LoRa OMS parameters with tunnel command bytes 0x01, 0x00. The send status
        /// picks the branch, but on the tunnel path the returned status comes from the read. A
        /// SecurityLock on send followed by a successful read is therefore reported as Success.
        /// </summary>
        public GetLoraOmsParamsResponse GetLoraOMSId()
        {
            lock (SyncObject)
            {
                try
                {
                    // The array must be allocated here because a new struct's array field starts
                    // as null. Bytes 2 to 59 stay zero, so only the first two bytes carry the
                    // request.
                    MODULE_TUNNEL_t cmd = new MODULE_TUNNEL_t { data = new byte[60] };
                    cmd.data[0] = 0x01;
                    cmd.data[1] = 0x00;

                    int status = OctaveCommWrapper.SetTunnelToModule(m_deviceId, ref cmd);
                    ResponseStatus responseStatus = ConvertResponseStatus(status);
                    Log.Info($"GetLoraOMSId - SetTunnelToModule -  {responseStatus}");
                    switch (responseStatus)
                    {
                        // SecurityLock falls through to the same path as Success, so the reply is
                        // still fetched when the send reports a security lock.
                        case ResponseStatus.SecurityLock:
                        case ResponseStatus.Success:
                            // The receive buffer gets its own 60-byte array for the same reason as
                            // the command buffer: GetTunnelFromModule is given an allocated array
                            // to fill by ref.
                            MODULE_TUNNEL_t getTunnel = new MODULE_TUNNEL_t { data = new byte[60] };
                            int getTunnelStatus = OctaveCommWrapper.GetTunnelFromModule(m_deviceId, ref getTunnel);
                            ResponseStatus getTunnelResponse = ConvertResponseStatus(getTunnelStatus);
                            Log.Info($"GetLoraOMSId - GetTunnelFromModule -  {getTunnelResponse}");

                            // Pinning stops the garbage collector from moving the array while
                            // PtrToStructure reads its raw address. The handle is freed in
                            // finally, so it is released even if marshalling throws.
                            GCHandle h = GCHandle.Alloc(getTunnel.data, GCHandleType.Pinned);
                            LoraOmsParams dump;
                            try
                            {
                                // Marshalling starts at offset 1, skipping the reply's first byte,
                                // so a field at struct offset 0 is taken from data[1]. The dump is
                                // parsed before the read status is checked; on a failed read it is
                                // parsed but then discarded below.
                                dump = (LoraOmsParams)Marshal.PtrToStructure(IntPtr.Add(h.AddrOfPinnedObject(), 1), typeof(LoraOmsParams));
                            }
                            finally
                            {
                                h.Free();
                            }

                            // This repeats the conversion already held in getTunnelResponse. This
                            // value, not the send status, becomes the response status.
                            ResponseStatus getTunnelStatus1 =
                                ConvertResponseStatus(getTunnelStatus);
                            LoraOMSParamsDTO loraOmsParams = null;
                            if (getTunnelStatus1 != ResponseStatus.Success)
                            {
                                Log.Info($"GetLoraOMSId {getTunnelStatus1}");
                                // On a failed read the parsed dump is ignored and a DTO built with
                                // false is returned in its place, so the caller gets an object
                                // rather than null.
                                loraOmsParams = new LoraOMSParamsDTO(false);
                            }
                            else
                            {
                                loraOmsParams =LoraOMSParamsDTO.From(dump);
                            }

                            return new GetLoraOmsParamsResponse()
                            {
                                ResponseStatus = getTunnelStatus1,
                                LoraOMSParamsDTO = loraOmsParams
                            };
                        // Any send status other than Success or SecurityLock skips the read
                        // entirely and returns that send status with a DTO built with false.
                        default:
                            return new GetLoraOmsParamsResponse()
                            {
                                ResponseStatus = responseStatus,
                                LoraOMSParamsDTO = new LoraOMSParamsDTO(false)                            };

                    }

                }
                catch (Exception ex)
                {
                    OnException(ex, "GetLoraOMSId");
                    // Unlike the default branch, the exception path leaves LoraOMSParamsDTO unset,
                    // so callers should test ResponseStatus before using it.
                    return new GetLoraOmsParamsResponse { ResponseStatus = ResponseStatus.Failure };
                }
            }
        }

        /// <summary>
        /// Uses the same send-then-read tunnel flow as GetLoraOMSId, with command bytes 0x01, 0x06.
        /// The same status rules apply: SecurityLock on send still reads, and the read status is
        /// what is returned.
        /// </summary>
        public GetLoraInfoResponse GetLoraInfo()
        {
            lock (SyncObject)
            {
                try
                {
                    MODULE_TUNNEL_t cmd = new MODULE_TUNNEL_t { data = new byte[60] };
                    cmd.data[0] = 0x01;
                    cmd.data[1] = 0x06;

                    int status = OctaveCommWrapper.SetTunnelToModule(m_deviceId, ref cmd);
                    ResponseStatus responseStatus = ConvertResponseStatus(status);
                    Log.Info($"GetLoraInfo - SetTunnelToModule -  {responseStatus}");
                    switch (responseStatus)
                    {
                        case ResponseStatus.SecurityLock:
                        case ResponseStatus.Success:
                            MODULE_TUNNEL_t getTunnel = new MODULE_TUNNEL_t { data = new byte[60] };
                            int getTunnelStatus = OctaveCommWrapper.GetTunnelFromModule(m_deviceId, ref getTunnel);
                            ResponseStatus getTunnelResponse = ConvertResponseStatus(getTunnelStatus);
                            Log.Info($"GetLoraInfo - GetTunnelFromModule -  {getTunnelResponse}");

                            // The buffer is pinned only for the duration of the marshalling call
                            // and freed in finally, as in the other tunnel reads.
                            GCHandle h = GCHandle.Alloc(getTunnel.data, GCHandleType.Pinned);
                            TunnelInfoDump dump;
                            try
                            {
                                // Unlike the OMS and RTC reads, TunnelInfoDump is marshalled from
                                // offset 0, so the reply's first byte is part of this struct.
                                dump = (TunnelInfoDump)Marshal.PtrToStructure(h.AddrOfPinnedObject(), typeof(TunnelInfoDump));
                            }
                            finally
                            {
                                h.Free();
                            }

                            ResponseStatus getTunnelStatus1 =
                                ConvertResponseStatus(getTunnelStatus);
                            LoraInfoDTO loraInfo = null;
                            // The parsed dump is used only when the read itself succeeded;
                            // otherwise an empty DTO built with false is returned with the read
                            // status.
                            if (getTunnelStatus1 != ResponseStatus.Success)
                            {
                                Log.Info($"GetLoraInfo {getTunnelStatus1}");
                                loraInfo = new LoraInfoDTO(false);
                            }
                            else
                            {
                                loraInfo = LoraInfoDTO.From(dump);
                            }

                            return new GetLoraInfoResponse()
                            {
                                ResponseStatus = getTunnelStatus1,
                                LoraInfoDTO =loraInfo
                            };
                        default:
                            // This branch reports the failing send status with an empty DTO.
                            return new GetLoraInfoResponse()
                            {
                                ResponseStatus = responseStatus,
                                LoraInfoDTO = new LoraInfoDTO(false)
                            };
                    }
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetLoraInfo");
                    // As in the other reads, the exception path returns Failure with LoraInfoDTO
                    // unset rather than an empty DTO.
                    return new GetLoraInfoResponse { ResponseStatus = ResponseStatus.Failure };
                }
            }
        }

        /// <summary>
        /// Reads the LoRa module clock through the tunnel with command bytes 0x01, 0x04. The reply
        /// is parsed as LoraTimeStamp from offset 1, like GetLoraOMSId.
        /// </summary>
        public GetLoraRtcResponse  GetLoraRTC()
        {
            lock (SyncObject)
            {
                try
                {
                    MODULE_TUNNEL_t cmd = new MODULE_TUNNEL_t { data = new byte[60] };
                    cmd.data[0] = 0x01;
                    cmd.data[1] = 0x04;

                    int status = OctaveCommWrapper.SetTunnelToModule(m_deviceId, ref cmd);
                    ResponseStatus responseStatus = ConvertResponseStatus(status);
                    Log.Info($"GetLoraRTC - SetTunnelToModule -  {responseStatus}");
                    switch (responseStatus)
                    {
                        case ResponseStatus.SecurityLock:
                        case ResponseStatus.Success:
                            MODULE_TUNNEL_t getTunnel = new MODULE_TUNNEL_t { data = new byte[60] };
                            int getTunnelStatus = OctaveCommWrapper.GetTunnelFromModule(m_deviceId, ref getTunnel);
                            ResponseStatus getTunnelResponse = ConvertResponseStatus(getTunnelStatus);
                            Log.Info($"GetLoraRTC - getTunnelResponse -  {getTunnelResponse}");

                            GCHandle h = GCHandle.Alloc(getTunnel.data, GCHandleType.Pinned);
                            LoraTimeStamp dump;
                            try
                            {
                                // The one-byte skip matches GetLoraOMSId: the timestamp fields
                                // begin at data[1] of the reply.
                                dump = (LoraTimeStamp)Marshal.PtrToStructure(IntPtr.Add(h.AddrOfPinnedObject(), 1), typeof(LoraTimeStamp));
                            }
                            finally
                            {
                                h.Free();
                            }

                            ResponseStatus getTunnelStatus1 =
                                ConvertResponseStatus(getTunnelStatus);
                            LoraTimeStampDTO loraTimeStampDto = null;
                            // Only a successful read turns the dump into a timestamp DTO. A failed
                            // read returns a DTO built with false alongside the failing read
                            // status.
                            if (getTunnelStatus1 != ResponseStatus.Success)
                            {
                                Log.Info($"GetLoraRTC {getTunnelStatus1}");
                                loraTimeStampDto = new LoraTimeStampDTO(false);
                            }
                            else
                            {
                                loraTimeStampDto = LoraTimeStampDTO.From(dump);
                            }

                            return new GetLoraRtcResponse()
                            {
                                LoraTimeStampDTO =loraTimeStampDto,
                                ResponseStatus = getTunnelStatus1
                            };
                        // A failed send returns its own status; no read is attempted.
                        default:
                            return new GetLoraRtcResponse()
                            {
                                ResponseStatus = responseStatus,
                                LoraTimeStampDTO = new LoraTimeStampDTO(false)
                            } ;
                    }
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetLoraRTC");
                    return new GetLoraRtcResponse { ResponseStatus = ResponseStatus.Failure };
                }
            }
        }

        /// <summary>
        /// Reads the MSU firmware version into FW_VERSION_PARAM. The DTO is built whatever the
        /// status, so with a non-Success status it reflects whatever the struct holds after the
        /// call.
        /// </summary>
        public GetFWVersionResponse GetFirmwareVersion()
        {
            lock (SyncObject)
            {
                // status starts at -1 but is overwritten by the wrapper call before any use, and
                // the catch path never reads it.
                int status = -1;
                try
                {
                    FW_VERSION_PARAM firmwareVersionParams = new FW_VERSION_PARAM();
                    status = OctaveCommWrapper.VELMERA_GetMSUVersion(m_deviceId, ref firmwareVersionParams);
                    // Logging happens before the DTO conversion, so a throw inside From still
                    // leaves a log entry for the command and its status.
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GETMSUVER, firmwareVersionParams, ConvertResponseStatus(status).ToString());
                    ResponseStatus responseStatus = ConvertResponseStatus(status);
                    FWSoftwareVersionDTO fwSoftwareVersionDTO = FWSoftwareVersionDTO.From(firmwareVersionParams);

                    return new GetFWVersionResponse { FWSoftwareVersionDTO = fwSoftwareVersionDTO, ResponseStatus = responseStatus };
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetFirmwareVersion");
                    // Failure is returned with FWSoftwareVersionDTO unset, so callers must test
                    // ResponseStatus before reading the version.
                    return new GetFWVersionResponse { ResponseStatus = ResponseStatus.Failure };
                }
            }
        }

        public bool IsAllegero()
        {
            // Device family is detected by major firmware version 6. This calls
            // GetFirmwareVersion, which takes SyncObject. The lock is reentrant, so calling this
            // while holding it is allowed. If the firmware query fails or throws, this returns
            // false.
            GetFWVersionResponse fwResponse = GetFirmwareVersion();
            // Short-circuit order matters here. The status test comes first, so the exception
            // path, which returns Failure with no DTO, never reaches the Major read. For example,
            // a version with Major 5 gives false, and Major 6 with Success gives true.
            return fwResponse.ResponseStatus == ResponseStatus.Success
                && fwResponse.FWSoftwareVersionDTO != null
                && fwResponse.FWSoftwareVersionDTO.DeviceVersionDTO.Major == 6;
        }



        /// <summary>
        /// Reads the security level using the common sequence. Here the DTO is built before
        /// logging, and the log receives both the raw struct and the DTO.
        /// </summary>
        public GetSecurityLevelResponse GetSecurityLevel()
        {
            lock (SyncObject)
            {
                int status = -1;
                try
                {
                    SECURITY_LEVEL securityLevel = new SECURITY_LEVEL();
                    status = OctaveCommWrapper.GetSecurityLevel(m_deviceId, ref securityLevel);
                    ResponseStatus responseStatus = ConvertResponseStatus(status);
                    // The DTO is built even when the status is not Success. The status is returned
                    // alongside it so the caller can decide whether to trust it.
                    SecurityLevelDTO security = SecurityLevelDTO.From(securityLevel);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GETSECURITYLEVEL, securityLevel, security, ConvertResponseStatus(status).ToString());
                    return new GetSecurityLevelResponse { SecurityLevelDTO = security, ResponseStatus = responseStatus };
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetSecurityLevel");
                    return new GetSecurityLevelResponse { ResponseStatus = ResponseStatus.Failure };
                }
            }
        }





        /// <summary>
        /// Reads PULSE_PAR with the same lock, call, convert, log and return sequence. The DTO is
        /// returned alongside a non-Success status rather than withheld.
        /// </summary>
        public GetPulseParametersResponse GetPulseParameters()
        {
            lock (SyncObject)
            {
                int status = -1;
                try
                {
                    PULSE_PAR pulseParams = new PULSE_PAR();
                    status = OctaveCommWrapper.GetPulseParameters(m_deviceId, ref pulseParams);
                    ResponseStatus responseStatus = ConvertResponseStatus(status);
                    PulseParametersDTO pulse = PulseParametersDTO.From(pulseParams);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GETPULSEPAR, pulseParams, pulse, ConvertResponseStatus(status).ToString());
                    return new GetPulseParametersResponse { PulseParametersDTO = pulse, ResponseStatus = responseStatus };
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetPulseParameters");
                    return new GetPulseParametersResponse { ResponseStatus = ResponseStatus.Failure };
                }
            }
        }

        /// <summary>
        /// Reads CALIB_PARAM_MCU through GetCalibParameters. The log entry for this read carries
        /// the MSI_GETSONARPAR command tag.
        /// </summary>
        public GetCalibrationParametersResponse GetCalibrationParameters()
        {
            lock (SyncObject)
            {
                try
                {
                    CALIB_PARAM_MCU calibParam = new CALIB_PARAM_MCU();
                    int status = OctaveCommWrapper.GetCalibParameters(m_deviceId, ref calibParam);
                    ResponseStatus responseStatus = ConvertResponseStatus(status);
                    CalibrationParametersMCUDTO calibration =CalibrationParametersMCUDTO.From(calibParam);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GETSONARPAR, calibParam, calibration, ConvertResponseStatus(status).ToString());
                    // The response property name is CalibrationParametersMcudto; callers bind to
                    // this exact spelling.
                    return new GetCalibrationParametersResponse() { CalibrationParametersMcudto = calibration, ResponseStatus = responseStatus };
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetCalibrationParameters");
                    return new GetCalibrationParametersResponse { ResponseStatus = ResponseStatus.Failure };
                }
            }
        }

        /// <summary>
        /// Reads Q4_20_PARAM through Get4_20mParams and returns its DTO with the converted status,
        /// in the same shape as the other direct reads.
        /// </summary>
        public Get420MParametersResponse Get420MParameters()
        {
            lock (SyncObject)
            {
                try
                {
                    Q4_20_PARAM q420Param = new Q4_20_PARAM();
                    int status = OctaveCommWrapper.Get4_20mParams(m_deviceId, ref q420Param);
                    ResponseStatus responseStatus = ConvertResponseStatus(status);
                    Q420ParametersDTO q420 =Q420ParametersDTO.From(q420Param);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GET_4_20_PAR, q420Param, q420, ConvertResponseStatus(status).ToString());
                    return new Get420MParametersResponse() { Q420ParametersDTO = q420, ResponseStatus = responseStatus };
                }
                catch (Exception ex)
                {
                    OnException(ex, "Get420MParameters");
                    return new Get420MParametersResponse { ResponseStatus = ResponseStatus.Failure };
                }
            }
        }

        /// <summary>
        /// Reads ENCODER_INTERFACE; the log entry for this read uses the MSI_GETSENSUS command tag.
        /// </summary>
        public GetEncoderInterfaceResponse GetEncoderInterface()
        {
            lock (SyncObject)
            {
                try
                {
                    ENCODER_INTERFACE encoderInterface = new ENCODER_INTERFACE();
                    int status = OctaveCommWrapper.GetEncoderInterface(m_deviceId, ref encoderInterface);
                    ResponseStatus responseStatus = ConvertResponseStatus(status);
                    EncoderInterfaceDTO encoder =  EncoderInterfaceDTO.From(encoderInterface);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GETSENSUS, encoderInterface, encoder, ConvertResponseStatus(status).ToString());
                    return new GetEncoderInterfaceResponse() { EncoderInterfaceDTO = encoder, ResponseStatus = responseStatus };
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetEncoderInterface");
                    return new GetEncoderInterfaceResponse { ResponseStatus = ResponseStatus.Failure };
                }
            }
        }

        /// <summary>
        /// Reads ASIC_CONFIG_SET through GetDFlowParameters. Only the converted DTO, not the raw
        /// struct, is passed to LogDeviceCommand, through the three-argument overload.
        /// </summary>
        public GetDFlowParametersResponse GetDFlowParameters()
        {
            lock (SyncObject)
            {
                try
                {
                    ASIC_CONFIG_SET dFlow = new ASIC_CONFIG_SET();
                    int status = OctaveCommWrapper.GetDFlowParameters(m_deviceId, ref dFlow);
                    ResponseStatus responseStatus = ConvertResponseStatus(status);
                    AsicConfigurationSetDTO asic = AsicConfigurationSetDTO.From(dFlow);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GET_DISPLAY_FLOW_TIMING_PARAM, asic, ConvertResponseStatus(status).ToString());
                    return new GetDFlowParametersResponse() { AsicConfigurationSetDTO = asic, ResponseStatus = responseStatus };
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetDFlowParameters");
                    return new GetDFlowParametersResponse { ResponseStatus = ResponseStatus.Failure };
                }
            }
        }

        /// <summary>
        /// Reads COMM_MODE and wraps its DTO with the converted status. A Failure from the catch
        /// leaves CommunicationModeDTO unset.
        /// </summary>
        public GetCommModeResponse GetCommMode()
        {
            lock (SyncObject)
            {
                try
                {
                    COMM_MODE commMode = new COMM_MODE();
                    int status = OctaveCommWrapper.GetCommMode(m_deviceId, ref commMode);
                    ResponseStatus responseStatus = ConvertResponseStatus(status);
                    CommunicationModeDTO communicationMode = CommunicationModeDTO.From(commMode);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GETCOMMMODE, commMode, communicationMode, ConvertResponseStatus(status).ToString());
                    return new GetCommModeResponse
                    {
                        CommunicationModeDTO = communicationMode,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetCommMode");
                    return new GetCommModeResponse { ResponseStatus = ResponseStatus.Failure };
                }
            }
        }

        /// <summary>
        /// Reads the meter's RTC_DATE_TIME with a direct wrapper call, as opposed to GetLoraRTC,
        /// which reaches the module clock through the tunnel.
        /// </summary>
        public GetRTCDataTimeResponse GetRTCDataTime()
        {
            lock (SyncObject)
            {
                try
                {
                    RTC_DATE_TIME rtc = new RTC_DATE_TIME();
                    int status = OctaveCommWrapper.GetRTCDataTime(m_deviceId, ref rtc);
                    ResponseStatus responseStatus = ConvertResponseStatus(status);
                    RTCDateTimeDTO rtcDateTime = RTCDateTimeDTO.From(rtc);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GETDATETIME, rtc, rtcDateTime, ConvertResponseStatus(status).ToString());
                    return new GetRTCDataTimeResponse { RtcDateTimeDTO = rtcDateTime, ResponseStatus = responseStatus };
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetRTCDataTime");
                    return new GetRTCDataTimeResponse { ResponseStatus = ResponseStatus.Failure };
                }
            }
        }

        /// <summary>
        /// Reads TABLE3_PARAM in one call; individual entries are read separately, one index at a
        /// time, by GetTable3Point.
        /// </summary>
        public GetTable3ParamsResponse GetTable3Params()
        {
            lock (SyncObject)
            {
                try
                {
                    TABLE3_PARAM table3Param = new TABLE3_PARAM();
                    int status = OctaveCommWrapper.GetTable3Params(m_deviceId, ref table3Param);
                    ResponseStatus responseStatus = ConvertResponseStatus(status);
                    Table3ParametersDTO table3ParametersDTO = Table3ParametersDTO.From(table3Param);
                    // This read logs under MSI_GETREYSIZE, the same tag used by GetTable3ExParams,
                    // so the two reads share a command name in the log.
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GETREYSIZE, table3Param, table3ParametersDTO,  ConvertResponseStatus(status).ToString());

                    return new GetTable3ParamsResponse { Table3ParametersDTO = table3ParametersDTO, ResponseStatus = responseStatus }; ;
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetTable3Params");
                    return new GetTable3ParamsResponse { ResponseStatus = ResponseStatus.Failure };
                }
            }
        }

        /// <summary>
        /// Reads one Table 3 entry. pIndex is not checked here and goes unchanged to the device in
        /// Idx, so an index the device rejects shows up only through ResponseStatus.
        /// </summary>
        public GetTable3PointResponse GetTable3Point(ushort pIndex)
        {
            lock (SyncObject)
            {
                try
                {
                    // Idx is the only field set before the call; the other fields start at their
                    // defaults and are passed by ref to the wrapper.
                    TABLE3_POINT table3Point = new TABLE3_POINT() { Idx = pIndex };
                    int status = OctaveCommWrapper.GetTable3Point(m_deviceId, ref table3Point);
                    ResponseStatus responseStatus = ConvertResponseStatus(status);
                    // The DTO is built from the struct as it stands after the call, whatever the
                    // status.
                    Table3PointDTO table3PointDTO = Table3PointDTO.From(table3Point);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GETREYITEM, table3Point, table3PointDTO,
                        ConvertResponseStatus(status).ToString());

                    return new GetTable3PointResponse { Table3PointDTO = table3PointDTO, ResponseStatus = responseStatus };
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetTable3Point");
                    return new GetTable3PointResponse { ResponseStatus = ResponseStatus.Failure };
                }
            }
        }

        /// <summary>
        /// Extended counterpart of GetTable3Params, reading TABLE3_EX_PARAM through
        /// GetTable3ExtendedParams with the same lock and status handling.
        /// </summary>
        public GetTable3ExParamsResponse GetTable3ExParams()
        {
            lock (SyncObject)
            {
                try
                {
                    TABLE3_EX_PARAM table3ExParams = new TABLE3_EX_PARAM();
                    int status = OctaveCommWrapper.GetTable3ExtendedParams(m_deviceId, ref table3ExParams);
                    ResponseStatus responseStatus = ConvertResponseStatus(status);
                    Table3ExParametersDTO table3ExParametersDTO = Table3ExParametersDTO.From(table3ExParams);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GETREYSIZE, table3ExParams, table3ExParametersDTO,ConvertResponseStatus(status).ToString());

                    return new GetTable3ExParamsResponse { Table3ExParametersDTO = table3ExParametersDTO, ResponseStatus = responseStatus }; ;
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetTable3ExParams");
                    return new GetTable3ExParamsResponse { ResponseStatus = ResponseStatus.Failure };
                }
            }
        }

        /// <summary>
        /// Reads one extended Table 3 entry by index, following the same rules as GetTable3Point:
        /// the ushort index goes to the device unchecked.
        /// </summary>
        public GetTable3ExPointResponse GetTable3ExPoint(ushort pIndex)
        {
            lock (SyncObject)
            {
                try
                {
                    // As with the plain point read, only Idx is set before the call, and the rest
                    // of the struct goes to the wrapper at its defaults.
                    TABLE3_EXTENDED_POINT point = new TABLE3_EXTENDED_POINT() { Idx = pIndex };
                    int status = OctaveCommWrapper.GetTable3ExtendedPoint(m_deviceId, ref point);
                    ResponseStatus responseStatus = ConvertResponseStatus(status);
                    Table3ExPointDTO table3ExPointDTO = Table3ExPointDTO.From(point);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GET_TABLE3_EXTENDED_ITEM, point, table3ExPointDTO, ConvertResponseStatus(status).ToString());

                    return new GetTable3ExPointResponse { Table3ExPointDTO = table3ExPointDTO, ResponseStatus = responseStatus }; ;
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetTable3ExPoint");
                    // The exception path returns Failure with Table3ExPointDTO unset, matching
                    // every other read in this class.
                    return new GetTable3ExPointResponse { ResponseStatus = ResponseStatus.Failure };
                }
            }
        }

        #endregion Methods
    }
}

/*
 * Reads a meter's settings, alarm parameters and logs through OctaveCommWrapper native calls, and
 * returns each result as a DTO inside a response object. Each public method locks SyncObject,
 * passes m_deviceId to one wrapper call and maps the return code with ConvertResponseStatus. The
 * struct-based readers fill a native struct by ref, convert it with the matching DTO's From method
 * and record it through LogDeviceCommand. The log readers size an unmanaged buffer from an
 * inclusive index range, let the wrapper fill it, unpack items only on success, then free it. Any
 * exception goes to OnException and comes back as a response with ResponseStatus.Failure and no
 * payload.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.DataTypes.Log;
using Octave.Communication.OctaveComm.Adapter.DataTypes.Sonata;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.Communication.OctaveComm.Adapter.Responses.Sonata;
using Octave.Communication.OctaveComm.Wrapper;
using Octave.Communication.OctaveComm.Wrapper.Structs.Sonata;
using Octave.Communication.OctaveComm.Wrapper.Structs;
using GetAlarmConfigResponse = Octave.Communication.OctaveComm.Adapter.Responses.GetAlarmConfigResponse;

namespace Octave.Communication.OctaveComm.Adapter
{
    internal partial class MeterCommAdapter
    {
        /// <summary>
        /// Fills a MODBUS_MBUS_INTERFACE through OctaveCommWrapper.GetModbusInterface and returns
        /// it as a ModbusMbusInterfaceDTO. GetMbusInterface at the end of this class uses the same
        /// struct and DTO types, but a different wrapper call and log command.
        /// </summary>
        public GetModbusInterfaceResponse GetModbusInterface()
        {
            // Every method in this class locks the same SyncObject, so calls on one adapter
            // instance run one at a time and device commands for m_deviceId never overlap.
            lock (SyncObject)
            {
                try
                {
                    MODBUS_MBUS_INTERFACE modbusMbusInterface = new MODBUS_MBUS_INTERFACE();
                    // The wrapper writes into the struct through the ref argument. Its return code
                    // means nothing to callers until ConvertResponseStatus maps it.
                    var res =
                        OctaveCommWrapper.GetModbusInterface(this.m_deviceId, ref modbusMbusInterface);
                    var responseStatus = ConvertResponseStatus(res);
                    // The DTO is built whatever the status. After a failed call it holds whatever
                    // the struct contains: the values it was created with, or anything the wrapper
                    // wrote before failing.
                    var dto = ModbusMbusInterfaceDTO.From(modbusMbusInterface);
                    // Records the command id, the raw struct, the DTO and the status text. Logging
                    // runs before the response is built, so if it throws, the catch block returns
                    // Failure even though the device read succeeded.
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GETMODBUSCFG, modbusMbusInterface, dto,
                        ConvertResponseStatus(res).ToString());
                    return new GetModbusInterfaceResponse()
                    {
                        ModbusInterfaceDTO = dto,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception ex)
                {
                    // OnException gets the method name as a plain string. The returned response
                    // carries only Failure and leaves ModbusInterfaceDTO unset, so callers must
                    // check ResponseStatus before using the DTO.
                    OnException(ex, "GetModbusInterface");
                    return new GetModbusInterfaceResponse()
                    {
                        ResponseStatus = ResponseStatus.Failure
                    };
                }
            }
        }
        /// <summary>
        /// Reads the over-pulse alarm settings into an ALARM_OVER_PULSE and logs them under
        /// MSI_GET_ALARM_OVER_PULSE. It follows the same lock, call, convert, log and return
        /// sequence as GetModbusInterface.
        /// </summary>
        public GetAlarmOverPulseResponse GetAlarmOverPulse()
        {
            lock (SyncObject)
            {
                try
                {
                    ALARM_OVER_PULSE alarmOverPulse = new ALARM_OVER_PULSE();
                    var res =
                        OctaveCommWrapper.GetAlarmOverPulse(this.m_deviceId, ref alarmOverPulse);
                    var responseStatus = ConvertResponseStatus(res);
                    // Conversion does not depend on the status, so AlarmOverPulseDTO is set on
                    // both success and device-reported failure. It is left unset only when an
                    // exception is caught.
                    var dto = AlarmOverPulseDTO.From(alarmOverPulse);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GET_ALARM_OVER_PULSE, alarmOverPulse, dto,
                        ConvertResponseStatus(res).ToString());
                    return new GetAlarmOverPulseResponse()
                    {
                        AlarmOverPulseDTO = dto,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception ex)
                {
                    // On an exception, AlarmOverPulseDTO stays null in the returned response.
                    OnException(ex, "GetAlarmOverPulse");
                    return new GetAlarmOverPulseResponse()
                    {
                        ResponseStatus = ResponseStatus.Failure
                    };
                }
            }
        }

        /// <summary>
        /// Reads a DISPL_FACTOR from the device and returns it as a DisplayFactorDTO, logged under
        /// MSI_GET_DISPL_FACTOR.
        /// </summary>
        public GetDisplayFactorResponse GetDisplayFactor()
        {
            lock (SyncObject)
            {
                try
                {
                    var displayFactor = new DISPL_FACTOR();
                    var res =
                        OctaveCommWrapper.GetDisplayFactor(this.m_deviceId, ref displayFactor);
                    var responseStatus = ConvertResponseStatus(res);
                    // The DTO is taken from the struct as it stands after the call, whether or not
                    // the call succeeded.
                    var dto = DisplayFactorDTO.From(displayFactor);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GET_DISPL_FACTOR, displayFactor, dto,
                        ConvertResponseStatus(res).ToString());
                    return new GetDisplayFactorResponse()
                    {
                        DisplayFactorDTO = dto,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception ex)
                {
                    // Failure path: only ResponseStatus is set, and DisplayFactorDTO stays null.
                    OnException(ex, "GetDisplayFactor");
                    return new GetDisplayFactorResponse()
                    {
                        ResponseStatus = ResponseStatus.Failure
                    };
                }
            }
        }

        /// <summary>
        /// Reads the temperature mode settings into a TEMP_MODE_CNFG and returns them as a
        /// TemperatureConfigDTO, logged under MSI_GET_TEMP_MODE.
        /// </summary>
        public GetTemperatureConfigResponse GetTemperatureConfig()
        {
            lock (SyncObject)
            {
                try
                {
                    TEMP_MODE_CNFG temperatureConfigStructure = new TEMP_MODE_CNFG();
                    var res =
                        OctaveCommWrapper.GetTemperatureConfig(this.m_deviceId, ref temperatureConfigStructure);
                    var responseStatus = ConvertResponseStatus(res);
                    // Built even when responseStatus is not Success, so callers should check
                    // ResponseStatus before using the values.
                    var dto = TemperatureConfigDTO.From(temperatureConfigStructure);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GET_TEMP_MODE, temperatureConfigStructure, dto,
                        ConvertResponseStatus(res).ToString());
                    return new GetTemperatureConfigResponse()
                    {
                        TemperatureConfigDTO = dto,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetTemperatureConfig");
                    return new GetTemperatureConfigResponse()
                    {
                        ResponseStatus = ResponseStatus.Failure
                    };
                }
            }
        }
        /// <summary>
        /// Reads the base configuration through GetBellanorBaseConfig and logs it under
        /// MSI_GETCZBASECFG.
        /// </summary>
        public GetCzBaseConfigResponse GetCzBaseConfig()
        {
            // Works like GetCzConfig below, but uses CZ_BASE_CONFIG and CzBaseConfigDTO instead of
            // CZ_CONFIG and CzConfigDTO.
            lock (SyncObject)
            {
                try
                {
                    var czConfig = new CZ_BASE_CONFIG();
                    var res =
                        OctaveCommWrapper.GetBellanorBaseConfig(this.m_deviceId, ref czConfig);
                    var responseStatus = ConvertResponseStatus(res);
                    // Converted whatever the outcome. A failed read yields a DTO from the struct's
                    // initial or partly written contents.
                    var dto = CzBaseConfigDTO.From(czConfig);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GETCZBASECFG, czConfig, dto,
                        ConvertResponseStatus(res).ToString());
                    return new GetCzBaseConfigResponse()
                    {
                        CzBaseConfigDTO = dto,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetCzBaseConfig");
                    return new GetCzBaseConfigResponse()
                    {
                        ResponseStatus = ResponseStatus.Failure
                    };
                }
            }
        }
        /// <summary>
        /// Reads an ALLEGRO_CONFIG and returns it as an AllegroConfigDTO. The command is logged
        /// under MSI_ALLEGRO_GET_DATA, not under a name of the form GET_CONFIG.
        /// </summary>
        public GetAllegroConfigResponse GetAllegroConfig()
        {
            lock (SyncObject)
            {
                try
                {
                    var allegroConfig = new ALLEGRO_CONFIG();
                    var res =
                        OctaveCommWrapper.GetAllegroConfig(this.m_deviceId, ref allegroConfig);
                    var responseStatus = ConvertResponseStatus(res);
                    // Status and DTO are computed independently. The response pairs them without
                    // checking either.
                    var dto = AllegroConfigDTO.From(allegroConfig);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_ALLEGRO_GET_DATA, allegroConfig, dto,
                        ConvertResponseStatus(res).ToString());
                    return new GetAllegroConfigResponse()
                    {
                        AllegroConfigDTO = dto,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetAllegroConfig");
                    return new GetAllegroConfigResponse()
                    {
                        ResponseStatus = ResponseStatus.Failure
                    };
                }
            }
        }

        /// <summary>
        /// Reads a MAIN_HOST_CONFIGURATION through GetMainHostConfig and returns it as a
        /// MainHostConfigDTO, logged under MSI_GET_MAIN_HOST_CONFIG.
        /// </summary>
        public GetMainHostConfigResponse GetMainHostConfig()
        {
            lock (SyncObject)
            {
                try
                {
                    MAIN_HOST_CONFIGURATION mainHostConfigureRetrieveInfo = new MAIN_HOST_CONFIGURATION();
                    var res =
                        OctaveCommWrapper.GetMainHostConfig(this.m_deviceId, ref mainHostConfigureRetrieveInfo);
                    var responseStatus = ConvertResponseStatus(res);
                    var dto = MainHostConfigDTO.From(mainHostConfigureRetrieveInfo);
                    // The raw struct is passed to LogDeviceCommand along with its DTO, so both
                    // forms of the read are recorded.
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GET_MAIN_HOST_CONFIG, mainHostConfigureRetrieveInfo, dto,
                        ConvertResponseStatus(res).ToString());
                    return new GetMainHostConfigResponse()
                    {
                        MainHostConfigDTO = dto,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetMainHostConfig");
                    return new GetMainHostConfigResponse()
                    {
                        ResponseStatus = ResponseStatus.Failure
                    };
                }
            }
        }

        /// <summary>
        /// Reads the configuration through GetBellanorConfig, filling CZ_CONFIG, and logs it under
        /// MSI_GETCZCFG.
        /// </summary>
        public GetCzConfigResponse GetCzConfig()
        {
            // Same sequence as the other struct readers: lock, wrapper call by ref, status
            // conversion, DTO conversion, logging, response.
            lock (SyncObject)
            {
                try
                {
                    var czConfig = new CZ_CONFIG();
                    var res =
                        OctaveCommWrapper.GetBellanorConfig(this.m_deviceId, ref czConfig);
                    var responseStatus = ConvertResponseStatus(res);
                    // Built even after a failed call, like every other struct-based reader here.
                    var dto = CzConfigDTO.From(czConfig);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GETCZCFG, czConfig, dto,
                        ConvertResponseStatus(res).ToString());
                    return new GetCzConfigResponse()
                    {
                        CzConfigDTO = dto,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetCzConfig");
                    return new GetCzConfigResponse()
                    {
                        ResponseStatus = ResponseStatus.Failure
                    };
                }
            }
        }
        /// <summary>
        /// The return type resolves through the using alias at the top of the file to
        /// Adapter.Responses.GetAlarmConfigResponse, not to a type of the same name in
        /// Responses.Sonata.
        /// </summary>
        public GetAlarmConfigResponse GetAlarmConfig()
        {
            lock (SyncObject)
            {
                try
                {
                    var alarmAdvCnfg = new ALARM_ADV_CNFG();
                    // The wrapper call is GetAlarmParamsConfig, which fills an ALARM_ADV_CNFG. It
                    // is converted with AlarmCfgDTO and logged under MSI_GET_ALARMS_ADV_PARAM.
                    var res =
                        OctaveCommWrapper.GetAlarmParamsConfig(this.m_deviceId, ref alarmAdvCnfg);
                    var responseStatus = ConvertResponseStatus(res);
                    var dto = AlarmCfgDTO.From(alarmAdvCnfg);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GET_ALARMS_ADV_PARAM, alarmAdvCnfg, dto,
                        ConvertResponseStatus(res).ToString());
                    return new GetAlarmConfigResponse()
                    {
                        AlarmConfigDTO = dto,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception ex)
                {
                    // The fallback response is created through the same alias, so both paths
                    // return the same type.
                    OnException(ex, "GetAlarmConfig");
                    return new GetAlarmConfigResponse()
                    {
                        ResponseStatus = ResponseStatus.Failure
                    };
                }
            }
        }
        /// <summary>
        /// Reads a FLOW_ALARM_DURATION and returns it as a FlowAlarmDurationDTO, logged under
        /// MSI_GET_FLOW_ALARM_DURATION.
        /// </summary>
        public GetFlowAlarmDurationResponse GetFlowAlarmDuration()
        {
            lock (SyncObject)
            {
                try
                {
                    var flowAlarmDuration = new FLOW_ALARM_DURATION();
                    var res =
                        OctaveCommWrapper.GetFlowAlarmDuration(this.m_deviceId, ref flowAlarmDuration);
                    var responseStatus = ConvertResponseStatus(res);
                    // The DTO is produced from the struct regardless of responseStatus.
                    var dto = FlowAlarmDurationDTO.From(flowAlarmDuration);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GET_FLOW_ALARM_DURATION, flowAlarmDuration, dto,
                        ConvertResponseStatus(res).ToString());
                    return new GetFlowAlarmDurationResponse()
                    {
                        FlowAlarmDurationDTO = dto,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetFlowAlarmDuration");
                    return new GetFlowAlarmDurationResponse()
                    {
                        ResponseStatus = ResponseStatus.Failure
                    };
                }
            }
        }
        /// <summary>
        /// Reads the logging parameters into a LOG_PARAM_CNFG and returns a LogParamConfigDTO,
        /// logged under MSI_GET_LOG_PARAM. GetLogParamConfig2 reads a second structure through a
        /// separate command.
        /// </summary>
        public GetLogParamConfigResponse GetLogParamConfig()
        {
            lock (SyncObject)
            {
                try
                {
                    var logParamConfig = new LOG_PARAM_CNFG();
                    var res =
                        OctaveCommWrapper.GetLogParamConfig(this.m_deviceId, ref logParamConfig);
                    var responseStatus = ConvertResponseStatus(res);
                    // Converted on every non-exception path, including when the device reports a
                    // failure.
                    var dto = LogParamConfigDTO.From(logParamConfig);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GET_LOG_PARAM, logParamConfig, dto,
                        ConvertResponseStatus(res).ToString());
                    return new GetLogParamConfigResponse()
                    {
                        LogParamConfigDTO = dto,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetLogParamConfig");
                    return new GetLogParamConfigResponse()
                    {
                        ResponseStatus = ResponseStatus.Failure
                    };
                }
            }
        }
        /// <summary>
        /// Reads a LOG_PARAM_CNFG2 through GetLogParamConfig2 and returns a LogParamConfig2DTO,
        /// logged under MSI_GET_LOG_PARAM2.
        /// </summary>
        public GetLogParamConfig2Response GetLogParamConfig2()
        {
            lock (SyncObject)
            {
                try
                {
                    LOG_PARAM_CNFG2 logParamConfig2 = new LOG_PARAM_CNFG2();
                    // Before the call, the pressure-log duration and enable fields are set to zero
                    // and reserved to null. These are the values the DTO sees for any field the
                    // wrapper does not overwrite.
                    logParamConfig2.sPressureLog.Duration = 0;
                    logParamConfig2.sPressureLog.Enable = 0;
                    logParamConfig2.reserved = null;
                    var res =
                        OctaveCommWrapper.GetLogParamConfig2(this.m_deviceId, ref logParamConfig2);
                    var responseStatus = ConvertResponseStatus(res);
                    // Unlike the other readers, the struct here has explicitly initialized fields.
                    // A failed call still produces a DTO built from those zeroes and null.
                    var dto = LogParamConfig2DTO.From(logParamConfig2);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GET_LOG_PARAM2, logParamConfig2, dto,
                        ConvertResponseStatus(res).ToString());
                    return new GetLogParamConfig2Response()
                    {
                        LogParamConfig2DTO = dto,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetLogParamConfig2");
                    return new GetLogParamConfig2Response()
                    {
                        ResponseStatus = ResponseStatus.Failure
                    };
                }
            }
        }
        /// <summary>
        /// Returns a single int from GetMaxLogsInOneCommand. It builds no DTO and makes no
        /// LogDeviceCommand call.
        /// </summary>
        public GetMaxLogInOneCommandResponse GetMaxLogInOneCommand()
        {
            lock (SyncObject)
            {
                try
                {
                    var maxLogs = 0;
                    // maxLogs starts at 0 and is returned as MaxLogs on both success and failure.
                    // The caught-exception path leaves MaxLogs at the response type's default.
                    var responseStatus =
                        ConvertResponseStatus(OctaveCommWrapper.GetMaxLogsInOneCommand(this.m_deviceId, ref maxLogs));
                    return new GetMaxLogInOneCommandResponse()
                    {
                        MaxLogs = maxLogs,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetMaxLogInOneCommand");
                    return new GetMaxLogInOneCommandResponse()
                    {
                        ResponseStatus = ResponseStatus.Failure
                    };
                }
            }
        }
        /// <summary>
        /// Asks the device how many entries a log holds. The type argument is passed to the wrapper
        /// unchanged, with no range check here.
        /// </summary>
        public GetDataLogCountResponse GetDataLogCount(int type)
        {
            lock (SyncObject)
            {
                try
                {
                    int count = 0;
                    var res = OctaveCommWrapper.GetDataLogCount(this.m_deviceId, type, ref count);
                    // The same count value is passed as both the raw and the converted argument.
                    // Logging happens before responseStatus is computed, so a logging exception
                    // skips the response.
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GET_LOGGER_COUNT, count, count,
                        ConvertResponseStatus(res).ToString());
                    var responseStatus = ConvertResponseStatus(res);


                    return new GetDataLogCountResponse()
                    {
                        Count = count,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetDataLogCount");
                    return new GetDataLogCountResponse()
                    {
                        ResponseStatus = ResponseStatus.Failure
                    };
                }
            }
        }

        /// <summary>
        /// Reads the inclusive pressure-log range from start to end into an unmanaged buffer. On
        /// success it also returns the RTC timestamp and duration the wrapper reports.
        /// </summary>
        public GetDataLogResponse GetPressureDataLog(int type, int start, int end)
        {
            lock (SyncObject)
            {
                try
                {
                    // The range is inclusive. For example, start 0 and end 9 give count 10. When
                    // end is below start, count is zero or negative and the loop below adds no
                    // items.
                    var count = end - start + 1;
                    var rtcDateTime = new RTC_DATE_TIME();
                    // Marshal.SizeOf gives the unmanaged size of one PRESSURE_DATA_LOG_ITEM, so
                    // the buffer holds exactly count items laid out back to back.
                    var sizeOfDataLogItem = Marshal.SizeOf(typeof(PRESSURE_DATA_LOG_ITEM));
                    var intPtr = Marshal.AllocHGlobal(sizeOfDataLogItem * count);
                    ushort duration = 0;
                    // The wrapper writes the items into intPtr, and writes the RTC time and
                    // duration through ref. Both ref values start zeroed.
                    var res = OctaveCommWrapper.GetPressureDataLog(this.m_deviceId, type, start, end, intPtr,
                        ref rtcDateTime, ref duration);
                    var responseStatus = ConvertResponseStatus(res);
                    var ret = new GetDataLogResponse() { ResponseStatus = responseStatus };
                    // Items are unpacked only on Success. On any other status, DataLogDTO stays
                    // null and the buffer is released without being read.
                    if (ret.ResponseStatus == ResponseStatus.Success)
                    {
                        var dataLogDTO = new DataLogDTO();
                        dataLogDTO.RTCDateTimeDTO = RTCDateTimeDTO.From(rtcDateTime);
                        // Records start and end under MSI_GET_LOGGER_COUNT, and only after a
                        // successful read.
                        LogDeviceCommand(OCTAVE_COMMANDS.MSI_GET_LOGGER_COUNT, start, end,
                            ConvertResponseStatus(res).ToString());
                        dataLogDTO.Duration = duration;
                        dataLogDTO.ListDataLogItemDTO = new List<BaseDataLogItemDTO>();
                        ret.DataLogDTO = dataLogDTO;
                        // Item i is read at byte offset sizeOfDataLogItem * i. With an item size
                        // of 8 bytes, item 3 starts at byte 24. Each item is copied out and
                        // converted with PressureDataLogItemDTO.From.
                        for (int i = 0; i < count; i++)
                        {
                            var tmp = (PRESSURE_DATA_LOG_ITEM)Marshal.PtrToStructure(
                                IntPtr.Add(intPtr, sizeOfDataLogItem * i), typeof(PRESSURE_DATA_LOG_ITEM));
                            ret.DataLogDTO.ListDataLogItemDTO.Add(PressureDataLogItemDTO.From(tmp));
                        }
                    }
                    // Runs after both the success and non-success branches, since it sits outside
                    // the if. It runs only once all items have been copied into managed objects.
                    Marshal.FreeHGlobal(intPtr);
                    return ret;
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetPressureDataLog");
                    return new GetDataLogResponse()
                    {
                        ResponseStatus = ResponseStatus.Failure
                    };
                }
            }
        }

        /// <summary>
        /// Same sequence as GetPressureDataLog, but for DATA_LOG_ITEM entries converted with
        /// DataLogItemDTO.From. This method does not call LogDeviceCommand.
        /// </summary>
        public GetDataLogResponse GetDataLog(int type, int start, int end)
        {
            lock (SyncObject)
            {
                try
                {
                    // Inclusive count: start 5 and end 7 give 3 items, so the buffer is 3 *
                    // sizeOfDataLogItem bytes.
                    var count = end - start + 1;
                    var rtcDateTime = new RTC_DATE_TIME();
                    var sizeOfDataLogItem = Marshal.SizeOf(typeof(DATA_LOG_ITEM));
                    var intPtr = Marshal.AllocHGlobal(sizeOfDataLogItem * count);
                    ushort duration = 0;
                    var res = OctaveCommWrapper.GetDataLog(this.m_deviceId, type, start, end, intPtr,
                        ref rtcDateTime, ref duration);
                    var responseStatus = ConvertResponseStatus(res);
                    var ret = new GetDataLogResponse() { ResponseStatus = responseStatus };
                    // Only a successful status fills DataLogDTO. Otherwise the response carries
                    // just the status.
                    if (ret.ResponseStatus == ResponseStatus.Success)
                    {
                        ret.DataLogDTO = new DataLogDTO();
                        ret.DataLogDTO.RTCDateTimeDTO = RTCDateTimeDTO.From(rtcDateTime);
                        ret.DataLogDTO.Duration = duration;
                        ret.DataLogDTO.ListDataLogItemDTO = new List<BaseDataLogItemDTO>();
                        // Walks the buffer item by item at multiples of sizeOfDataLogItem, in
                        // index order from start.
                        for (int i = 0; i < count; i++)
                        {
                            var tmp = (DATA_LOG_ITEM)Marshal.PtrToStructure(
                                IntPtr.Add(intPtr, sizeOfDataLogItem * i), typeof(DATA_LOG_ITEM));
                            ret.DataLogDTO.ListDataLogItemDTO.Add(DataLogItemDTO.From(tmp));
                        }
                    }
                    // The buffer is freed after the copy loop, because the DTOs no longer refer to
                    // unmanaged memory.
                    Marshal.FreeHGlobal(intPtr);
                    return ret;
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetDataLog");
                    return new GetDataLogResponse()
                    {
                        ResponseStatus = ResponseStatus.Failure
                    };
                }
            }
        }
        /// <summary>
        /// Reads the inclusive event-log range into an EVENT_STR buffer. Unlike the data log
        /// readers, the wrapper returns no RTC time or duration.
        /// </summary>
        public GetDataEventLogResponse GetDataEventLog(int type, int start, int end)
        {
            lock (SyncObject)
            {
                try
                {
                    // Same inclusive arithmetic as the data log readers: start 10 and end 14 give
                    // 5 events.
                    var count = end - start + 1;
                    var sizeOfDataEventLogItem = Marshal.SizeOf(typeof(EVENT_STR));
                    var intPtr = Marshal.AllocHGlobal(sizeOfDataEventLogItem * count);
                    // The buffer is passed as a raw pointer, so the wrapper must write at most
                    // count EVENT_STR entries of the marshalled size.
                    var res = OctaveCommWrapper.GetDataEventLog(this.m_deviceId, type, start, end, intPtr);
                    var responseStatus = ConvertResponseStatus(res);
                    var ret = new GetDataEventLogResponse() { ResponseStatus = responseStatus };
                    if (ret.ResponseStatus == ResponseStatus.Success)
                    {
                        // Despite its name, ListEventStrDTO holds an EventLogDTO. The items go
                        // into that object's ListDataEventLogItemDTO list.
                        ret.ListEventStrDTO = new EventLogDTO();
                        ret.ListEventStrDTO.ListDataEventLogItemDTO = new List<BaseEventLogItemDTO>();
                        for (int i = 0; i < count; i++)
                        {
                            // Each event is copied from offset sizeOfDataEventLogItem * i and
                            // converted with EventLogItemDTO.From.
                            var tmp = (EVENT_STR)Marshal.PtrToStructure(
                                IntPtr.Add(intPtr, sizeOfDataEventLogItem * i), typeof(EVENT_STR));
                            ret.ListEventStrDTO.ListDataEventLogItemDTO.Add(EventLogItemDTO.From(tmp));
                        }
                    }
                    // Released on every path that reaches this line, after the events have been
                    // copied into managed objects.
                    Marshal.FreeHGlobal(intPtr);
                    return ret;
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetDataEventLog");
                    return new GetDataEventLogResponse()
                    {
                        ResponseStatus = ResponseStatus.Failure
                    };
                }
            }
        }
        /// <summary>
        /// Reads the M-Bus interface settings into the same MODBUS_MBUS_INTERFACE type that
        /// GetModbusInterface uses. The call goes through GetMbusInterface and is logged under
        /// MSI_GETMBUSCFG.
        /// </summary>
        public GetMbusInterfaceResponse GetMbusInterface()
        {
            lock (SyncObject)
            {
                try
                {
                    MODBUS_MBUS_INTERFACE mbusInterface = new MODBUS_MBUS_INTERFACE();
                    var res =
                        OctaveCommWrapper.GetMbusInterface(this.m_deviceId, ref mbusInterface);
                    var responseStatus = ConvertResponseStatus(res);
                    // Uses the shared ModbusMbusInterfaceDTO converter. The result is exposed as
                    // MbusInterfaceDTO on the response.
                    var dto = ModbusMbusInterfaceDTO.From(mbusInterface);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GETMBUSCFG, mbusInterface, dto,
                        ConvertResponseStatus(res).ToString());
                    return new GetMbusInterfaceResponse()
                    {
                        MbusInterfaceDTO = dto,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception ex)
                {
                    OnException(ex, "GetMbusInterface");
                    return new GetMbusInterfaceResponse()
                    {
                        ResponseStatus = ResponseStatus.Failure
                    };
                }
            }
        }
    }
}

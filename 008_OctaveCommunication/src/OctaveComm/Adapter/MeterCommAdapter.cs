/*
 * Wraps a native meter-communication library in lock-guarded methods that each send one command to
 * the current device and return a status object. A connection call stores the id the library
 * returns in m_deviceId. Every later command, the event filter in SetCallback and Disconnect read
 * that id, so a connection must be defined before anything else. Most commands turn the integer
 * result into a ResponseStatus, record the command through a lazily created DataCollectorService,
 * and turn any exception into a failed response after calling OnException. SetCallback builds the
 * native notify delegate, which unpacks unmanaged event data and hands the resulting event objects
 * to the client's delegate on background tasks; GenerateLCDUpdateEvent reuses that same client
 * delegate.
 */
using System;
using System.Threading.Tasks;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.DataTypes.Lora;
using Octave.Communication.OctaveComm.Adapter.Delegates;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.Communication.OctaveComm.Wrapper;
using Octave.Communication.OctaveComm.Wrapper.Structs;
using Octave.Communication.Service.DataCollector;
using Octave.Infra;
using OctaveCommWrapper = Octave.Communication.OctaveComm.Wrapper.OctaveCommWrapper;
using System.Linq;
using System.Runtime.InteropServices;
using ZendeBex.ILog;
using Ninject;
using log4net;

namespace Octave.Communication.OctaveComm.Adapter
{
    internal partial class MeterCommAdapter
    {
        private const int DeviceIdMaxValue = 100;
        /// <summary>
        /// Native notify delegate built by SetCallback, or null when events are switched off. The
        /// field keeps a managed reference to the delegate after it is handed to SetCallbackNotify.
        /// A delegate passed to native code must stay reachable, or the garbage collector may
        /// reclaim it while the library can still call it.
        /// </summary>
        private OctaveCommWrapper.DelegateNotify m_notifyCallback;
        /// <summary>
        /// Client delegate from the last SetCallback call. GenerateLCDUpdateEvent raises its events
        /// through this field, and a null value makes that method return without doing anything.
        /// </summary>
        private ReceivedEventCallbackDelegate m_receivedEventCallbackDelegate;
        /// <summary>
        /// Created on first use by ConnecToDataCollector; it stays null until some command is
        /// logged.
        /// </summary>
        private DataCollectorService m_DataCollectorService;
        /// <summary>
        /// Set only after ConnectToDataCollector returns. If that call throws, the flag stays
        /// false, so the next log attempt creates a new service and tries to connect again.
        /// </summary>
        private bool dataCollectorConnected;

        /// <summary>
        /// Lazy, one-time connection to the data collector. It takes no lock of its own; every
        /// caller shown here already holds SyncObject, so two threads cannot both pass the flag
        /// check.
        /// </summary>
        private void ConnecToDataCollector()
        {
            if (dataCollectorConnected) return;
            m_DataCollectorService = new DataCollectorService();
            m_DataCollectorService.ConnectToDataCollector();
            dataCollectorConnected = true;
        }

        #region Logging

        /// <summary>
        /// The three overloads differ only in what they record. This one logs the caller's DTO as
        /// input, the interop struct as the native call left it as output, and the converted status
        /// text as the result. The shorter overloads drop the output, or both input and output.
        /// </summary>
        private void LogDeviceCommand(OCTAVE_COMMANDS command, object input, object output, string result)
        {
            ConnecToDataCollector();
            m_DataCollectorService.LogDeviceCommand(command, input, output, result);
        }


        private void LogDeviceCommand(OCTAVE_COMMANDS command, object input, string result)
        {
            ConnecToDataCollector();
            m_DataCollectorService.LogDeviceCommand(command, input, result);
        }

        private void LogDeviceCommand(OCTAVE_COMMANDS command, string result)
        {
            ConnecToDataCollector();
            m_DataCollectorService.LogDeviceCommand(command, result);
        }

        #endregion Logging

        #region Public methods

        /// <summary>
        /// Define connection with the serial port com with specified settings
        /// </summary>
        /// <param name="pPort">Comm port</param>
        /// <param name="pRetries">Num of retries when communicating with the device</param>
        /// <param name="pBaudRate">=Baud rate on bits per second, Default is 2400 </param>
        /// <param name="pMode">Client mode (Modem/SIM or Direct or/and Secure mode)</param>
        /// <returns></returns>
        public GeneralResponse DefineConnection(int pPort, int pRetries, int pBaudRate = 2400, Mode pMode = Mode.SimClientMode)
        {
            // The shared lock keeps commands from interleaving on the native library, and keeps
            // m_deviceId from changing while a command is using it.
            lock (SyncObject)
            {
                try
                {
                    // The wrapper takes baud rate before retries, which is the reverse of this
                    // method's parameter order. Mode is passed as its integer value.
                    var response = OctaveCommWrapper.DefineConnection(pPort, pBaudRate, pRetries, (int)pMode);
                    // The native call returns either a device id or an error code in the same int,
                    // and CheckIfDeviceIDValid decides which it is. A valid id replaces m_deviceId
                    // and becomes the target of every later command.
                    if (CheckIfDeviceIDValid(response))
                    {
                        m_deviceId = response;
                        return new GeneralResponse(MeterCommandType.Connection, ResponseStatus.Success);
                    }
                    else
                    {
                        // On failure the raw int is treated as a status code, and m_deviceId keeps
                        // whatever value it had before.
                        return new GeneralResponse(MeterCommandType.Connection, ConvertResponseStatus(response));
                    }
                }
                catch (Exception e)
                {
                    // The exception goes to OnException and the caller gets a generic failed
                    // Connection response. m_deviceId is not touched on this path.
                    OnException(e, "DefineConnection");
                    return BuildGeneralFailedResponse(MeterCommandType.Connection);
                }
            }
        }

        /// <summary>
        /// Same id-or-status handling as DefineConnection, but the device is selected by serial
        /// number over NFC. The serial string is passed to the wrapper unchanged.
        /// </summary>
        public GeneralResponse DefineNFCConnection(string pSerialNumber = "", Mode pMode = Mode.SimClientMode)
        {
            lock (SyncObject)
            {
                try
                {
                    // The wrapper receives the serial number and the mode as an int, and nothing
                    // else.
                    var response = OctaveCommWrapper.DefineNFCConnection(pSerialNumber, (int)pMode);
                    if (CheckIfDeviceIDValid(response))
                    {
                        m_deviceId = response;
                        return new GeneralResponse(MeterCommandType.Connection, ResponseStatus.Success);
                    }
                    else
                    {
                        return new GeneralResponse(MeterCommandType.Connection, ConvertResponseStatus(response));
                    }
                }
                catch (Exception e)
                {
                    OnException(e, "DefineNFCConnection");
                    return BuildGeneralFailedResponse(MeterCommandType.Connection);
                }
            }
        }

        /// <summary>
        /// Close the communication with the device
        /// </summary>
        /// <returns></returns>
        public GeneralResponse Disconnect()
        {
            lock (SyncObject)
            {
                int success = -1;
                try
                {
                    // Closes whatever id is stored, including -1 if no connection was ever
                    // defined.
                    success = OctaveCommWrapper.CloseConnection(m_deviceId);
                    // The id is cleared to -1 whatever result CloseConnection returned, so later
                    // commands and IsConnected target -1 rather than the closed id. If
                    // CloseConnection throws, this line is skipped and the old id stays.
                    m_deviceId = -1;
                    // The status is logged as its enum name, taken from ToString on the converted
                    // value.
                    LogDeviceCommand(OCTAVE_COMMANDS.Disconnect, ConvertResponseStatus(success).ToString());
                    return new GeneralResponse(MeterCommandType.CloseConnection, ConvertResponseStatus(success));
                }
                catch (Exception e)
                {
                    OnException(e, "Disconnect");
                    return BuildGeneralFailedResponse(MeterCommandType.CloseConnection);
                }
            }
        }

        /// <summary>
        /// Check the communication with the device
        /// </summary>
        /// <returns></returns>
        public bool IsConnected()
        {
            lock (SyncObject)
            {
                try
                {
                    // Only a native result of exactly 1 counts as connected; any other value, or
                    // an exception, gives false.
                    return OctaveCommWrapper.IsConnected(m_deviceId) == 1;
                }
                catch (Exception e)
                {
                    OnException(e, "IsConnected");
                    return false;
                }
            }
        }

        /// <summary>
        /// Starting the MSI mode in the meter.
        /// </summary>
        /// <returns></returns>
        public GeneralResponse StartMSIMode()
        {
            lock (SyncObject)
            {
                int success = -1;
                try
                {
                    // Typical simple command: one native call with the stored id, the converted
                    // status logged under the matching command code, then the same status returned
                    // in a GeneralResponse.
                    success = OctaveCommWrapper.VELMERA_StartMSIMode(m_deviceId);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_STRT, ConvertResponseStatus(success).ToString());
                    return new GeneralResponse(MeterCommandType.StartMSIMode, ConvertResponseStatus(success));
                }
                catch (Exception e)
                {
                    OnException(e, "StartMSIMode");
                    return BuildGeneralFailedResponse(MeterCommandType.StartMSIMode);
                }
            }
        }

        /// <summary>
        /// Stopping the communication or the MSI mode in the meter.
        /// </summary>
        /// <returns></returns>
        public GeneralResponse StopMSIMode()
        {
            lock (SyncObject)
            {
                int success = -1;
                try
                {
                    // Returns the native result as it is; the adapter does not track whether MSI
                    // mode is currently on.
                    success = OctaveCommWrapper.VELMERA_StopMSIMode(m_deviceId);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_STP, ConvertResponseStatus(success).ToString());
                    return new GeneralResponse(MeterCommandType.StopMSIMode, ConvertResponseStatus(success));
                }
                catch (Exception e)
                {
                    OnException(e, "StopMSIMode");
                    return BuildGeneralFailedResponse(MeterCommandType.StopMSIMode);
                }
            }
        }

        /// <summary>
        /// Enter the registered password to the meter.
        /// </summary>
        /// <param name="pPassword"></param>
        /// <returns></returns>
        public GeneralResponse CheckPassword(string pPassword)
        {
            lock (SyncObject)
            {
                try
                {
                    // The password goes into an interop struct that is passed by ref, so the value
                    // logged below is the struct as the native call left it.
                    var checkPassword = new CHECK_EXTENDED_PASSWORD {CheckPassword = pPassword};
                    var success = OctaveCommWrapper.CheckPassword(m_deviceId, ref checkPassword);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_CHECKPASSWORD, checkPassword,
                        ConvertResponseStatus(success).ToString());
                    return new GeneralResponse(MeterCommandType.CheckPassword, ConvertResponseStatus(success));
                }
                catch (Exception e)
                {
                    OnException(e, "CheckPassword");
                    return BuildGeneralFailedResponse(MeterCommandType.CheckPassword);
                }
            }
        }

        /// <summary>
        /// Activate events mode using OnOff.On = activate all Events types (On\Off), OnOff.Off = deactivate all Events types (On\Off), for other behavior use the DTO overloaded method <br />
        /// </summary>
        /// <param name="pOn">on (true) or Off (false)</param>
        public GeneralResponse SetEventsMode(bool pOn)
        {
            // Only OnOff is set, to 1 for true or 0 for false; every other DTO field keeps its
            // default.
            var onOff = new EventsOnOffDTO
            {
                OnOff = pOn ? (byte)1 : (byte)0
            };
            // This overload takes no lock itself. The DTO overload takes SyncObject for the native
            // call.
            return SetEventsMode(onOff);
        }

        /// <summary>
        /// Defines the types of events the system sends to the DataCollector. <br />
        /// </summary>
        /// <param name="pOnOff">Specifies the types of events the system sends to the DataCollector.Attributes: [OnOff, EventsTypesActivation]</param>
        public GeneralResponse SetEventsMode(EventsOnOffDTO pOnOff)
        {
            lock (SyncObject)
            {
                try
                {
                    // The conversion runs inside the try, so a DTO that fails to convert also ends
                    // in the catch and a failed response.
                    var eventOnOff = pOnOff.ToStruct();
                    // Both the caller's DTO and the struct after the native call are logged, so a
                    // log entry shows any change the library wrote back.
                    var success = OctaveCommWrapper.VELMERA_EventsMode(m_deviceId, ref eventOnOff);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_EVENT_ON_OFF, pOnOff, eventOnOff,
                        ConvertResponseStatus(success).ToString());
                    return new GeneralResponse(MeterCommandType.SetEventsMode, ConvertResponseStatus(success));
                }
                catch (Exception e)
                {
                    OnException(e, "SetEventsMode");
                    return BuildGeneralFailedResponse(MeterCommandType.SetEventsMode);
                }
            }
        }

        /// <summary>
        /// Restoring the factory settings in the meter.
        /// </summary>
        /// <returns></returns>
        public GeneralResponse RestoreFactorySettings()
        {
            lock (SyncObject)
            {
                int success = -1;
                try
                {
                    // Restores the meter's stored factory settings; the adapter keeps no local
                    // copy that would need refreshing.
                    success = OctaveCommWrapper.VELMERA_RestoreFactorySettings(m_deviceId);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_REST_FACTORY, ConvertResponseStatus(success).ToString());
                    return new GeneralResponse(MeterCommandType.RestoreFactorySettings, ConvertResponseStatus(success));
                }
                catch (Exception e)
                {
                    OnException(e, "RestoreFactorySettings");
                    return BuildGeneralFailedResponse(MeterCommandType.RestoreFactorySettings);
                }
            }
        }

        /// <summary>
        /// Saving the current settings in the meter as the factory settings.
        /// </summary>
        /// <returns></returns>
        public GeneralResponse SaveFactorSettings()
        {
            lock (SyncObject)
            {
                try
                {
                    // Logged under MSI_SAVE_FACTORY; the method name and the command code differ
                    // only in wording.
                    var success = OctaveCommWrapper.VELMERA_SaveFactorySettings(m_deviceId);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SAVE_FACTORY, ConvertResponseStatus(success).ToString());
                    return new GeneralResponse(MeterCommandType.SaveFactorySettings, ConvertResponseStatus(success));
                }
                catch (Exception e)
                {
                    OnException(e, "SaveFactorSettings");
                    return BuildGeneralFailedResponse(MeterCommandType.SaveFactorySettings);
                }
            }
        }

        /// <summary>
        /// Resetting the volume of the device.
        /// </summary>
        /// <returns></returns>
        public GeneralResponse ResetVolume()
        {
            lock (SyncObject)
            {
                try
                {
                    // Returned under the ResetAccumulation command type.
                    var success = OctaveCommWrapper.VELMERA_ResetVolume(m_deviceId);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_RESET_VOLUME, ConvertResponseStatus(success).ToString());
                    return new GeneralResponse(MeterCommandType.ResetAccumulation, ConvertResponseStatus(success));
                }
                catch (Exception e)
                {
                    OnException(e, "ResetVolume");
                    return BuildGeneralFailedResponse(MeterCommandType.ResetAccumulation);
                }
            }
        }

        /// <summary>
        /// Resetting the volume of the accumulator counter.
        /// </summary>
        /// <returns></returns>
        public GeneralResponse ResetAccumulatorCounter()
        {
            lock (SyncObject)
            {
                try
                {
                    // The command code is logged after the call, so it is recorded whether or not
                    // the meter accepted the reset.
                    var success = OctaveCommWrapper.ResetAccumulatorCounter(m_deviceId);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_RESET_ACCUMULATOR_COUNTER,
                        ConvertResponseStatus(success).ToString());
                    return new GeneralResponse(MeterCommandType.ResetAccumulatorCounter,
                        ConvertResponseStatus(success));
                }
                catch (Exception e)
                {
                    OnException(e, "ResetAccumulatorCounter");
                    return BuildGeneralFailedResponse(MeterCommandType.ResetAccumulatorCounter);
                }
            }
        }

        /// <summary>
        /// Saving the current settings in the meter as the factory settings of the distributor.
        /// </summary>
        /// <returns></returns>
        public GeneralResponse SaveDistributor()
        {
            lock (SyncObject)
            {
                try
                {
                    // Follows the simple-command pattern with the distributor command code.
                    var success = OctaveCommWrapper.SaveDistributor(m_deviceId);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SAVEDISTRIBUTOR, ConvertResponseStatus(success).ToString());
                    return new GeneralResponse(MeterCommandType.SaveDistributorSettings, ConvertResponseStatus(success));
                }
                catch (Exception e)
                {
                    OnException(e, "SaveDistributor");
                    return BuildGeneralFailedResponse(MeterCommandType.SaveDistributorSettings);
                }
            }
        }

        /// <summary>
        /// Clear the data log of the meter.
        /// </summary>
        /// <returns></returns>
        public GeneralResponse ClearDataLog()
        {
            lock (SyncObject)
            {
                try
                {
                    // Logged under the MSI_RESET_LOG_EVENTS_CNTRS command code, which matters when
                    // searching the data collector logs for this command.
                    var success = OctaveCommWrapper.ClearDataLog(m_deviceId);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_RESET_LOG_EVENTS_CNTRS, ConvertResponseStatus(success).ToString());
                    return new GeneralResponse(MeterCommandType.ClearDataLog, ConvertResponseStatus(success));
                }
                catch (Exception e)
                {
                    OnException(e, "ClearDataLog");
                    return BuildGeneralFailedResponse(MeterCommandType.ClearDataLog);
                }
            }
        }     
        
        /// <summary>
        /// Starts calibration cycles with zero flow
        /// </summary>
        /// <returns></returns>
        public GeneralResponse StartZeroFlowAutoCalibration(ushort pCycles, float pTemperature)
        {
            lock (SyncObject)
            {
                try
                {
                    // Cycles and temperature go straight to the native call with no range check
                    // here; any limits are left to the library or the meter. Only the status, not
                    // the arguments, is logged.
                    var success = OctaveCommWrapper.StartAutoCalibrationDelayMode(m_deviceId, pCycles, pTemperature);
                    LogDeviceCommand(OCTAVE_COMMANDS.StartAutoCalibrationDelayMode, ConvertResponseStatus(success).ToString());
                    return new GeneralResponse(MeterCommandType.StartAutoCalibration, ConvertResponseStatus(success));
                }
                catch (Exception e)
                {
                    OnException(e, "StartZeroFlowAutoCalibration");
                    return BuildGeneralFailedResponse(MeterCommandType.StartAutoCalibration);
                }
            }
        }

        /// <summary>
        /// Restoring the settings of the distributor.
        /// </summary>
        /// <returns></returns>
        public GeneralResponse RestoreDistributor()
        {
            lock (SyncObject)
            {
                try
                {
                    // Same pattern as SaveDistributor, with the restore command.
                    var success = OctaveCommWrapper.RestoreDistributor(m_deviceId);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_RESTOREDISTRIBUTOR, ConvertResponseStatus(success).ToString());
                    return new GeneralResponse(MeterCommandType.RestoreDistributorSettings, ConvertResponseStatus(success));
                }
                catch (Exception e)
                {
                    OnException(e, "RestoreDistributor");
                    return BuildGeneralFailedResponse(MeterCommandType.RestoreDistributorSettings);
                }
            }
        }

        /// <summary>
        /// Doing the accelerometer calibration.
        /// </summary>
        /// <returns></returns>
        public GeneralResponse DoAccelerometerCalibration()
        {
            lock (SyncObject)
            {
                try
                {
                    // No parameters; the meter performs the calibration on this single call.
                    var success = OctaveCommWrapper.DoAccelerometerCalibration(m_deviceId);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_DOACCMCALIBRATION, ConvertResponseStatus(success).ToString());
                    return new GeneralResponse(MeterCommandType.AccelerometerCalibration, ConvertResponseStatus(success));
                }
                catch (Exception e)
                {
                    OnException(e, "DoAccelerometerCalibration");
                    return BuildGeneralFailedResponse(MeterCommandType.AccelerometerCalibration);
                }
            }
        }

        /// <summary>
        /// Resetting the alarms in the device.
        /// </summary>
        /// <returns></returns>
        public GeneralResponse ResetAlarms()
        {
            lock (SyncObject)
            {
                try
                {
                    // Clears every alarm. ResetSpecificAlarms is the variant that clears a chosen
                    // set.
                    var success = OctaveCommWrapper.ResetAlarms(m_deviceId);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_RESET_ALARMS, ConvertResponseStatus(success).ToString());
                    return new GeneralResponse(MeterCommandType.ResetAlarms, ConvertResponseStatus(success));
                }
                catch (Exception e)
                {
                    OnException(e, "ResetAlarms");
                    return BuildGeneralFailedResponse(MeterCommandType.ResetAlarms);
                }
            }
        }

        /// <summary>
        /// Resetting the specific alarms in the device.
        /// </summary>
        /// <param name="resetAlarms">Alarm to reset</param>
        /// <returns></returns>
        public GeneralResponse ResetSpecificAlarms(ResetSpecificAlarmDTO resetAlarms)
        {
            lock (SyncObject)
            {
                try
                {
                    // ToStruct runs inside the try. If it throws, the catch below still has only
                    // the DTO to log.
                    var resetSpecificAlarms = resetAlarms.ToStruct();
                    var success = OctaveCommWrapper.ResetSpecificAlarms(m_deviceId, ref resetSpecificAlarms);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_RESET_SPEC_ALARM, resetAlarms, resetSpecificAlarms,
                        ConvertResponseStatus(success).ToString());
                    return new GeneralResponse(MeterCommandType.ResetSpecificAlarms, ConvertResponseStatus(success));
                }
                catch (Exception e)
                {
                    // Unlike most commands, a failure is logged too, with the exception message as
                    // the result. The DTO is passed as both input and output because the converted
                    // struct may not exist when the exception is thrown.
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_RESET_SPEC_ALARM, resetAlarms, resetAlarms, e.Message);
                    OnException(e, "ResetSpecificAlarms");
                    return BuildGeneralFailedResponse(MeterCommandType.ResetSpecificAlarms);
                }
            }
        }

        /// <summary>
        /// Stage 2 is a forward calibration flow for a predefined flow.
        /// </summary>
        /// <returns></returns>
        public GeneralResponse Stage2Calibration()
        {
            lock (SyncObject)
            {
                try
                {
                    // Takes no flow values; the calibration runs with settings the meter already
                    // holds.
                    var success = OctaveCommWrapper.Stage2Calibration(m_deviceId);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SET_STAGE2, ConvertResponseStatus(success).ToString());
                    return new GeneralResponse(MeterCommandType.Stage2Calibration, ConvertResponseStatus(success));
                }
                catch (Exception e)
                {
                    OnException(e, "Stage2Calibration");
                    return BuildGeneralFailedResponse(MeterCommandType.Stage2Calibration);
                }
            }
        }

        /// <summary>
        /// Set the das calibration mode
        /// </summary>
        /// <param name="pAcamCalibModeDTO"></param>
        /// <returns></returns>
        public GeneralResponse EnableACAMCalibration(AcamCalibModeDTO pAcamCalibModeDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    // The DTO and the struct after the native call are both logged under
                    // MSI_SET_ACAM_REGISTERS.
                    var acamCalibMode = pAcamCalibModeDTO.ToStruct();
                    var success = OctaveCommWrapper.EnableACAMCalibtration(m_deviceId, ref acamCalibMode);
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SET_ACAM_REGISTERS, pAcamCalibModeDTO, acamCalibMode,
                        ConvertResponseStatus(success).ToString());
                    // Returned under the ResetSpecificAlarms command type, both here and in the
                    // catch.
                    return new GeneralResponse(MeterCommandType.ResetSpecificAlarms, ConvertResponseStatus(success));
                }
                catch (Exception e)
                {
                    OnException(e, "EnableACAMCalibration");
                    return BuildGeneralFailedResponse(MeterCommandType.ResetSpecificAlarms);
                }
            }
        }


        /// <summary>
        /// Sets MSI's events callback.
        /// </summary>
        /// <param name="pReceivedEventCallbackDelegate"></param>
        public void SetCallback(ReceivedEventCallbackDelegate pReceivedEventCallbackDelegate)
        {
            lock (SyncObject)
            {
                //if event delegate is not null, then set it to your delegate, if not then stop sending events to client.
                if (pReceivedEventCallbackDelegate != null)
                {
                    // The native side calls back with a device id, an event code and a pointer to
                    // the event data. m_deviceId is read when each event arrives, not when the
                    // callback is registered, so after a reconnect, events are matched against the
                    // new id.
                    m_notifyCallback = (pDeviceId, pCode, pData) =>
                    {
                        if (pDeviceId != m_deviceId) return;
                        EventBase eventObject = null;

                        // An integer code is cast to the enum without validation. A code with no
                        // case leaves eventObject null; it is still written to the debug log but
                        // nothing is delivered.
                        var code = (CallBackEventType) pCode;
                        switch (code)
                        {
                            case CallBackEventType.EventShortStType:
                                // PtrToStructure copies the unmanaged data into a managed struct
                                // inside the callback. The background task below then works only
                                // on managed objects and never reads the pointer.
                                var data = (SHORT_MSI_EVENT) Marshal.PtrToStructure(pData, typeof(SHORT_MSI_EVENT));
                                eventObject = ShortMSIEvent.From(data);
                                break;
                            case CallBackEventType.EventFull1HzStType:
                                var data1 = (FULL_1HZ_MSI_EVENT) Marshal.PtrToStructure(pData,
                                    typeof(FULL_1HZ_MSI_EVENT));
                                eventObject = Full1HzMSIEvent.From(data1);
                                break;
                            case CallBackEventType.EventFull1HzExtendedStType:
                                var data2 = (FULL_1HZ_EXTENDED_MSI_EVENT) Marshal.PtrToStructure(pData,
                                    typeof(FULL_1HZ_EXTENDED_MSI_EVENT));
                                eventObject = Full1HzExtendedMSIEvent.From(data2);
                                break;
                            case CallBackEventType.EventCalCalcStType:
                                var data3 =
                                    (CalibrationCalcEvent) Marshal.PtrToStructure(pData,
                                        typeof(CalibrationCalcEvent));
                                eventObject = CalibrationCalculationEvent.From(data3);
                                break;
                            // Timeout, end-limit and inactivity events carry no payload, so pData
                            // is not read for them.
                            case CallBackEventType.CommTimeout:
                                eventObject = new CommTimeoutEvent();
                                break;
                            case CallBackEventType.AcamMeasure:
                                var data4 = (ACAM_CALIB_EVENT) Marshal.PtrToStructure(pData,
                                    typeof(ACAM_CALIB_EVENT));
                                eventObject = AcamCalibrationEvent.From(data4);
                                break;
                            case CallBackEventType.EndLimitRec:
                                eventObject = new EndLimitRecEvent();
                                break;
                            case CallBackEventType.Inactivity:
                                eventObject = new InactivityEvent();
                                break;
                            // The two byte-type codes are recognised but build no event object, so
                            // they reach neither the client nor the task below.
                            case CallBackEventType.EventFull1HzStByteType:
                                break;
                            case CallBackEventType.EventFull1HzExtendedStByteType:
                                break;
                        }

                        // Every code that passed the device-id check is logged, including codes
                        // that produce no event.
                        Log.DebugFormat("Received event callback {0}", code);

                        // Delivery runs on a thread-pool task, so the native callback returns
                        // without waiting for the client's handler. Tasks can run concurrently, so
                        // the client may see events in a different order than they arrived. An
                        // exception thrown by the handler stays inside its task.
                        Task.Factory.StartNew(() => {
                            if (eventObject != null)
                                pReceivedEventCallbackDelegate(eventObject);
                        });
                    };
                }
                else
                {
                    // A null delegate clears the native callback, so the library stops forwarding
                    // events.
                    m_notifyCallback = null;
                }

                try
                {
                    // Stored before the native registration, so GenerateLCDUpdateEvent uses the
                    // new delegate even if SetCallbackNotify throws.
                    m_receivedEventCallbackDelegate = pReceivedEventCallbackDelegate;
                    // Registration is tied to the current m_deviceId, so it is made after a
                    // connection has been defined.
                    OctaveCommWrapper.SetCallbackNotify(m_deviceId, m_notifyCallback, 0);
                }
                catch (Exception e)
                {
                    OnException(e, "SetCallback");
                }
            }
        }

        /// <summary>
        /// Generate an LCD Update Event based on calls to getlcd_update from external functions
        /// </summary>
        /// <param name="active">Active == true will generate an event according to the meter type(Octave or Sonata)</param>
        public void GenerateLCDUpdateEvent(bool active)
        {
            // Reads the field without taking SyncObject. A null delegate means the client has not
            // registered for events, so no meter query is made.
            if (m_receivedEventCallbackDelegate == null) //means we don't use events as callback.
                return;

            // The method returns at once; the meter type and the LCD data are queried on a
            // background task.
            Task.Factory.StartNew(() =>
            {
                LCDUpdateEvent lcdUpdateEvent = null;
                // Example: active false sends a plain LCDUpdateEvent(false) without querying the
                // meter. Active true on a non-Sonata meter calls GetOctaveLCDUpdate; if that read
                // fails, lcdUpdateEvent stays null and nothing is raised.
                if (!active)
                {
                    lcdUpdateEvent = new LCDUpdateEvent(false);
                }
                else if (!GetIsSonataMeter().IsSonataMeter)
                {
                    var response = GetOctaveLCDUpdate();
                    if (response.ResponseStatus == ResponseStatus.Success)
                        lcdUpdateEvent = new OctaveLCDUpdateEvent(active, response.OctaveLCDUpdateDTO);
                }
                else
                {
                    var response = GetSonataLCDUpdate();
                    if (response.ResponseStatus == ResponseStatus.Success)
                        lcdUpdateEvent = new SonataLCDUpdateEvent(active, response.SonataLCDUpdateDTO);
                }

                if (lcdUpdateEvent != null)
                {
                    // The delegate is read again on the task, so it is the one stored at this
                    // moment, which may differ from the one present when the method was called.
                    m_receivedEventCallbackDelegate(lcdUpdateEvent);
                }
            });
        }

        /// <summary>
        /// Gets the LORA configuration from the device.
        /// </summary>
        public GetLoraConfigurationResponse GetLoraConfiguration()
        {
            // Combines three reads (info, optional OMS parameters and RTC) into one response, all
            // under a single hold of SyncObject.
            lock (SyncObject)
            {
                try
                {
                    var getLoraConfigurationResponse = new GetLoraConfigurationResponse();
                    // LoraInfoDTO is copied whatever status the info read returned.
                    var loraInfoResponse = GetLoraInfo();
                    getLoraConfigurationResponse.LoraInfoDTO = loraInfoResponse.LoraInfoDTO;
                    // A default OMS DTO built with false. It is replaced only when the info read
                    // succeeded and reports OMS support.
                    getLoraConfigurationResponse.LoraOMSParamsDTO = new LoraOMSParamsDTO(false);

                    // The status check comes first, so HasOMS is read only after a successful info
                    // read.
                    if (loraInfoResponse.ResponseStatus == ResponseStatus.Success && loraInfoResponse.LoraInfoDTO.HasOMS)
                    {
                        var loraOMSParamsResponse = GetLoraOMSId();
                        getLoraConfigurationResponse.LoraOMSParamsDTO = loraOMSParamsResponse.LoraOMSParamsDTO;
                    }
                    // The RTC is read even when the info read failed.
                    var loraRTCResponse = GetLoraRTC();
                    getLoraConfigurationResponse.LoraTimeStampDTO = loraRTCResponse.LoraTimeStampDTO;
                    // Success is reported whenever no exception was thrown, even if one of the
                    // reads returned a failure status; those statuses are not copied into this
                    // response.
                    getLoraConfigurationResponse.ResponseStatus = ResponseStatus.Success;
                    return getLoraConfigurationResponse;
                }
                catch (Exception e)
                {
                    OnException(e, "GetLoraConfiguration");
                    // The exception path returns Failure, with every DTO left unset.
                    return new GetLoraConfigurationResponse {ResponseStatus = ResponseStatus.Failure};
                }
            }
        }

        #endregion Public methods
    }
}

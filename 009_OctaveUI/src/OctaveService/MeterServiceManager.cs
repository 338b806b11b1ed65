/*
 * Serves as the UI's gateway to the connected meter. Most public methods use the IMeterCommService
 * and IWaterMeter instances resolved from IOCContainer, can show a progress indicator, and start
 * an asynchronous command or operation. In the typical operation callback, a successful result is
 * copied into the in-memory meter model and WaterMeterDataUpdatedMessage is broadcast through the
 * MVVM Light Messenger. The indicator is then closed, an error notification is shown for a
 * non-success status, and the caller's delegate runs last if one was given. Most Set methods read
 * the values to send from the meter model, so callers must edit the model first; boolean or mask
 * arguments choose which sections travel. Connection settings come from Settings.Default through
 * GetCurrentConnectionConfiguration, which Login, ConnectAndAcquireMeterData and
 * GetDebugParameters all use.
 */
using Octave.Communication.Configuration;
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.DataTypes.Sonata;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.Communication.Service;
using Octave.Communication.Service.DataObjects;
using Octave.Communication.Service.Delegates;
using Octave.Communication.Service.Operations;
using Octave.Communication.Service.Operations.Delegates;
using Octave.Communication.Service.Operations.Get;
using Octave.Communication.Service.Operations.Set;
using Octave.Communication.Service.Operations.ZeroFlowCalibration;
using Octave.UI.Application;
using Octave.UI.Enums;
using Octave.UI.IOC;
using Octave.UI.Messages;
using Octave.UI.Messages.WaterMeterMessages;
using Octave.UI.OctaveService.Delegates;
using Octave.UI.OctaveService.Enums;
using Octave.UI.ProgressIndicator;
using Octave.UI.Properties;
using Octave.UI.SystemNotifications;
using Octave.UI.ViewModel.MainViewModels;
using Octave.WaterMeter.Configuration;
using Octave.WaterMeter.MeterLogic;
using Octave.WaterMeter.MeterLogic.Converters;
using Octave.WaterMeter.MeterLogic.DataObjects;
using Octave.WaterMeter.Recording;
using Octave.WaterMeter.Users;
using Octave.WaterMeter.ZeroFlowCalibration;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using WaterMeter.Validation;
using log4net;

namespace Octave.UI.OctaveService
{
    /// <summary>
    /// This class will manage all the interactions with the Octave Library
    /// </summary>
    public sealed class MeterServiceManager
    {
        /// <summary>
        /// Logger named after this class. It records the security level at login and any exception
        /// thrown while the configuration snapshot is saved on connect or disconnect, so those
        /// failures appear only in the log and never as a notification.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region "Current Objects"

        /// <summary>
        /// Gets the current octave manager singleton.
        /// </summary>
        /// <returns>The octave manager.</returns>
        public IMeterCommService GetCurrentMeterCommService()
        {
            // Asks the container on every call and keeps no field, so every method here works with
            // whatever IMeterCommService instance IOCContainer holds at that moment. Nothing is
            // cached between calls.
            return IOCContainer.Get<IMeterCommService>();
        }

        /// <summary>
        /// Gets the current configuration configuration.
        /// </summary>
        /// <returns>The current connection configuration.</returns>
        public ConnectionConfiguration GetCurrentConnectionConfiguration()
        {          
            // The NFC setting picks the transport. Either way, SimulationMode switches the
            // connection to Mode.SimClientMode instead of Mode.ActiveMode.
            if (!Settings.Default.NFC)
            {
                // int.Parse throws FormatException when SelectedBaudRate is not a plain integer
                // string. For example, "9600" becomes 9600, but "9600 bps" or an empty setting
                // throws. Nothing here catches it, so the exception reaches the caller, such as
                // Login before AuthenticateUser is even called.
                return ConnectionConfiguration.COMPortConnectionConfiguration(Settings.Default.ComPort,
                                                                              int.Parse(Settings.Default.SelectedBaudRate),
                                                                              Settings.Default.SimulationMode ? Mode.SimClientMode : Mode.ActiveMode);                   
            }
            else
            {
                // The NFC branch needs only the reader's serial number. The ComPort and
                // SelectedBaudRate settings are not read on this path, so a malformed baud rate
                // cannot fail an NFC connection.
                return ConnectionConfiguration.NFCConnectionConfiguration(Settings.Default.NFCSerialNumber,
                                                                         Settings.Default.SimulationMode ? Mode.SimClientMode : Mode.ActiveMode); 
            }
        }

        private void ShowGetOperationProgressIndicator(string pMessage)
        {
            // Titles the indicator with the Get resource so read operations share one heading.
            // pMessage becomes the body text, which the callers here build from Resources.Loading
            // plus a section name.
            ProgressIndicatorHelper.ShowIndicator(Resources.Get, pMessage);
        }

        private void ShowSetOperationProgressIndicator(string pMessage)
        {
            // Counterpart for writes. The heading is the Set resource, and the body text is
            // whatever the caller passes, typically Updating plus a section name.
            ProgressIndicatorHelper.ShowIndicator(Resources.Set, pMessage);
        }

        private void ShowErrorForFailedOperation(OperationBase pOperation)
        {
            // Relies on the operation's own success test rather than comparing a status value. A
            // successful operation produces no notification, and a failed one is reported by its
            // OperationType and OperationStatus.
            if (!pOperation.IsOperationSuccessful())
            {
                Octave.UI.SystemNotifications.SystemNotification.ShowError(pOperation.OperationType, pOperation.OperationStatus);
            }
        }

        /// <summary>
        /// Any status other than Success counts as a failure and produces a notification.
        /// </summary>
        private void ShowErrorForFailedCommand(MeterCommandType type, ResponseStatus status)
        {
            // Serves the calls that return a bare MeterCommandType and ResponseStatus instead of
            // an OperationBase, such as Login, the reset commands and the factory-settings
            // commands.
            if (status != ResponseStatus.Success)
            {
                Octave.UI.SystemNotifications.SystemNotification.ShowError(type, status);
            }
        }

        private string UpdateLoading(MeterCommandType responseType)
        {
            // Builds the progress text for acquisition-style calls from the translated command
            // name plus a fixed " Loaded" suffix; if TranslateEnum returns "X", the text is "X
            // Loaded". The suffix is a literal string, not a resource. ConnectAndAcquireMeterData,
            // RestoreFactorySettings and RestoreDistributor use it.
            return EnumTranslator.TranslateEnum(responseType)+" Loaded";
        }
        private string UpdateSaving(MeterCommandType responseType)
        {
            // Same shape as UpdateLoading with the suffix " Saved". SetMeterData uses it for each
            // command type it writes to the device.
            return EnumTranslator.TranslateEnum(responseType) + " Saved";
        }

        #endregion

        #region "Meter functions"

        /// <summary>
        /// Gets the current meter singleton.
        /// </summary>
        /// <returns>The meter.</returns>
        public IWaterMeter GetCurrentWaterMeter()
        {
            // Resolves the meter model from the container on each call. All Get results are
            // written into this object, and all Set values are read from it, so it is the shared
            // state that ties the methods together.
            return IOCContainer.Get<IWaterMeter>();
        }

        /// <summary>
        /// Loads the meter from configuration file.
        /// </summary>   
        public void LoadWaterMeterFromConfigurationFile(string pFilePath, OperationCompletedDelegate pCommandCompletedDelegate = null, bool pShowProgressIndicator = true)
        {
            // Only null is rejected here. An empty or nonexistent path is passed on unchanged to
            // LoadWaterMeterDataFromFile, and whatever that call does with it decides the outcome.
            if (pFilePath == null)
            {
                throw new ArgumentNullException("pFilePath");
            }

            // The file contents go into the shared meter model first, and SetMeterData then reads
            // that same model. This order is what sends the loaded configuration to the device;
            // reversing the two calls would write the previous model values instead.
            ConfigurationFile.LoadWaterMeterDataFromFile(pFilePath, GetCurrentWaterMeter());

            // Wraps the optional pCommandCompletedDelegate in a lambda with a null check.
            // SetMeterData invokes its delegate without testing for null, so passing a null
            // delegate straight through would throw inside the completion callback.
            SetMeterData(pReponseStatus =>
            {
                if (pCommandCompletedDelegate != null)
                {
                    pCommandCompletedDelegate(pReponseStatus);
                }
            },pShowProgressIndicator);

        }

        /// <summary>
        /// Logins into the Octave library.
        /// </summary>
        public void Login(List<String> roles,
                          LoginCompletedDelegate pLoginCompletedDelegate,
                          bool pShowProgressIndicator = true)
        {
            // The login indicator opened here is closed at the top of the authentication callback,
            // before any result handling. It is therefore gone on the success path, the rejection
            // paths and the plain failure path alike.
            if (pShowProgressIndicator)
            {
                ProgressIndicatorHelper.ShowIndicator(Resources.Login,Resources.Login + "...");
            }

            // Authenticates with the given role names over the connection built from the current
            // settings. The final true argument is passed straight through to AuthenticateUser.
            // The callback receives the command type, the status and the parameters object that
            // carries the version and security level.
            GetCurrentMeterCommService().AuthenticateUser(roles,
                                                       GetCurrentConnectionConfiguration(),
                                                       (pType, pStatus, pParams) =>
                                                       {
                                                           if (pShowProgressIndicator)
                                                           {
                                                               ProgressIndicatorHelper.CloseIndicator();
                                                           }

                                                            // Only a successful authentication goes on to the
                                                            // version and privilege checks. Any other status
                                                            // skips them, gets an error notification and is
                                                            // passed to the caller unchanged.
                                                            if (pStatus == ResponseStatus.Success)
                                                            {
                                                                // The device version from the response is parsed
                                                                // once and reused twice: for the minimum-version
                                                                // comparison and for the Major, Minor and Build
                                                                // values handed to ValidationMananer later.
                                                                DeviceVersion octaveActualSwVersion = DeviceVersion.From(pParams.DeviceVersion);
                                                                bool bCanAccessApp = true;
                                                                // Sonata and Octave devices each have their own
                                                                // minimum. A negative CompareVersion result is
                                                                // treated as "older than the minimum" and blocks
                                                                // access. Both tests run, but IsSonata makes only
                                                                // one of them able to fire for a given device.
                                                                if (pParams.IsSonata && octaveActualSwVersion.CompareVersion(DeviceVersion.MinSonataVersionSupported) < 0)
                                                                {
                                                                    bCanAccessApp = false;
                                                                }
                                                                if (!pParams.IsSonata && octaveActualSwVersion.CompareVersion(DeviceVersion.MinOctaveVersionSupported) < 0)
                                                                {
                                                                    bCanAccessApp = false;
                                                                }

                                                            // A device that fails the version test is
                                                            // disconnected before the caller is told anything.
                                                            // The status is rewritten to VERSION_NOT_SUPPORTED,
                                                            // so the caller sees a failure even though
                                                            // authentication itself succeeded. The return stops
                                                            // the security-level code below from running.
                                                            if (!bCanAccessApp)
                                                            {
                                                                pStatus = ResponseStatus.VERSION_NOT_SUPPORTED;
                                                                // The VersionNotSupported notification and the
                                                                // caller's delegate both run inside the disconnect
                                                                // callback. The disconnect's own result is ignored,
                                                                // so the caller is notified whether or not the
                                                                // disconnect succeeded.
                                                                GetCurrentMeterCommService().Disconnect((cmd, pResult) => 
                                                                {
                                                                    SystemNotification.ShowError(Resources.VersionNotSupported);
                                                                    pLoginCompletedDelegate(pType, pStatus);

                                                                });
                                                                return;
                                                            }

                                                            // The security level is decoded only once the
                                                            // version check has passed, and it is logged at Info
                                                            // level before the privilege test uses it.
                                                            SecurityLevel securityLevel = SecurityLevel.From(pParams.SecurityLevel);
                                                            Log.Info("Security Level : " + securityLevel.Level.ToString());

                                                            // Supervisor and Administrator logins also require
                                                            // ApplicationHelper.PrivilegeExists; lower levels
                                                            // skip this check entirely. Without the privilege,
                                                            // the link is dropped as in the version case. The
                                                            // status reported is again VERSION_NOT_SUPPORTED,
                                                            // but the notification uses the LoginDistributor
                                                            // text.
                                                            if (securityLevel.Level == SecLevel.Supervisor || securityLevel.Level == SecLevel.Administrator)
                                                            {
                                                                if (!ApplicationHelper.PrivilegeExists)
                                                                {
                                                                    pStatus = ResponseStatus.VERSION_NOT_SUPPORTED;
                                                                    // As in the version branch, the LoginDistributor
                                                                    // notification and the caller's delegate wait for
                                                                    // the disconnect callback and do not look at its
                                                                    // result.
                                                                    GetCurrentMeterCommService().Disconnect((cmd, pResult) => {
                                                                        SystemNotification.ShowError(Resources.LoginDistributor);
                                                                        pLoginCompletedDelegate(pType, pStatus);

                                                                    });

                                                                    return;
                                                                }
                                                            }
                                                            // Hands the security level and the three version
                                                            // numbers to the validation layer before the caller
                                                            // hears of success. Validation that depends on them
                                                            // is therefore set up by the time the caller reacts
                                                            // to the login.
                                                            global::WaterMeter.Validation.ValidationMananer.SetConnectionInfo(pParams.SecurityLevel.SecLevel,octaveActualSwVersion.Major,octaveActualSwVersion.Minor,octaveActualSwVersion.Build);

                                                            // End of the success path. The
                                                            // ShowErrorForFailedCommand call below is reached
                                                            // only for statuses other than Success, so a
                                                            // successful login never produces a notification.
                                                            pLoginCompletedDelegate(pType, pStatus);                                                            return;
                                                        }
                                                        // Reached only when AuthenticateUser itself did not
                                                        // return Success. The error is shown first, then the
                                                        // caller's delegate receives the same type and
                                                        // status.
                                                        ShowErrorForFailedCommand(pType, pStatus);
                                                        pLoginCompletedDelegate(pType, pStatus);                                                      
                                                           
                                                       },true);
        }

        /// <summary>
        /// Connects and acquires the meter data.
        /// </summary>  
        public void ConnectAndAcquireMeterData(User pUser,
                                               ConnectAcquireMeterDataCompletedDelegate pConnectAcquireMeterDataCompletedDelegate,
                                               bool pShowProgressIndicator = true)
        {
            // Opens a Loading indicator whose body text is replaced by the progress callback as
            // each command completes. The completion callback closes it.
            if (pShowProgressIndicator)
            {
                ProgressIndicatorHelper.ShowIndicator(Resources.Loading + " " + Resources.MeterData, Resources.Loading + "...");
            }

            // Three callbacks are passed: one reporting each command type as it is read, one
            // receiving the final status with the configuration and functions DTOs, and an event
            // handler. The event handler receives the events the meter pushes over this
            // connection.
            GetCurrentMeterCommService().ConnectAndAcquireMeterData(GetCurrentConnectionConfiguration(),type=>
                                                                                                                {
                                                                                                                    if (pShowProgressIndicator)
                                                                                                                    {             
                                                                                                                       // Each finished command replaces the indicator text
                                                                                                                       // with its translated name plus " Loaded", so the
                                                                                                                       // user sees which part of the meter data was read
                                                                                                                       // last.
                                                                                                                       ProgressIndicatorHelper.ReportProgress(UpdateLoading(type));
                                                                                                                     
                                                                                                                    }
                                                                                                                },
                                                                    (pType, pStatus, pData, pFunctionsData) =>
                                                                    {
                                                                        // The meter model is resolved once and used for the
                                                                        // whole completion callback, including the object
                                                                        // passed to the caller and the one carried in the
                                                                        // update message.
                                                                        var meter = GetCurrentWaterMeter();

                                                                        if (pShowProgressIndicator)
                                                                        {
                                                                            ProgressIndicatorHelper.CloseIndicator();
                                                                        }

                                                                        // On success the user is stored and the model is
                                                                        // filled from pData and pFunctionsData before
                                                                        // anything else reads it. The file save, the LoRa
                                                                        // check and the caller's delegate all see the
                                                                        // freshly acquired values.
                                                                        if (pStatus == ResponseStatus.Success)
                                                                        {
                                                                            meter.SetUser(pUser);
                                                                            meter.UpdateMeterConfiguration(pData, pFunctionsData);
                                                                            // Writes a configuration snapshot marked
                                                                            // MeterState.Started into the configured folder
                                                                            // under the configured base name. A failure here is
                                                                            // only logged, so a disk or file problem never stops
                                                                            // the connection from completing.
                                                                            try
                                                                            {
                                                                                ConfigurationFile.SaveWaterMeterToFile(meter,
                                                                                                                                                                                    ApplicationHelper.UiVersion,
                                                                                                                                                                                    Settings.Default.
                                                                                                                                                                                        ConfigurationFileFolder,
                                                                                                                                                                                    Settings.Default.
                                                                                                                                                                                        ConfigurationFileBaseName,
                                                                                                                                                                                    MeterState.
                                                                                                                                                                                        Started);
                                                                            }
                                                                            catch (Exception e)
                                                                            {
                                                                                Log.Error(e.Message, e);                                   
                                                                            }

                                                                            if (pData.EncoderExtInterfaceDTO != null)
                                                                            {
                                                                                if (pData.FWSoftwareVersionDTO.DeviceVersionDTO.Major < 5 && pData.FWSoftwareVersionDTO.DeviceVersionDTO.Minor <= 60 && pData.FWSoftwareVersionDTO.DeviceVersionDTO.Build <= 11)
                                                                                {
                                                                                    if ((pData.EncoderExtInterfaceDTO.EncoderExtConfigDTO.SendFlags & 0x00) != 0)
                                                                                    {
                                                                                        pStatus = ResponseStatus.VERSION_NOT_SUPPORTED;
                                                                                        SystemNotification.ShowError(Resources.VersionNotSupported_LowCost);
                                                                                        return;
                                                                                    }
                                                                                }
                                                                            }
                                                                          
                                                                            // When the meter reports LoRa as its communication
                                                                            // mode, the LoRa info, OMS parameters and timestamp
                                                                            // blocks are inspected. The outcome decides whether
                                                                            // an error for LoraParameters is shown.
                                                                            if (pData.CommunicationModeDTO.Mode == (uint)SonataOutputType.LORA)
                                                                            {                                                                              
                                                                              
                                                                                if (!pData.LoraInfoDTO.IsValid || (pData.LoraInfoDTO.IsValid && pData.LoraInfoDTO.HasOMS && !pData.LoraOMSParamsDTO.IsValid || !pData.LoraTimeStampDTO.IsValid))
                                                                                {
                                                                                    Log.Info("display MeterCommandType.LoraParameters");
                                                                                    // The notification reuses VERSION_NOT_SUPPORTED as
                                                                                    // its status text. pStatus itself is left as
                                                                                    // Success, so the connection still completes and the
                                                                                    // caller still receives success.
                                                                                    SystemNotification.ShowError(MeterCommandType.LoraParameters, ResponseStatus.VERSION_NOT_SUPPORTED);
                                                                                }                                                                              
                                                                            }
                                                                        }

                                                                        // Runs for every status that reaches this point,
                                                                        // with the meter model whether or not it was filled.
                                                                        // The caller's delegate is invoked before
                                                                        // WaterMeterDataUpdatedMessage is sent.
                                                                        pConnectAcquireMeterDataCompletedDelegate(pType,
                                                                                                                  pStatus,
                                                                                                                  meter);
                                                                        // The data-updated broadcast goes out only on
                                                                        // success. On failure the caller alone is told, and
                                                                        // views listening for model changes are not
                                                                        // refreshed.
                                                                        if (pStatus == ResponseStatus.Success)
                                                                        {
                                                                            Messenger.Default.Send(new WaterMeterDataUpdatedMessage(meter));
                                                                        }

                                                                    }, (pEvent =>
                                                                    {
                                                                        // Each pushed event is first handed to the meter
                                                                        // model, then dispatched by its EventObjectType. It
                                                                        // is then broadcast as
                                                                        // WaterMeterEventReceivedMessage whatever its type,
                                                                        // so listeners of that message see every event,
                                                                        // including those handled by a case below.
                                                                        GetCurrentWaterMeter().ReceivedEvent(pEvent);

                                                                        switch (pEvent.EventObjectType)
                                                                        {
                                                                            case EventObjectType.CalibrationCalculation:
                                                                                // Calibration calculation events go to the
                                                                                // ZeroFlowCalibrationManager taken from the
                                                                                // container. The cast depends on
                                                                                // CalibrationCalculation events being instances of
                                                                                // CalibrationCalculationEvent; a mismatch would
                                                                                // throw InvalidCastException inside the handler.
                                                                                ZeroFlowCalibrationManager manager = IOCContainer.Get<ZeroFlowCalibrationManager>();
                                                                                CalibrationCalculationEvent calcultationEvent = (CalibrationCalculationEvent)pEvent;
                                                                                manager.ReceivedCalibrationEvent(calcultationEvent);
                                                                                break;
                                                                            case EventObjectType.AcamCalibration:
                                                                                AcamCalibrationEvent acamCalibrationEvent = (AcamCalibrationEvent)pEvent;
                                                                                break;
                                                                            // A communication timeout and an inactivity event produce
                                                                            // the same message, so listeners treat both as a
                                                                            // dropped link.
                                                                            case EventObjectType.CommTimeout:
                                                                                Messenger.Default.Send(new WaterMeterLostConnectionMessage());
                                                                                break;
                                                                            case EventObjectType.Inactivity:
                                                                                Messenger.Default.Send(new WaterMeterLostConnectionMessage());
                                                                                break;
                                                                            case EventObjectType.EndLimitRec:
                                                                                // An end-of-recording-limit event tells the
                                                                                // RecordingManager from the container that the
                                                                                // recording has finished.
                                                                                RecordingManager manager2 = IOCContainer.Get<RecordingManager>();
                                                                                manager2.RecordingCompleted();
                                                                                break;
                                                                            case EventObjectType.LCDUpdate:
                                                                                // LCD update events are relayed to the UI as a
                                                                                // WaterMeterLCDUpdateMessage carrying the event's
                                                                                // Active value.
                                                                                LCDUpdateEvent tempEvent = (LCDUpdateEvent)pEvent;
                                                                                WaterMeterLCDUpdateMessage message = new WaterMeterLCDUpdateMessage(tempEvent.Active);
                                                                                bool sonata = tempEvent.Sonata;                                                                              
                                                                                Messenger.Default.Send(message);
                                                                                break;
                                                                            // Event types without a case here get no special
                                                                            // handling. They still reach the model call above
                                                                            // and the general broadcast below.
                                                                            default:
                                                                                break;
                                                                        }

                                                                        // Sent after the switch, so specialised handling
                                                                        // such as the lost-connection message or the
                                                                        // calibration forwarding happens before listeners of
                                                                        // the general event message run.
                                                                        Messenger.Default.Send(new WaterMeterEventReceivedMessage(pEvent));
                                                                    }));
        }

        /// <summary>
        /// Sets the meter data.
        /// </summary>    
        public void SetMeterData(OperationCompletedDelegate pOperationCompletedDelegate,
                                 bool pShowProgressIndicator = true)
        {
            // Builds the indicator text with String.Concat, giving Saving, a space and MeterData
            // as the title and Saving followed by an ellipsis as the body.
            if (pShowProgressIndicator)
            {
                ProgressIndicatorHelper.ShowIndicator(String.Concat(Resources.Saving, " ", Resources.MeterData),String.Concat( Resources.Saving ,"...")) ;
            }

            // Both DTOs are filled by GetMeterConfiguration from the current model. Whatever the
            // model holds at this moment, including data just loaded from a file, is what gets
            // written to the device.
            ConfigurationDTO config = null;
            FunctionsDTO functions = null;

            GetCurrentWaterMeter().GetMeterConfiguration(out config, out functions);

            // Writes the configuration and functions in one service call. The first callback
            // reports progress per command type, and the second reports the overall result.
            GetCurrentMeterCommService().SetMeterData(config,
                                                      functions,
                                                      type =>
                                                          {
                                                              if (pShowProgressIndicator)
                                                              {
                                                                  // Each command type written replaces the indicator
                                                                  // text with its translated name plus " Saved".
                                                                  ProgressIndicatorHelper.ReportProgress(UpdateSaving(type));
                                                              }
                                                          },
                                                      (pType, pStatus) =>
                                                          {
                                                              if (pShowProgressIndicator)
                                                              {
                                                                  // The indicator is closed before the error
                                                                  // notification and before the caller's delegate, so
                                                                  // neither is hidden behind it.
                                                                  ProgressIndicatorHelper.CloseIndicator();
                                                              }
                                                              if (pStatus != ResponseStatus.Success)
                                                              {
                                                                  ShowErrorForFailedCommand(pType,pStatus);
                                                              }
                                                              // Called without a null check, so callers must
                                                              // always supply a delegate.
                                                              // LoadWaterMeterFromConfigurationFile wraps its
                                                              // optional delegate for exactly this reason.
                                                              pOperationCompletedDelegate(pStatus);
                                                              // The update message goes out after the caller's
                                                              // delegate and only on success. No model fields are
                                                              // changed here, because the values sent were already
                                                              // in the model.
                                                              if (pStatus == ResponseStatus.Success)
                                                              {
                                                                  IWaterMeter meter = GetCurrentWaterMeter();
                                                                  Messenger.Default.Send(new WaterMeterDataUpdatedMessage(meter));
                                                              }
                                                          });
        }

        /// <summary>
        /// Disconnects from the water meter.
        /// </summary>  
        public void Disconnect(DisconnectCompletedDelegate pDisconnectCompletedDelegate, bool pShowProgressIndicator = true)
        {
            // Before the link is closed, a snapshot marked MeterState.Stopped is saved, but only
            // when a meter is resolved and the service reports a live connection. Any exception in
            // this block is logged and disconnecting goes ahead.
            try
            {
                IWaterMeter meter = GetCurrentWaterMeter();

                if (meter != null)
                {
                    if (GetCurrentMeterCommService().IsConnected())
                    {
                        ConfigurationFile.SaveWaterMeterToFile(meter,
                                                                                                        ApplicationHelper.UiVersion,
                                                                                                        Settings.Default.
                                                                                                            ConfigurationFileFolder,
                                                                                                        Settings.Default.
                                                                                                            ConfigurationFileBaseName,
                                                                                                        MeterState.Stopped);
                    }

                }
            }
            catch (Exception e)
            {
                 Log.Error(e.Message, e);                
            }

            // The indicator is shown only after the snapshot save, so a slow file write happens
            // before the Disconnecting message appears.
            if (pShowProgressIndicator)
            {
                ProgressIndicatorHelper.ShowIndicator(Resources.Info, Resources.Disconnecting);
            }

            // WaterMeterDisconnectingMessage is sent before the command, so listeners learn about
            // the disconnect whether or not it later succeeds.
            Messenger.Default.Send(new WaterMeterDisconnectingMessage());

            // The completion callback closes the indicator, informs the caller if a delegate was
            // given, and then decides on navigation from the status.
            GetCurrentMeterCommService().Disconnect((pType, pStatus) =>
            {
                if (pShowProgressIndicator)
                {
                    ProgressIndicatorHelper.CloseIndicator();
                }

                // The delegate is optional here, unlike in SetMeterData, and receives only the
                // status.
                if (pDisconnectCompletedDelegate != null)
                {
                    pDisconnectCompletedDelegate(pStatus);
                }
                // Only a successful disconnect sends the main window back to WelcomeView. On
                // failure the current view stays in place and the caller's delegate is the only
                // signal.
                if (pStatus == ResponseStatus.Success)
                {
                    Messenger.Default.Send(new MainWindowNavigationMessage(ViewModel.MainViewModels.MainView.MainViewType.WelcomeView));
                }
            });
        }

        /// <summary>
        /// Gets the volume totalizer.
        /// </summary>        
        public void GetVolumeTotalizer(GetVolumeTotalizerCompletionDelegate pCompletionDelegate)
        {
            // No progress indicator is used. Any non-success status shows an error, but the
            // completion delegate is invoked only on success, with the converted totalizer as its
            // second argument.
            GetCurrentMeterCommService().GetVolumeTotalizer(pReponse =>
            {
                ShowErrorForFailedCommand(pReponse.ResponseType,pReponse.ResponseStatus);
                if (pReponse.ResponseStatus == ResponseStatus.Success)
                {
                    // The generic response is cast to GetVolumeTotalizerResponse to reach its DTO,
                    // which VolumeTotalizer.From turns into the model type handed to the caller.
                    // The meter model itself is not updated.
                    var volumeTotalizer = VolumeTotalizer.From(((GetVolumeTotalizerResponse) pReponse).VolumeTotalizerDTO);
                    
                    pCompletionDelegate(pReponse.ResponseStatus,volumeTotalizer);
                }
            });
        }

        /// <summary>
        /// Gets the volume totalizer backup.
        /// </summary>        
        public void GetVolumeTotalizerBackup(GetVolumeTotalizerBackupCompletionDelegate pCompletionDelegate)
        {
            // Same pattern as GetVolumeTotalizer for the backup value. There is no indicator, the
            // error is shown for any failure, and the delegate runs only on success.
            GetCurrentMeterCommService().GetVolumeTotalizerBackup(pReponse =>
            {
                ShowErrorForFailedCommand(pReponse.ResponseType, pReponse.ResponseStatus);
                if (pReponse.ResponseStatus == ResponseStatus.Success)
                {
                    // Casts to GetVolumeTotalizerBackupResponse and converts its DTO with
                    // VolumeTotalizerBackup.From. The result goes only to the caller, not into the
                    // meter model.
                    var volumeTotalizerBackup = VolumeTotalizerBackup.From(((GetVolumeTotalizerBackupResponse)pReponse).VolumeTotalizerBackupDTO);

                    pCompletionDelegate(pReponse.ResponseStatus, volumeTotalizerBackup);
                }
            });
        }
        #endregion


        #region "Get Operations"


        /// <summary>
        /// Gets the measurement threshold.
        /// </summary>       
        public void GetMeasureThreshold(OperationCompletedDelegate pCompletedDelegate = null,
            bool pShowProgressIndicator = true)
        {

            // The Get-operation methods below share one order. They show an optional indicator,
            // build the operation, and on success copy its DTOs into the model and broadcast. They
            // then close the indicator, show an error on failure and call the optional delegate.
            if (pShowProgressIndicator)
            {
                ShowGetOperationProgressIndicator(Resources.Loading + " " + Resources.MeasureThreshold);
            }

            // The operation takes no input. The values read come back on its DTO properties once
            // ExecuteOperationAsync completes.
            var operation = new GetMeasureThresholdOperation();

            GetCurrentMeterCommService().ExecuteOperationAsync(operation,pOperation =>
            {
                // The callback receives an OperationBase and casts it back to the concrete type to
                // reach the result DTOs. This depends on the service passing back an operation of
                // the type it was given.
                var finalOperation = (GetMeasureThresholdOperation) pOperation;

                if (finalOperation.IsOperationSuccessful())
                {
                    // Only FlowLimit is refreshed from this read. On failure the model keeps its
                    // previous values and no update message is sent.
                    GetCurrentWaterMeter().FlowLimit.Update(finalOperation.FlowLimitDTO);

                    Messenger.Default.Send(new WaterMeterDataUpdatedMessage(GetCurrentWaterMeter()));
                }

                // The indicator is closed after the model update and the broadcast, and before the
                // error notification, so the error is never hidden behind it.
                if (pShowProgressIndicator)
                {
                    ProgressIndicatorHelper.CloseIndicator();
                }

                ShowErrorForFailedOperation(finalOperation);
                if (pCompletedDelegate != null)
                {
                    // The delegate receives the operation's status, which is the same status the
                    // error notification above is based on.
                    pCompletedDelegate(finalOperation.OperationStatus);
                }
            });
        }

        /// <summary>
        /// Gets the alarm threshold.
        /// </summary>       
        public void GetAlarmThreshold(OperationCompletedDelegate pCompletedDelegate = null,
            bool pShowProgressIndicator = true)
        {
            if (pShowProgressIndicator)
            {
                ShowGetOperationProgressIndicator(Resources.Loading + " " + Resources.AlarmThresholds);
            }

            // No parameters are sent. The operation reads the alarm-related sections that are
            // applied below.
            var operation = new GetAlarmThresholdOperation();

            GetCurrentMeterCommService().ExecuteOperationAsync(operation, pOperation =>
                                                                          {
                                                                              var finalOperation = (GetAlarmThresholdOperation) pOperation;

                                                                              if (finalOperation.IsOperationSuccessful())
                                                                              {
                                                                                  // One read refreshes three model sections at once:
                                                                                  // FlowAlarm, AlarmConfig and FlowAlarmDuration, each
                                                                                  // from its own DTO. A failure leaves all three
                                                                                  // untouched.
                                                                                  GetCurrentWaterMeter().FlowAlarm.Update(finalOperation.FlowAlarmDTO);
                                                                                  GetCurrentWaterMeter().AlarmConfig.Update(finalOperation.AlarmCfgDTO);
                                                                                  GetCurrentWaterMeter().FlowAlarmDuration.Update(finalOperation.FlowAlarmDurationDTO);

                                                                                  Messenger.Default.Send(new WaterMeterDataUpdatedMessage(GetCurrentWaterMeter()));
                                                                              }

                                                                              if (pShowProgressIndicator)
                                                                              {
                                                                                   ProgressIndicatorHelper.CloseIndicator();
                                                                              }

                                                                              ShowErrorForFailedOperation(finalOperation);

                                                                              if (pCompletedDelegate != null)
                                                                              {
                                                                                  // Optional delegate, called last with the final
                                                                                  // status whether the read succeeded or not.
                                                                                  pCompletedDelegate(finalOperation.OperationStatus);
                                                                              }
                                                                          });
        }

        /// <summary>
        /// Gets the display settings.
        /// </summary>
        public void GetDisplaySettings(OperationCompletedDelegate pCompletedDelegate = null,
            bool pShowProgressIndicator = true)
        {
            if (pShowProgressIndicator)
            {
                ShowGetOperationProgressIndicator(Resources.Loading + " " + Resources.DisplaySettings);
            }

            // Reads display, alarm, limit and event-type data together, plus the Octave-only
            // display sections used below.
            var operation = new GetDisplaySettingsOperation();

            GetCurrentMeterCommService().ExecuteOperationAsync(operation,pOperation =>
            {
                var finalOperation = (GetDisplaySettingsOperation) pOperation;

                if (finalOperation.IsOperationSuccessful())
                {
                    IWaterMeter meter = GetCurrentWaterMeter();

                    // The display read also carries FlowAlarm, FlowLimit and MeterEventType, so
                    // those model sections are replaced here as well, not only the display
                    // properties.
                    meter.DisplayProperties.Update(finalOperation.DisplaySettingsDTO);
                    meter.FlowAlarm.Update(finalOperation.FlowAlarmDTO);
                    meter.FlowLimit.Update(finalOperation.FlowLimitDTO);
                    meter.MeterEventType.Update(finalOperation.MeterEventTypeDTO);

                    // DisplayFactor and FlowDisplayFilter are applied only for Octave meters. For
                    // other meter types those DTOs are not copied, and the model keeps its current
                    // values for them.
                    if (meter.MeterType == MeterType.Octave)
                    {
                        meter.DisplayFactor.Update(finalOperation.DisplayFactorDTO);
                        meter.FlowDisplayFilter.Update(finalOperation.FlowDisplayFilterDTO);
                    }

                    // Broadcast with the local meter reference, the same instance that was just
                    // updated.
                    Messenger.Default.Send(new WaterMeterDataUpdatedMessage(meter));

                }

                if (pShowProgressIndicator)
                {
                    ProgressIndicatorHelper.CloseIndicator();
                }

                ShowErrorForFailedOperation(finalOperation);

                if (pCompletedDelegate != null)
                {
                    pCompletedDelegate(finalOperation.OperationStatus);
                }
            });
        }

        /// <summary>
        /// Gets the sonata specific display settings.
        /// </summary>
        public void GetSonataDisplaySettings(OperationCompletedDelegate pCompletedDelegate = null,
            bool pShowProgressIndicator = true)
        {
            if (pShowProgressIndicator)
            {
                ShowGetOperationProgressIndicator(Resources.Loading + " " + Resources.DisplaySettings);
            }

            // Sonata variant of the display read. It uses its own operation class, and the model
            // sections applied match GetDisplaySettings minus the Octave-only ones.
            var operation = new GetSonataDisplaySettingsOperation();

            GetCurrentMeterCommService().ExecuteOperationAsync(operation, pOperation =>
            {
                var finalOperation = (GetSonataDisplaySettingsOperation)pOperation;

                if (finalOperation.IsOperationSuccessful())
                {
                    IWaterMeter meter = GetCurrentWaterMeter();

                    // The same four sections as the Octave read are replaced: display properties,
                    // flow alarm, flow limit and event types. Nothing meter-type-specific is
                    // handled here.
                    meter.DisplayProperties.Update(finalOperation.DisplaySettingsDTO);
                    meter.FlowAlarm.Update(finalOperation.FlowAlarmDTO);
                    meter.FlowLimit.Update(finalOperation.FlowLimitDTO);
                    meter.MeterEventType.Update(finalOperation.MeterEventTypeDTO);

                    Messenger.Default.Send(new WaterMeterDataUpdatedMessage(meter));

                }

                if (pShowProgressIndicator)
                {
                    ProgressIndicatorHelper.CloseIndicator();
                }

                ShowErrorForFailedOperation(finalOperation);

                if (pCompletedDelegate != null)
                {
                    pCompletedDelegate(finalOperation.OperationStatus);
                }
            });
        }


        /// <summary>
        /// Gets the meter info.
        /// </summary>
        public void GetMeterInfo(OperationCompletedDelegate pCompletedDelegate = null,
            bool pShowProgressIndicator = true)
        {

            if (pShowProgressIndicator)
            {
                ShowGetOperationProgressIndicator(Resources.Loading + " " + Resources.MeterInfo);
            }

            // The meter is captured before the request and reused in the callback, so the result
            // is applied to the instance that was current when the read was started.
            IWaterMeter waterMeter = GetCurrentWaterMeter();

            // The constructor flag tells the operation whether the meter is an Octave. It is the
            // same test that later decides whether PipeStandard is applied.
            var operation = new GetMeterInfoOperation(waterMeter.MeterType == MeterType.Octave);

            GetCurrentMeterCommService().ExecuteOperationAsync(operation,(OperationBase pOperation) =>
                                                                                                                 {
                                                                                                                     var finalOperation = (GetMeterInfoOperation) pOperation;

                                                                                                                     if (finalOperation.IsOperationSuccessful())
                                                                                                                     {
                                                                                                                         // Device identity and geometry are refreshed for
                                                                                                                         // every meter type on success.
                                                                                                                         waterMeter.DeviceID.Update(finalOperation.DeviceIdDTO);
                                                                                                                         waterMeter.Geometry.Update(finalOperation.GeometryDTO);

                                                                                                                         // The pipe standard section is applied only to
                                                                                                                         // Octave meters. For other types the result is not
                                                                                                                         // copied and the model section is left as it was.
                                                                                                                         if (waterMeter.MeterType == MeterType.Octave)
                                                                                                                         {
                                                                                                                             waterMeter.PipeStandard.Update(finalOperation.PipeStandardTypeDTO);
                                                                                                                         }

                                                                                                                         Messenger.Default.Send(new WaterMeterDataUpdatedMessage(GetCurrentWaterMeter()));
                                                                                                                     }

                                                                                                                     if (pShowProgressIndicator)
                                                                                                                     {
                                                                                                                         ProgressIndicatorHelper.CloseIndicator();
                                                                                                                     }

                                                                                                                     ShowErrorForFailedOperation(finalOperation);
                                                                                                                     if (pCompletedDelegate != null)
                                                                                                                     {
                                                                                                                         pCompletedDelegate(finalOperation.OperationStatus);
                                                                                                                     }
                                                                                                                 });
        }

        /// <summary>
        /// Gets the measurement parameters.
        /// </summary>
        public void GetMeasurementParameters(OperationCompletedDelegate pCompletedDelegate = null,
            bool pShowProgressIndicator = true)
        {

            if (pShowProgressIndicator)
            {
                ShowGetOperationProgressIndicator(Resources.Loading + " " + Resources.MeterInfo);
            }

            // Reads the measurement parameters. The indicator text passed above is built from the
            // MeterInfo resource.
            var operation = new GetMeasurementParametersOperation();

            GetCurrentMeterCommService().ExecuteOperationAsync(operation, (OperationBase pOperation) =>
            {
                var finalOperation = (GetMeasurementParametersOperation) pOperation;

                if (finalOperation.IsOperationSuccessful())
                {
                    IWaterMeter meter = GetCurrentWaterMeter();

                    // AsicConfigurationSet is rebuilt from two DTOs at once, the configuration set
                    // and the high/low setup, so both parts always come from the same read.
                    meter.AsicConfigurationSet.Update(finalOperation.AsicConfigurationSetDTO,finalOperation.AsicHighLowSetupDTO);
                    // SystemTicks is refreshed from the same read, so both sections reflect one
                    // device response.
                    meter.SystemTicks.Update(finalOperation.SystemTicksDTO);

                    Messenger.Default.Send(new WaterMeterDataUpdatedMessage(GetCurrentWaterMeter()));
                }

                if (pShowProgressIndicator)
                {
                    ProgressIndicatorHelper.CloseIndicator();
                }

                ShowErrorForFailedOperation(finalOperation);
                if (pCompletedDelegate != null)
                {
                    pCompletedDelegate(finalOperation.OperationStatus);
                }
            });
        }

        /// <summary>
        /// Gets the sonata measurement parameters.
        /// </summary>
        public void GetSonataMeasurementParameters(OperationCompletedDelegate pCompletedDelegate = null,
            bool pShowProgressIndicator = true)
        {

            if (pShowProgressIndicator)
            {
                ShowGetOperationProgressIndicator(Resources.Loading + " " + Resources.MeterInfo);
            }

            IWaterMeter waterMeter = GetCurrentWaterMeter();

            // The meter's ASIC type is given to the operation at construction, so the read is set
            // up for that ASIC before it runs.
            var operation = new GetSonataMeasParamsOperation(waterMeter.AsicType);

            GetCurrentMeterCommService().ExecuteOperationAsync(operation, (OperationBase pOperation) =>
            {
                var finalOperation = (GetSonataMeasParamsOperation)pOperation;

                if (finalOperation.IsOperationSuccessful())
                {
                    // SystemTicks is applied for every ASIC type.
                    waterMeter.SystemTicks.Update(finalOperation.SystemTicksDTO);

                    // ACAM registers are copied into the model only when the meter's ASIC type is
                    // ACAM. For other types the AcamRegisters section is not touched.
                    if (waterMeter.AsicType == AsicType.ACAM)
                    {
                        waterMeter.AcamRegisters.Update(finalOperation.AcamRegistersDTO);
                    }

                    Messenger.Default.Send(new WaterMeterDataUpdatedMessage(GetCurrentWaterMeter()));
                }

                if (pShowProgressIndicator)
                {
                    ProgressIndicatorHelper.CloseIndicator();
                }

                ShowErrorForFailedOperation(finalOperation);
                if (pCompletedDelegate != null)
                {
                    pCompletedDelegate(finalOperation.OperationStatus);
                }
            });
        }

        /// <summary>
        /// Gets the security settings.
        /// </summary>
        public void GetSecuritySettings(OperationCompletedDelegate pCompletedDelegate = null,
            bool pShowProgressIndicator = true)
        {

            if (pShowProgressIndicator)
            {
                ShowGetOperationProgressIndicator(Resources.Loading + " " + Resources.SecuritySettings);
            }

            // Reads the security configuration with no input parameters.
            var operation = new GetSecuritySettingsOperation();

            GetCurrentMeterCommService().ExecuteOperationAsync(operation, (OperationBase pOperation) =>
            {
                var finalOperation = (GetSecuritySettingsOperation) pOperation;

                if (finalOperation.IsOperationSuccessful())
                {
                    // The single SecurityConfiguration section is replaced. The model is left as
                    // it was on failure.
                    GetCurrentWaterMeter().SecurityConfiguration.Update(finalOperation.SecurityConfigurationDTO);

                    Messenger.Default.Send(new WaterMeterDataUpdatedMessage(GetCurrentWaterMeter()));
                }

                if (pShowProgressIndicator)
                {
                    ProgressIndicatorHelper.CloseIndicator();
                }

                ShowErrorForFailedOperation(finalOperation);
                if (pCompletedDelegate != null)
                {
                    pCompletedDelegate(finalOperation.OperationStatus);
                }
            });
        }

        /// <summary>
        /// Gets the meter clock settings.
        /// </summary>
        public void GetClockSettings(OperationCompletedDelegate pCompletedDelegate = null,
            bool pShowProgressIndicator = true)
        {

            if (pShowProgressIndicator)
            {
                ShowGetOperationProgressIndicator(Resources.Loading + " " + Resources.ClockSettings);
            }

            // Reads the real-time clock and the holiday settings in one operation.
            var operation = new GetClockSettingsOperation();

            GetCurrentMeterCommService().ExecuteOperationAsync(operation,(OperationBase pOperation) =>
                                                                                                                 {
                                                                                                                     var finalOperation = (GetClockSettingsOperation)pOperation;

                                                                                                                     if (finalOperation.IsOperationSuccessful())
                                                                                                                     {
                                                                                                                         IWaterMeter meter = GetCurrentWaterMeter();

                                                                                                                         // RTCDateTime and Holiday are replaced together. The
                                                                                                                         // model's CommunicationTimeout, which
                                                                                                                         // SetClockSettings can write, is not refreshed by
                                                                                                                         // this read.
                                                                                                                         meter.RTCDateTime.Update(finalOperation.RTCDateTimeDTO);
                                                                                                                         meter.Holiday.Update(finalOperation.HolidayDTO);

                                                                                                                         Messenger.Default.Send(new WaterMeterDataUpdatedMessage(GetCurrentWaterMeter()));
                                                                                                                     }

                                                                                                                     if (pShowProgressIndicator)
                                                                                                                     {
                                                                                                                         ProgressIndicatorHelper.CloseIndicator();
                                                                                                                     }

                                                                                                                     ShowErrorForFailedOperation(finalOperation);
                                                                                                                     if (pCompletedDelegate != null)
                                                                                                                     {
                                                                                                                         pCompletedDelegate(finalOperation.OperationStatus);
                                                                                                                     }
                                                                                                                 });
        }

        /// <summary>
        /// Gets the simulation parameters.
        /// </summary>
        public void GetSimulationParameters(OperationCompletedDelegate pCompletedDelegate = null,
            bool pShowProgressIndicator = true)
        {

            if (pShowProgressIndicator)
            {
                ShowGetOperationProgressIndicator(Resources.Loading + " " + Resources.SimulationParameters);
            }

            // Reads the simulation parameters in a single operation.
            var operation = new GetSimulationParametersOperation();

            GetCurrentMeterCommService().ExecuteOperationAsync(operation, (OperationBase pOperation) =>
            {
                var finalOperation = (GetSimulationParametersOperation) pOperation;

                if (finalOperation.IsOperationSuccessful())
                {
                    // Replaces SimulationParameters in the model.
                    GetCurrentWaterMeter().SimulationParameters.Update(finalOperation.SimulationParametersDTO);

                    Messenger.Default.Send(new WaterMeterDataUpdatedMessage(GetCurrentWaterMeter()));
                }

                if (pShowProgressIndicator)
                {
                    ProgressIndicatorHelper.CloseIndicator();
                }

                ShowErrorForFailedOperation(finalOperation);
                if (pCompletedDelegate != null)
                {
                    pCompletedDelegate(finalOperation.OperationStatus);
                }
            });
        }

        /// <summary>
        /// Gets the output settings.
        /// </summary>
        public void GetOutputSettings(OperationCompletedDelegate pCompletedDelegate = null,
            bool pShowProgressIndicator = true)
        {

            if (pShowProgressIndicator)
            {
                ShowGetOperationProgressIndicator(Resources.Loading + " " + Resources.OutputSettings);
            }

            var waterMeter = GetCurrentWaterMeter();

            // Octave output read. One operation returns every output module section that is
            // applied below.
            var operation = new GetOutputSettingsOperation();

            GetCurrentMeterCommService().ExecuteOperationAsync(operation,(OperationBase pOperation) =>
                                                                                                                 {
                                                                                                                     var finalOperation = (GetOutputSettingsOperation)pOperation;

                                                                                                                     if (finalOperation.IsOperationSuccessful())
                                                                                                                     {
                                                                                                                         // All eleven output sections are overwritten from
                                                                                                                         // one read, without null checks, so each of these
                                                                                                                         // model sections must exist when this runs.
                                                                                                                         waterMeter.CommunicationMode.Update(finalOperation.CommunicationModeDTO);
                                                                                                                         waterMeter.EncoderInterface.Update(finalOperation.EncoderInterfaceDTO);
                                                                                                                         waterMeter.PulseParameters.Update(finalOperation.PulseParametersDTO);
                                                                                                                         waterMeter.Q420Parameters.Update(finalOperation.Q420ParametersDTO);
                                                                                                                         waterMeter.ModbusInterface.Update(finalOperation.ModbusInterfaceDTO);
                                                                                                                         waterMeter.MbusInterface.Update(finalOperation.MbusInterfaceDTO);
                                                                                                                         waterMeter.MbusAdvConfig.Update(finalOperation.MbusAdvancedCnfgDTO);
                                                                                                                         waterMeter.AlarmOverPulse.Update(finalOperation.AlarmOverPulseDTO);
                                                                                                                         waterMeter.CzBaseConfig.Update(finalOperation.CzBaseConfigDTO);
                                                                                                                         waterMeter.CzConfig.Update(finalOperation.CzConfigDTO);
                                                                                                                         waterMeter.PulseAdvParameters.Update(finalOperation.PulseParAdvDTO);

                                                                                                                         Messenger.Default.Send(new WaterMeterDataUpdatedMessage(GetCurrentWaterMeter()));
                                                                                                                     }

                                                                                                                     if (pShowProgressIndicator)
                                                                                                                     {
                                                                                                                         ProgressIndicatorHelper.CloseIndicator();
                                                                                                                     }

                                                                                                                     ShowErrorForFailedOperation(finalOperation);
                                                                                                                     if (pCompletedDelegate != null)
                                                                                                                     {
                                                                                                                         pCompletedDelegate(finalOperation.OperationStatus);
                                                                                                                     }
                                                                                                                 });
        }

        /// <summary>
        /// Gets the sonata output settings.
        /// </summary>
        public void GetAllegroOutputSettings(OperationCompletedDelegate pCompletedDelegate = null,
            bool pShowProgressIndicator = true)
        {

            if (pShowProgressIndicator)
            {
                ShowGetOperationProgressIndicator(Resources.Loading + " " + Resources.SonataOutputSettings);
            }

            var waterMeter = GetCurrentWaterMeter();

            // Reads only the Allegro configuration block. The indicator reuses the
            // SonataOutputSettings resource text.
            var operation = new GetAllegroOutputSettingsOperation();
          
            GetCurrentMeterCommService().ExecuteOperationAsync(operation, (OperationBase pOperation) =>
            {
                var finalOperation = (GetAllegroOutputSettingsOperation) pOperation;

                if (finalOperation.IsOperationSuccessful())
                {                  
                    // Only AllegroConfiguration is refreshed on success.
                    waterMeter.AllegroConfiguration.Update(finalOperation.AllegroConfigDTO);
                    Messenger.Default.Send(new WaterMeterDataUpdatedMessage(GetCurrentWaterMeter()));
                }

                if (pShowProgressIndicator)
                {
                    ProgressIndicatorHelper.CloseIndicator();
                }

                ShowErrorForFailedOperation(finalOperation);
                if (pCompletedDelegate != null)
                {
                    pCompletedDelegate(finalOperation.OperationStatus);
                }
            });
        }

        /// <summary>
        /// Gets the sonata output settings.
        /// </summary>
        public void GetSonataOutputSettings(OperationCompletedDelegate pCompletedDelegate = null,
            bool pShowProgressIndicator = true)
        {

            if (pShowProgressIndicator)
            {
                ShowGetOperationProgressIndicator(Resources.Loading + " " + Resources.SonataOutputSettings);
            }

            var waterMeter = GetCurrentWaterMeter();

            // Sonata output read. It covers communication mode, encoder, the A3G blocks, pulses,
            // alarm-over-pulse, wireless M-Bus and advanced pulse parameters.
            var operation = new GetSonataOutputSettingsOperation();

            GetCurrentMeterCommService().ExecuteOperationAsync(operation, (OperationBase pOperation) =>
            {
                var finalOperation = (GetSonataOutputSettingsOperation)pOperation;

                if (finalOperation.IsOperationSuccessful())
                {
                    // The null-conditional calls skip any section the model does not have for this
                    // meter. A missing section stays absent instead of throwing, while the
                    // sections that exist are updated as usual.
                    waterMeter.CommunicationMode?.Update(finalOperation.CommunicationModeDTO);
                    waterMeter.EncoderInterface?.Update(finalOperation.EncoderInterfaceDTO);
                    waterMeter.A3GConfiguration?.Update(finalOperation.A3GConfigurationDTO);
                    waterMeter.A3GDsParameters?.Update(finalOperation.A3GDsParametersDTO);
                    waterMeter.A3GAdvCfg?.Update(finalOperation.A3GAdvCfgDTO);
                    waterMeter.A3GAdv2Cfg?.Update(finalOperation.A3GAdv2CfgDTO);
                    waterMeter.PulseParameters?.Update(finalOperation.PulseParametersDTO);
                    waterMeter.AlarmOverPulse?.Update(finalOperation.AlarmOverPulseDTO);
                    waterMeter.WmbusConfig?.Update(finalOperation.WmbusCfgDTO);
                   
                    waterMeter.PulseAdvParameters?.Update(finalOperation.PulseParAdvDTO);

                    Messenger.Default.Send(new WaterMeterDataUpdatedMessage(GetCurrentWaterMeter()));
                }

                if (pShowProgressIndicator)
                {
                    ProgressIndicatorHelper.CloseIndicator();
                }

                ShowErrorForFailedOperation(finalOperation);
                if (pCompletedDelegate != null)
                {
                    pCompletedDelegate(finalOperation.OperationStatus);
                }
            });
        }

        /// <summary>
        /// Gets the presure settings.
        /// </summary>
        public void GetPressureSettings(OperationCompletedDelegate pCompletedDelegate = null,
            bool pShowProgressIndicator = true)
        {

            if (pShowProgressIndicator)
            {
                ShowGetOperationProgressIndicator(Resources.Loading + " " + Resources.SonataOutputSettings);
            }

            var waterMeter = GetCurrentWaterMeter();

            // Reads the pressure sensor configuration. The indicator text is built from the
            // SonataOutputSettings resource.
            var operation = new GetPressureConfigOperation();

            GetCurrentMeterCommService().ExecuteOperationAsync(operation, (OperationBase pOperation) =>
            {
                var finalOperation = (GetPressureConfigOperation)pOperation;

                if (finalOperation.IsOperationSuccessful())
                {
                    // Only PressureSensorConfig is replaced on success.
                    waterMeter.PressureSensorConfig.Update(finalOperation.PressureSensorCfgDTO);
                    Messenger.Default.Send(new WaterMeterDataUpdatedMessage(GetCurrentWaterMeter()));
                }

                if (pShowProgressIndicator)
                {
                    ProgressIndicatorHelper.CloseIndicator();
                }

                ShowErrorForFailedOperation(finalOperation);
                if (pCompletedDelegate != null)
                {
                    pCompletedDelegate(finalOperation.OperationStatus);
                }
            });
        }

        /// <summary>
        /// Gets the meter debug paramers
        /// </summary>
        public void GetDebugParameters(GetDebugParamsCompletionDelegate pCompletedDelegate = null,
            bool pShowProgressIndicator = true)
        {
            // The indicator title comes from Get and the body from DebugParams alone, without the
            // Loading prefix other reads use.
            if (pShowProgressIndicator)
            {
                ShowGetOperationProgressIndicator(Resources.DebugParams);
            }

            // Uses a dedicated service call that takes the connection configuration itself, not
            // ExecuteOperationAsync. Progress lines show the translated command name alone, with
            // no " Loaded" suffix.
            GetCurrentMeterCommService().ReadDebugParameters(GetCurrentConnectionConfiguration(),type=>
                                                                                    {
                                                                                        if (pShowProgressIndicator)
                                                                                        {
                                                                                            ProgressIndicatorHelper.ReportProgress(
                                                                                                                                                                                  EnumTranslator.TranslateEnum(type));
                                                                                        }
                                                                                    },
                                                                (MeterCommandType pResponseType, ResponseStatus pResult, DebugExtParamsDTO pData) =>
                                                                {
                                                                    if (pShowProgressIndicator)
                                                                    {
                                                                        ProgressIndicatorHelper.CloseIndicator();
                                                                    }


                                                                    // The error is shown before the caller is told, for
                                                                    // any status other than Success.
                                                                    ShowErrorForFailedCommand(pResponseType, pResult);
                                                                    
                                                                    // On success the DTO is converted with
                                                                    // DebugExtParams.From and passed on. The meter model
                                                                    // is not updated by this read.
                                                                    if (pResult == ResponseStatus.Success)
                                                                    {
                                                                        DebugExtParams debugParams = DebugExtParams.From(pData);
                                                                        if (pCompletedDelegate != null)
                                                                        {
                                                                            pCompletedDelegate(pResult, debugParams);
                                                                        }
                                                                    }
                                                                    else 
                                                                    {
                                                                        // On failure the delegate is still called, with null
                                                                        // in place of the parameters, so callers must check
                                                                        // the status before using the second argument.
                                                                        if (pCompletedDelegate != null)
                                                                        {
                                                                            pCompletedDelegate(pResult,null);
                                                                        }
                                                                    }

                                                                });
        }

        /// <summary>
        /// Gets the special functions settings.
        /// </summary>
        public void GetSpecialFunctionsSettings(OperationCompletedDelegate pCompletedDelegate = null,
            bool pShowProgressIndicator = true)
        {

            if (pShowProgressIndicator)
            {
                ShowGetOperationProgressIndicator(Resources.Loading + " " + Resources.SpecialFunctionsSettings);
            }

            // Reads the special functions block, which this method applies as the sleep mode
            // configuration.
            var operation = new GetSpecialFunctionsOperation();

            GetCurrentMeterCommService().ExecuteOperationAsync(operation,(OperationBase pOperation) =>
                                                                                                                 {
                                                                                                                     var finalOperation = (GetSpecialFunctionsOperation)pOperation;

                                                                                                                     if (finalOperation.IsOperationSuccessful())
                                                                                                                     {
                                                                                                                         // Replaces SleepModeConfig in the model on success.
                                                                                                                         GetCurrentWaterMeter().SleepModeConfig.Update(finalOperation.SleepModeCfgDTO);

                                                                                                                         Messenger.Default.Send(new WaterMeterDataUpdatedMessage(GetCurrentWaterMeter()));
                                                                                                                     }

                                                                                                                     if (pShowProgressIndicator)
                                                                                                                     {
                                                                                                                         ProgressIndicatorHelper.CloseIndicator();
                                                                                                                     }

                                                                                                                     ShowErrorForFailedOperation(finalOperation);
                                                                                                                     if (pCompletedDelegate != null)
                                                                                                                     {
                                                                                                                         pCompletedDelegate(finalOperation.OperationStatus);
                                                                                                                     }
                                                                                                                 });
        }

        /// <summary>
        /// Gets the sonata special functions settings.
        /// </summary>
        public void GetSonataSpecialFunctionsSettings(OperationCompletedDelegate pCompletedDelegate = null,
            bool pShowProgressIndicator = true)
        {

            if (pShowProgressIndicator)
            {
                ShowGetOperationProgressIndicator(Resources.Loading + " " + Resources.SpecialFunctionsSettings);
            }

            // Sonata variant of the special functions read. It uses a different operation and a
            // different model section.
            var operation = new GetSonataSpecialFunctionsOperation();

            GetCurrentMeterCommService().ExecuteOperationAsync(operation, pOperation =>
            {
                var finalOperation = (GetSonataSpecialFunctionsOperation) pOperation;

                if (finalOperation.IsOperationSuccessful())
                {
                    // For Sonata meters, the special functions read fills the TestMode section
                    // instead of SleepModeConfig.
                    GetCurrentWaterMeter().TestMode.Update(finalOperation.TestModeDTO);

                    Messenger.Default.Send(new WaterMeterDataUpdatedMessage(GetCurrentWaterMeter()));
                }

                if (pShowProgressIndicator)
                {
                    ProgressIndicatorHelper.CloseIndicator();
                }

                ShowErrorForFailedOperation(finalOperation);
                // The null-conditional Invoke does the same job as the explicit null checks used
                // elsewhere. The delegate is skipped when the caller passed none.
                pCompletedDelegate?.Invoke(finalOperation.OperationStatus);
            });
        }

        /// <summary>
        /// Gets the log param settings.
        /// </summary>
        public void GetLogParamConfigSettings(OperationCompletedDelegate pCompletedDelegate = null,
            bool pShowProgressIndicator = true)
        {

            if (pShowProgressIndicator)
            {
                ShowGetOperationProgressIndicator(Resources.Loading + " " + Resources.LogConfigSettings);
            }

            // Reads the logging parameter configuration with no input parameters.
            var operation = new GetLogParamConfigOperation();

            GetCurrentMeterCommService().ExecuteOperationAsync(operation,(OperationBase pOperation) =>
                                                                                                                 {
                                                                                                                     var finalOperation = (GetLogParamConfigOperation)pOperation;

                                                                                                                     if (finalOperation.IsOperationSuccessful())
                                                                                                                     {
                                                                                                                         // Only LogParamConfig is refreshed on success.
                                                                                                                         GetCurrentWaterMeter().LogParamConfig.Update(finalOperation.LogParamConfigDTO);

                                                                                                                         Messenger.Default.Send(new WaterMeterDataUpdatedMessage(GetCurrentWaterMeter()));
                                                                                                                     }

                                                                                                                     if (pShowProgressIndicator)
                                                                                                                     {
                                                                                                                         ProgressIndicatorHelper.CloseIndicator();
                                                                                                                     }

                                                                                                                     ShowErrorForFailedOperation(finalOperation);
                                                                                                                     if (pCompletedDelegate != null)
                                                                                                                     {
                                                                                                                         pCompletedDelegate(finalOperation.OperationStatus);
                                                                                                                     }
                                                                                                                 });
        }

        /// <summary>
        /// Gets the accelerometer calibration parameters from the device.
        /// </summary>        
        public void GetAccelerometerParameters(GetAccumParamsCompletionDelegate pCompletionDelegate)
        {
            // No progress indicator is used. Any non-success status shows an error, and the
            // completion delegate runs only on success.
            GetCurrentMeterCommService().GetAccelerometerParameters(pReponse =>
            {
                ShowErrorForFailedCommand(pReponse.ResponseType,pReponse.ResponseStatus);
                if (pReponse.ResponseStatus == ResponseStatus.Success)
                {
                    // The response is cast to GetAccParamsResponse, and its current-data DTO is
                    // converted with AccmCurrentData.From. The value goes only to the caller; the
                    // meter model is not changed.
                    AccmCurrentData data = AccmCurrentData.From(((GetAccParamsResponse)pReponse).AccmCurrentDataDTO);

                    pCompletionDelegate(pReponse.ResponseStatus,data);
                }
            });
        }

        /// <summary>
        /// Gets the memory asic register from the device.
        /// </summary>        
        public void GetAsicRegister(DFlowAsicRegister pDFlowAsicRegister,
            GetAsicRegisterCompletionDelegate pCompletedDelegate = null,
            bool pShowProgressIndicator = true)
        {
            if (pShowProgressIndicator)
            {
                ShowGetOperationProgressIndicator(Resources.GettingAsicRegister);
            }


            // The caller's register description travels in the operation as a DTO. The value read
            // comes back as a separate DFlowAsicRegister built from the result.
            var operation = new GetAsicRegisterOperation(pDFlowAsicRegister.ToDTO());

            GetCurrentMeterCommService().ExecuteOperationAsync(operation, (OperationBase pOperation) =>
            {
                var finalOperation = (GetAsicRegisterOperation) pOperation;

                // Stays null unless the read succeeds, so a failed read hands the delegate a null
                // register together with the failure status.
                DFlowAsicRegister specificAsicRegister = null;

                if (finalOperation.IsOperationSuccessful())
                {
                    // A fresh DFlowAsicRegister is built from the result DTO. The object the
                    // caller passed in is not modified, and the meter model is not touched.
                    specificAsicRegister = DFlowAsicRegister.From(finalOperation.DFlowAsicRegisterDTO);
                }

                if (pShowProgressIndicator)
                {
                    ProgressIndicatorHelper.CloseIndicator();
                }

                ShowErrorForFailedOperation(finalOperation);
                if (pCompletedDelegate != null)
                {
                    pCompletedDelegate(finalOperation.OperationStatus,specificAsicRegister);
                }
            });
        }

        /// <summary>
        /// Gets the memory asic memory from the device.
        /// </summary>        
        public void GetAsicMemory(DFlowAsicMemory pDFlowAsicMemory, GetAsicMemoryCompletionDelegate pCompletedDelegate = null, bool pShowProgressIndicator = true)
        {
            if (pShowProgressIndicator)
            {
                ShowGetOperationProgressIndicator(Resources.GettingAsicMemory);
            }

            // Same shape as GetAsicRegister for a block of ASIC memory. The caller's description
            // is sent as a DTO, and the result comes back as a new object.
            var operation = new GetAsicMemoryOperation(pDFlowAsicMemory.ToDTO());

            GetCurrentMeterCommService().ExecuteOperationAsync(operation, (OperationBase pOperation) =>
            {
                var finalOperation = (GetAsicMemoryOperation)pOperation;
                // Null unless the read succeeds, so callers get null memory together with a
                // failure status.
                DFlowAsicMemory specificAsicMemory = null;

                if (finalOperation.IsOperationSuccessful())
                {
                    specificAsicMemory = DFlowAsicMemory.From(finalOperation.DFlowAsicMemoryDTO);
                }

                if (pShowProgressIndicator)
                {
                    ProgressIndicatorHelper.CloseIndicator();
                }

                ShowErrorForFailedOperation(finalOperation);
                if (pCompletedDelegate != null)
                {
                    pCompletedDelegate(finalOperation.OperationStatus, specificAsicMemory);
                }
            });
        }

        /// <summary>
        /// Sets the dflow stage time.
        /// </summary>
        public void SetDflowStageTime(ushort dflowStageTime, bool pShowProgressIndicator = true)
        {
            if (pShowProgressIndicator)
            {
                ShowSetOperationProgressIndicator(Resources.DFlow);
            }

            // Sends the stage time value directly through the service. There is no delegate, so
            // the only feedback is the closed indicator and an error notification on failure; the
            // model is not updated.
            GetCurrentMeterCommService().SetDflowStageTime(dflowStageTime,
                                                           pResult =>
                                                               {
                                                                   if (pShowProgressIndicator)
                                                                   {
                                                                       ProgressIndicatorHelper.CloseIndicator();
                                                                   }
                                                                   ShowErrorForFailedCommand(pResult.ResponseType,pResult.ResponseStatus);
                                                               });
        }

        #endregion

        #region "Set Operations"


        /// <summary>
        /// Sets the measurement threshold.
        /// </summary>     
        public void SetMeasureThreshold( OperationCompletedDelegate pCompletedDelegate = null,
                                        bool pShowProgressIndicator = true)
        {

            // The Set-operation methods below read their input from the meter model and copy the
            // device's returned DTOs back on success. Several of them take no completion delegate
            // and report only through notifications.
            if (pShowProgressIndicator)
            {
                ShowSetOperationProgressIndicator(Resources.Updating + " " + Resources.MeasureThreshold);
            }

            // The value sent is whatever FlowLimit holds now, so callers edit the model before
            // calling this.
            var operation = new SetMeasureThresholdOperation(GetCurrentWaterMeter().FlowLimit.ToDTO());

            GetCurrentMeterCommService().ExecuteOperationAsync(operation,pOperation =>
            {
                var finalOperation = (SetMeasureThresholdOperation) pOperation;

                if (finalOperation.IsOperationSuccessful())
                {
                    
                    // On success FlowLimit is overwritten with the result DTO, so the model ends
                    // up holding the values the device returned rather than only the ones that
                    // were edited.
                    GetCurrentWaterMeter().FlowLimit.Update(finalOperation.FlowLimitDTOResult);

                    Messenger.Default.Send(new WaterMeterDataUpdatedMessage(GetCurrentWaterMeter()));
                }

                if (pShowProgressIndicator)
                {
                    ProgressIndicatorHelper.CloseIndicator();
                }

                ShowErrorForFailedOperation(finalOperation);

                if (pCompletedDelegate != null)
                {
                    // Optional delegate receiving the final status after the error notification
                    // has been shown.
                    pCompletedDelegate(finalOperation.OperationStatus);
                }
            });
        }

        /// <summary>
        /// Sets the alarm threshold.
        /// </summary>    
        public void SetAlarmThreshold(bool flowAlarm, bool alarmConfig, bool flowAlarmDuration, bool pressureAlarm, bool pShowProgressIndicator = true)
        {

            if (pShowProgressIndicator)
            {
                ShowSetOperationProgressIndicator(Resources.Updating + " " + Resources.AlarmThresholds);
            }

            // Each flag decides whether its section is sent; an unset flag passes null. For
            // example, flowAlarm true with the other three false sends and refreshes only
            // FlowAlarm, leaving the other sections as they are in the model.
            var operation = new SetAlarmThresholdOperation(flowAlarm ? GetCurrentWaterMeter().FlowAlarm.ToDTO() : null,
                                                           alarmConfig ? GetCurrentWaterMeter().AlarmConfig.ToDTO() : null,
                                                           flowAlarmDuration ? GetCurrentWaterMeter().FlowAlarmDuration.ToDTO() :null,
                                                           pressureAlarm ? GetCurrentWaterMeter().PressureSensorConfig.ToDTO() : null);

            GetCurrentMeterCommService().ExecuteOperationAsync(operation, pOperation =>
            {
                var finalOperation = (SetAlarmThresholdOperation) pOperation;

                if (finalOperation.IsOperationSuccessful())
                {
                    // The same flags that chose what to send also choose which results are copied
                    // back, so a section that was not sent keeps its current model value.
                    if (flowAlarm)
                    {
                        GetCurrentWaterMeter().FlowAlarm.Update(finalOperation.FlowAlarmDTOResult);
                    }

                    if (alarmConfig)
                    {
                        GetCurrentWaterMeter().AlarmConfig.Update(finalOperation.AlarmConfigDTOResult);
                    }

                    if (flowAlarmDuration)
                    {
                        GetCurrentWaterMeter().FlowAlarmDuration.Update(finalOperation.FlowAlarmDurationDTOResult);
                    }
                    if (pressureAlarm)
                    {
                        GetCurrentWaterMeter().PressureSensorConfig.Update(finalOperation.PressureSensorCfgDTOResult);
                    }
                  

                    Messenger.Default.Send(new WaterMeterDataUpdatedMessage(GetCurrentWaterMeter()));
                }

                if (pShowProgressIndicator)
                {
                    ProgressIndicatorHelper.CloseIndicator();
                }

                // No completion delegate is offered. Callers learn of a failure only through the
                // error notification.
                ShowErrorForFailedOperation(finalOperation);
            });
        }

        /// <summary>
        /// Sets the display settings.
        /// </summary>
        public void SetDisplaySettings(bool updateModuleUnits,
            bool display,
            bool events,
            bool factor,
            bool temp,
            bool flowDisplay,
            bool flowDisplayTimingChanged,
            bool pShowProgressIndicator = true,
            OperationCompletedDelegate pCompletedDelegate = null)
        {

            if (pShowProgressIndicator)
            {
                ShowSetOperationProgressIndicator(String.Concat(Resources.Updating, " ", Resources.DisplaySettings));
            }

            IWaterMeter waterMeter = GetCurrentWaterMeter();

            // Each flag decides whether its section is sent. A false flag passes null, and that
            // section is neither written nor, apart from the extra sections tied to display,
            // refreshed from the result.
            var operation = new SetDisplaySettingsOperation(display ? waterMeter.DisplayProperties.ToDTO() : null,
                                                            events ? waterMeter.MeterEventType.ToDTO() : null,
                                                            factor ? waterMeter.DisplayFactor.ToDTO() : null,
                                                            temp ? waterMeter.TemperatureConfig.ToDTO() : null,
                                                            flowDisplay ? waterMeter.FlowDisplayFilter.ToDTO() : null,
                                                            flowDisplayTimingChanged ? waterMeter.FlowDisplayTiming.ToDTO() : null); 
           
            // The operation is told about updateModuleUnits whether it is true or false, and in
            // the true case it also receives the module DTOs built below.
            operation.SetUpdateModuleUnits(updateModuleUnits);    
            if (updateModuleUnits)
            {
                //We update the units for all the output modules
                waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.Units = waterMeter.DisplayProperties.Units;
                // The Modbus module takes the display unit directly, in the same way as the
                // encoder configuration above.
                waterMeter.ModbusInterface.ModbusConfig.Units = waterMeter.DisplayProperties.Units;
                // MbusDisplayUnit is a separate enum. The cast is done only when the display
                // unit's integer value is defined in it; otherwise MbusConfig.Units keeps its
                // previous value.
                if(Enum.IsDefined(typeof(MbusDisplayUnit), (int)waterMeter.DisplayProperties.Units))
                    waterMeter.MbusInterface.MbusConfig.Units = (MbusDisplayUnit)waterMeter.DisplayProperties.Units;
                // The extended encoder configuration takes the display unit directly. Unlike the
                // three modules below, its pulse unit is not changed here.
                waterMeter.EncoderExtInterface.EncoderExtConfig.Units = waterMeter.DisplayProperties.Units;

                //We update the pulse value in case the volume unit needs to change
                ModulVolumeUnit modulVolUnit = UnitsConverter.VolumeUnitsFromDisplayUnits(waterMeter.DisplayProperties.Units);
                // The volume unit derived from the display unit is written into the pulse settings
                // of the encoder, Modbus and M-Bus modules. All three pulse outputs then count in
                // the unit that matches the new display unit.
                waterMeter.EncoderInterface.EncoderPulses.UchUnit = modulVolUnit;
                waterMeter.ModbusInterface.ModbusPulses.UchUnit = modulVolUnit;
                waterMeter.MbusInterface.MbusPulses.UchUnit = modulVolUnit;                

                // The module DTOs are built after the model edits above, so they carry the new
                // units. For the extended encoder only its configuration part is sent.
                operation.SetModuleUnits(waterMeter.EncoderInterface.ToDTO(), 
                                         waterMeter.ModbusInterface.ToDTO(), 
                                         waterMeter.MbusInterface.ToDTO(),
                                         waterMeter.EncoderExtInterface.EncoderExtConfig.ToDTO());
            }          
        


            GetCurrentMeterCommService().ExecuteOperationAsync(operation,(OperationBase pOperation) =>
                                                                                                                 {
                                                                                                                     var finalOperation = (SetDisplaySettingsOperation)pOperation;

                                                                                                                     if (finalOperation.IsOperationSuccessful())
                                                                                                                     {
                                                                                                                         // With display set, the reply also refreshes
                                                                                                                         // FlowAlarm, FlowLimit, Q420Parameters and
                                                                                                                         // AlarmConfig. Those sections were not passed to the
                                                                                                                         // operation, but their values are read from its
                                                                                                                         // result.
                                                                                                                         if (display)
                                                                                                                         {
                                                                                                                             waterMeter.DisplayProperties.Update(finalOperation.DisplayPropertiesDTOResult);
                                                                                                                             waterMeter.FlowAlarm.Update(finalOperation.FlowAlarmDTOResult);
                                                                                                                             waterMeter.FlowLimit.Update(finalOperation.FlowLimitDTOResult);
                                                                                                                             waterMeter.Q420Parameters.Update(finalOperation.Q420ParametersDTOResult);
                                                                                                                             waterMeter.AlarmConfig.Update(finalOperation.AlarmCfgDTOResult);                                                                                                                             
                                                                                                                         }

                                                                                                                         if (events)
                                                                                                                         {
                                                                                                                             waterMeter.MeterEventType.Update(finalOperation.MeterEventTypeDTOResult);
                                                                                                                         }

                                                                                                                         // Temperature, factor and flow-display results are
                                                                                                                         // each applied only if their flag was set when the
                                                                                                                         // request was built.
                                                                                                                         if (temp)
                                                                                                                         {
                                                                                                                             waterMeter.TemperatureConfig.Update(finalOperation.TemperatureConfigDTOResult);
                                                                                                                         }

                                                                                                                         if (factor)
                                                                                                                         {
                                                                                                                             waterMeter.DisplayFactor.Update(finalOperation.DisplayFactorDTOResult);
                                                                                                                         }

                                                                                                                         if (flowDisplay)
                                                                                                                         {
                                                                                                                             waterMeter.FlowDisplayFilter.Update(finalOperation.FlowDisplayFilterDTOResult);
                                                                                                                         }

                                                                                                                        // Module results are applied only when units were
                                                                                                                        // pushed, matching the sections handed to
                                                                                                                        // SetModuleUnits. The extended encoder updates just
                                                                                                                        // its configuration part.
                                                                                                                        if (updateModuleUnits)
                                                                                                                        {
                                                                                                                            waterMeter.EncoderInterface.Update(finalOperation.EncoderInterfaceDTOResult);
                                                                                                                            waterMeter.ModbusInterface.Update(finalOperation.ModbusInterfaceDTOResult);
                                                                                                                            waterMeter.MbusInterface.Update(finalOperation.MbusInterfaceDTOResult);
                                                                                                                            waterMeter.EncoderExtInterface.EncoderExtConfig.Update(finalOperation.EncoderExtConfigDTOResult);
                                                                                                                        }

                                                                                                                        // One broadcast covers every section applied above.
                                                                                                                        Messenger.Default.Send(new WaterMeterDataUpdatedMessage(waterMeter));
                                                                                                                        
                                                                                                                     }

                                                                                                                     if (pShowProgressIndicator)
                                                                                                                     {
                                                                                                                         ProgressIndicatorHelper.CloseIndicator();
                                                                                                                     }

                                                                                                                     ShowErrorForFailedOperation(finalOperation);
                                                                                                                     if (pCompletedDelegate != null)
                                                                                                                     {
                                                                                                                         pCompletedDelegate(finalOperation.OperationStatus);
                                                                                                                     }
                                                                                                                 });
        }

        /// <summary>
        /// Sets the sonata display settings.
        /// </summary>
        public void SetSonataDisplaySettings(bool unitsChanged,
            bool display,
            bool events,
            bool screen,
            bool temperature,            
            bool pShowProgressIndicator = true, OperationCompletedDelegate pCompletedDelegate = null)
        {

            if (pShowProgressIndicator)
            {
                ShowSetOperationProgressIndicator(String.Concat(Resources.Updating, " ", Resources.DisplaySettings));
            }

            IWaterMeter waterMeter = GetCurrentWaterMeter();


            // Display, events, screen and temperature follow their flags. The Allegro
            // configuration is sent only for Allegro meters, while MainHostConfiguration and
            // EncoderExtInterface are sent whenever the model has them, because the
            // null-conditional gives null otherwise.
            var operation = new SetSonataDisplaySettingsOperation(display ? waterMeter.DisplayProperties.ToDTO() : null,
                                                                 events ? waterMeter.MeterEventType.ToDTO() : null,
                                                                 screen ? waterMeter.ScreenType.ToDTO() : null,
                                                                 waterMeter.MeterType == MeterType.Allegro ? waterMeter.AllegroConfiguration.ToDTO() : null,
                                                                 waterMeter.MainHostConfiguration?.ToDTO(),
                                                                 waterMeter.MeterType == MeterType.Allegro,
                                                                 waterMeter.EncoderExtInterface?.ToDTO(),
                                                                 temperature ? waterMeter.TemperatureConfig?.ToDTO() : null                                 
                                                                 );
    
            //Units
            //We update the units for all the output modules
            EncoderInterfaceDTO encoderInterfaceDTO = null;                        
            // These locals stay null unless the units block below fills them. A null local means
            // that module is not sent, and the callback later uses the same locals to decide which
            // results to apply.
            A3GConfigurationDTO a3GConfigurationDTO = null;
            WmbusCfgDTO wmbusCfgDTO = null;
            MainHostConfigDTO mainHostConfigDTO = null;
            EncoderExtInterfaceDTO aEncoderExtDTO = null;
            TemperatureConfigDTO meterTemperatureConfig = null;

            // When units changed, only modules matching the current communication mode are edited.
            // For example, an Encoder meter gets its encoder units and pulse volume unit updated
            // and encoderInterfaceDTO set, while the other locals stay null.
            if (unitsChanged)
            {
                if (waterMeter.CommunicationMode.Mode == OutputType.Encoder)
                {
                    waterMeter.EncoderInterface.EncoderConfigParams.EncoderConfiguration.Units = waterMeter.DisplayProperties.Units;
                    ModulVolumeUnit encoderModulVolUnit = UnitsConverter.VolumeUnitsFromDisplayUnits(waterMeter.DisplayProperties.Units);
                    waterMeter.EncoderInterface.EncoderPulses.UchUnit = encoderModulVolUnit;
                    encoderInterfaceDTO = waterMeter.EncoderInterface.ToDTO();
                }

                // Extended encoder units are pushed only in ExtendedEncoder mode and only for
                // firmware at or above SonataVersion_5_3. Older firmware leaves the extended
                // encoder untouched even in that mode.
                if (waterMeter.CommunicationMode.Mode == OutputType.ExtendedEncoder && waterMeter.FWSoftwareVersion.Device >= DeviceVersion.SonataVersion_5_3)
                {
                    waterMeter.EncoderExtInterface.EncoderExtConfig.Units = waterMeter.DisplayProperties.Units;
                    //We update the pulse value in case the volume unit needs to change
                    ModulVolumeUnit encoderModulVolUnit = UnitsConverter.VolumeUnitsFromDisplayUnits(waterMeter.DisplayProperties.Units);
                    waterMeter.EncoderExtInterface.EncoderPulses.UchUnit = encoderModulVolUnit;
                    aEncoderExtDTO = waterMeter.EncoderExtInterface.ToDTO();
                }

                // Both A3G variants, DS and NB, share one configuration whose application
                // parameters carry the display unit.
                if (waterMeter.CommunicationMode.Mode == (OutputType)SonataOutputType.A3gDS || waterMeter.CommunicationMode.Mode == (OutputType)SonataOutputType.A3gNB)
                {
                    waterMeter.A3GConfiguration.A3GAppParameters.Units = waterMeter.DisplayProperties.Units;
                    a3GConfigurationDTO = waterMeter.A3GConfiguration.ToDTO();
                }

                // In Allegro mode the display unit and resolution are written into the model's
                // Allegro common configuration. No DTO local is set for this module here.
                if (waterMeter.CommunicationMode.Mode == OutputType.Allegro) 
                {
                    waterMeter.AllegroConfiguration.allegroCommonConfig.DisplayUnit = waterMeter.DisplayProperties.Units;
                    waterMeter.AllegroConfiguration.allegroCommonConfig.DisplayResolution = waterMeter.DisplayProperties.Precision;
                }

                // In LoRa mode the display unit is stored in the main host configuration as a
                // byte, and that configuration is prepared for sending.
                if (waterMeter.CommunicationMode.Mode == (OutputType)SonataOutputType.LORA)
                {
                    waterMeter.MainHostConfiguration.MesUnits = (byte)waterMeter.DisplayProperties.Units;
                    mainHostConfigDTO = waterMeter.MainHostConfiguration.ToDTO();
                }
            }

            // Called even when unitsChanged is false, passing the flag and whatever locals were
            // filled above, so the operation always knows whether a units update is part of this
            // write.
            operation.SetModuleUnits(unitsChanged, encoderInterfaceDTO,  a3GConfigurationDTO, wmbusCfgDTO, mainHostConfigDTO,aEncoderExtDTO);
      
            GetCurrentMeterCommService().ExecuteOperationAsync(operation, (OperationBase pOperation) =>
            {
                var finalOperation = (SetSonataDisplaySettingsOperation)pOperation;

                if (finalOperation.IsOperationSuccessful())
                {
                    if (display)
                    {
                        waterMeter.DisplayProperties.Update(finalOperation.DisplayPropertiesDTOResult);                       
                    }
                    if (events)
                    {
                        waterMeter.MeterEventType.Update(finalOperation.MeterEventTypeDTOResult);
                    }
                    if (screen)
                    {
                        waterMeter.ScreenType.Update(finalOperation.LCDTypeDTOResult);
                    }
                    // Results are applied per local: a module's result is copied back only if its
                    // DTO was built before the request.
                    if(encoderInterfaceDTO != null)
                    {
                        waterMeter.EncoderInterface.Update(finalOperation.EncoderInterfaceDTOResult);
                    }                    
                    if (aEncoderExtDTO != null)
                    {
                        waterMeter.EncoderExtInterface.Update(finalOperation.EncoderExtInterfaceDTOResult);
                    }
                    if (aEncoderExtDTO != null)
                    {
                        waterMeter.EncoderExtInterface.Update(finalOperation.EncoderExtInterfaceDTOResult);
                    }
                    if (meterTemperatureConfig != null)
                    {
                        waterMeter.TemperatureConfig.Update(finalOperation.TemperatureConfigDTOResult);
                    }
                    if (a3GConfigurationDTO != null)
                    {
                        waterMeter.A3GConfiguration.Update(finalOperation.A3GConfigurationDTOResult);
                    }
                    if (wmbusCfgDTO != null)
                    {
                        waterMeter.WmbusConfig.Update(finalOperation.WmbusCfgDTOResult);
                    }

                    // A units change also refreshes FlowAlarm, FlowLimit and AlarmConfig from the
                    // result, and PulseAdvParameters when the model has that section.
                    if (unitsChanged)
                    {   
                        waterMeter.FlowAlarm.Update(finalOperation.FlowAlarmDTOResult);
                        waterMeter.FlowLimit.Update(finalOperation.FlowLimitDTOResult);
                        waterMeter.AlarmConfig.Update(finalOperation.AlarmCfgDTOResult);
                        waterMeter.PulseAdvParameters?.Update(finalOperation.PulseParAdvDTOResult);                      
                    }

                    // Sent once after all sections have been applied, using the local meter
                    // reference.
                    Messenger.Default.Send(new WaterMeterDataUpdatedMessage(waterMeter));
                }

                if (pShowProgressIndicator)
                {
                     ProgressIndicatorHelper.CloseIndicator();
                }

                ShowErrorForFailedOperation(finalOperation);
                if (pCompletedDelegate != null)
                {
                    pCompletedDelegate(finalOperation.OperationStatus);
                }
            });
        }


        /// <summary>
        /// Sets the meter info.
        /// </summary>     
        public void SetMeterInfo(bool devIdChanged,
                                 bool geomChanged,
                                 bool pipeTypeChanged,
                                 bool pShowProgressIndicator = true)
        {

            if (pShowProgressIndicator)
            {
                ShowSetOperationProgressIndicator(Resources.Updating + " " +
                                                                     Resources.MeterInfo);
            }

            IWaterMeter waterMeter = GetCurrentWaterMeter();

            // Each flag sends its section or null. The final argument marks Octave meters in the
            // same way as in GetMeterInfo.
            var operation = new SetMeterInfoOperation(devIdChanged ? waterMeter.DeviceID.ToDTO() : null,
                                                      geomChanged ? waterMeter.Geometry.ToDTO() : null,
                                                      pipeTypeChanged ? waterMeter.PipeStandard.ToDTO() : null,
                                                      waterMeter.MeterType == MeterType.Octave);

            GetCurrentMeterCommService().ExecuteOperationAsync(operation,(OperationBase pOperation) =>
                                                                                                                 {
                                                                                                                     var finalOperation = (SetMeterInfoOperation)pOperation;

                                                                                                                     if (finalOperation.IsOperationSuccessful())
                                                                                                                     {
                                                                                                                         // Results are copied back per flag, so only sections
                                                                                                                         // that were sent are refreshed.
                                                                                                                         if (devIdChanged)
                                                                                                                         {
                                                                                                                             waterMeter.DeviceID.Update(finalOperation.DeviceIdDTOResult);
                                                                                                                         }

                                                                                                                         if (geomChanged)
                                                                                                                         {
                                                                                                                             waterMeter.Geometry.Update(finalOperation.GeometryDTOResult);
                                                                                                                         }

                                                                                                                         if (pipeTypeChanged)
                                                                                                                         {
                                                                                                                             waterMeter.PipeStandard.Update(finalOperation.PipeStandardTypeDTOResult);
                                                                                                                         }

                                                                                                                         Messenger.Default.Send(new WaterMeterDataUpdatedMessage(GetCurrentWaterMeter()));
                                                                                                                     }

                                                                                                                     if (pShowProgressIndicator)
                                                                                                                     {
                                                                                                                         ProgressIndicatorHelper.CloseIndicator();
                                                                                                                     }

                                                                                                                     // No completion delegate. Failures are reported only
                                                                                                                     // through the notification.
                                                                                                                     ShowErrorForFailedOperation(finalOperation);
                                                                                                                 });
        }

        /// <summary>
        /// Sets the measurement parameters
        /// </summary>
        public void SetMeasurementParameters(bool sysChanged,
            bool dflowChanged,                              
            bool pShowProgressIndicator = true)
        {

            if (pShowProgressIndicator)
            {
                ShowSetOperationProgressIndicator(Resources.Updating + " " +
                                                                     Resources.MeasurementParameters);
            }

            IWaterMeter waterMeter = GetCurrentWaterMeter();

            // sysChanged sends the system ticks. dflowChanged sends both the configuration and the
            // high/low setup of AsicConfigurationSet, converted separately, and both are applied
            // together on success.
            var operation = new SetMeasurementParametersOperation(sysChanged ? waterMeter.SystemTicks.ToDTO() : null,
                                                                  dflowChanged ? waterMeter.AsicConfigurationSet.ToConfigDTO() : null,
                                                                  dflowChanged ? waterMeter.AsicConfigurationSet.ToHighLowDTO() : null);

            GetCurrentMeterCommService().ExecuteOperationAsync(operation,(OperationBase pOperation) =>
                                                                                                                 {
                                                                                                                     var finalOperation = (SetMeasurementParametersOperation)pOperation;

                                                                                                                     if (finalOperation.IsOperationSuccessful())
                                                                                                                     {
                                                                                                                         if (sysChanged)
                                                                                                                         {
                                                                                                                             waterMeter.SystemTicks.Update(finalOperation.SystemTicksDTOResult);
                                                                                                                         }

                                                                                                                         if (dflowChanged)
                                                                                                                         {
                                                                                                                             waterMeter.AsicConfigurationSet.Update(finalOperation.
                                                                                                                                                                                                   AsicConfigurationSetDTOResult,
                                                                                                                                                                                               finalOperation
                                                                                                                                                                                                   .
                                                                                                                                                                                                   AsicHighLowSetupDTOResult);
                                                                                                                         }

                                                                                                                         Messenger.Default.Send(new WaterMeterDataUpdatedMessage(GetCurrentWaterMeter()));
                                                                                                                     }

                                                                                                                     if (pShowProgressIndicator)
                                                                                                                     {
                                                                                                                         ProgressIndicatorHelper.CloseIndicator();
                                                                                                                     }

                                                                                                                     // No delegate is offered. Once the indicator closes,
                                                                                                                     // the error notification is the only outcome the
                                                                                                                     // user sees.
                                                                                                                     ShowErrorForFailedOperation(finalOperation);
                                                                                                                 });
        }



        /// <summary>
        /// Sets the sonata measurement parameters
        /// </summary>
        public void SetSonataMeasurementParameters(bool sysChanged,
          
            bool acamChanged,          
            bool pShowProgressIndicator = true)
        {

            if (pShowProgressIndicator)
            {
                ShowSetOperationProgressIndicator(Resources.Updating + " " +
                                                                     Resources.MeasurementParameters);
            }

            IWaterMeter waterMeter = GetCurrentWaterMeter();

            // Sonata variant: system ticks and ACAM registers, each sent only when its flag is
            // set.
            var operation = new SetSonataMeasParamsOperation(sysChanged ? waterMeter.SystemTicks.ToDTO() : null,                                                          
                                                        acamChanged ? waterMeter.AcamRegisters.ToDTO() : null);

            GetCurrentMeterCommService().ExecuteOperationAsync(operation, (OperationBase pOperation) =>
            {
                var finalOperation = (SetSonataMeasParamsOperation)pOperation;

                if (finalOperation.IsOperationSuccessful())
                {
                    // Each section is applied back only when its flag was set. For example,
                    // acamChanged alone refreshes AcamRegisters and leaves SystemTicks as it was.
                    if (sysChanged)
                    {
                        waterMeter.SystemTicks.Update(finalOperation.SystemTicksDTOResult);
                    }                   
                    if (acamChanged)
                    {
                        waterMeter.AcamRegisters.Update(finalOperation.AcamRegistersDTOResult);
                    }

                    Messenger.Default.Send(new WaterMeterDataUpdatedMessage(GetCurrentWaterMeter()));
                }

                if (pShowProgressIndicator)
                {
                    ProgressIndicatorHelper.CloseIndicator();
                }

                ShowErrorForFailedOperation(finalOperation);
            });
        }



        /// <summary>
        /// Sets the security settings.
        /// </summary>  
        public void SetSecuritySettings(OperationCompletedDelegate pCompletedDelegate = null, bool pShowProgressIndicator = true)
        {

            if (pShowProgressIndicator)
            {
                ShowSetOperationProgressIndicator(Resources.Updating + " " + Resources.SecuritySettings);
            }

            IWaterMeter waterMeter = GetCurrentWaterMeter();

            // The whole security configuration from the model is sent, with no flag to send only
            // part of it.
            var operation = new SetSecuritySettingsOperation(waterMeter.SecurityConfiguration.ToDTO());

            GetCurrentMeterCommService().ExecuteOperationAsync(operation,(OperationBase pOperation) =>
                                                                                                                 {
                                                                                                                     var finalOperation = (SetSecuritySettingsOperation)pOperation;

                                                                                                                     if (finalOperation.IsOperationSuccessful())
                                                                                                                     {
                                                                                                                         // The model is replaced with the configuration the
                                                                                                                         // device returned.
                                                                                                                         waterMeter.SecurityConfiguration.Update(finalOperation.SecurityConfigurationDTOResult);

                                                                                                                         Messenger.Default.Send(new WaterMeterDataUpdatedMessage(GetCurrentWaterMeter()));
                                                                                                                     }

                                                                                                                     if (pShowProgressIndicator)
                                                                                                                     {
                                                                                                                         ProgressIndicatorHelper.CloseIndicator();
                                                                                                                     }

                                                                                                                     ShowErrorForFailedOperation(finalOperation);
                                                                                                                     if (pCompletedDelegate != null)
                                                                                                                     {
                                                                                                                         pCompletedDelegate(finalOperation.OperationStatus);
                                                                                                                     }
                                                                                                                 });
        }

        /// <summary>
        /// Sets the clock settings.
        /// </summary>    
        public void SetClockSettings(bool rtc, bool holiday, bool commTimeout, bool pShowProgressIndicator = true)
        {

            if (pShowProgressIndicator)
            {
                ShowSetOperationProgressIndicator(Resources.Updating + " " + Resources.ClockSettings);
            }

            IWaterMeter waterMeter = GetCurrentWaterMeter();

            // Three independently flagged sections: real-time clock, holiday and communication
            // timeout. Each is null when its flag is false.
            var operation = new SetClockSettingsOperation(rtc ? waterMeter.RTCDateTime.ToDTO() : null,
                                                          holiday ? waterMeter.Holiday.ToDTO() : null,
                                                          commTimeout ? waterMeter.CommunicationTimeout.ToDTO() : null);

            GetCurrentMeterCommService().ExecuteOperationAsync(operation,(OperationBase pOperation) =>
                                                                                                                 {
                                                                                                                     var finalOperation = (SetClockSettingsOperation)
                                                                                                                                          pOperation;

                                                                                                                     if (finalOperation.IsOperationSuccessful())
                                                                                                                     {
                                                                                                                         // The same flags pick which results are applied, so
                                                                                                                         // an unsent section keeps its model value.
                                                                                                                         if (rtc)
                                                                                                                         {
                                                                                                                             waterMeter.RTCDateTime.Update(finalOperation.RTCDateTimeDTOResult);
                                                                                                                         }

                                                                                                                         if (holiday)
                                                                                                                         {
                                                                                                                             waterMeter.Holiday.Update(finalOperation.HolidayDTOResult);
                                                                                                                         }

                                                                                                                         if (commTimeout)
                                                                                                                         {
                                                                                                                             waterMeter.CommunicationTimeout.Update(finalOperation.CommunicationTimeoutDTOResult);
                                                                                                                         }

                                                                                                                         Messenger.Default.Send(new WaterMeterDataUpdatedMessage(GetCurrentWaterMeter()));
                                                                                                                     }

                                                                                                                     if (pShowProgressIndicator)
                                                                                                                     {
                                                                                                                         ProgressIndicatorHelper.CloseIndicator();
                                                                                                                     }

                                                                                                                     ShowErrorForFailedOperation(finalOperation);
                                                                                                                 });
        }

        /// <summary>
        /// Sets the simulation parameters.
        /// </summary>   
        public void SetSimulationParameters(OperationCompletedDelegate pCompletedDelegate = null,
                                            bool pShowProgressIndicator = true)
        {

            if (pShowProgressIndicator)
            {
                ShowSetOperationProgressIndicator(Resources.Updating + " " + Resources.SimulationParameters);
            }

            IWaterMeter waterMeter = GetCurrentWaterMeter();

            // Sends the complete simulation parameter block from the model.
            var operation = new SetSimulationParametersOperation(waterMeter.SimulationParameters.ToDTO());

            GetCurrentMeterCommService().ExecuteOperationAsync(operation,(OperationBase pOperation) =>
                                                                                                                 {
                                                                                                                     var finalOperation = (SetSimulationParametersOperation)pOperation;

                                                                                                                     if (finalOperation.IsOperationSuccessful())
                                                                                                                     {
                                                                                                                         // Replaces the model block with the returned values
                                                                                                                         // before the broadcast.
                                                                                                                         waterMeter.SimulationParameters.Update(finalOperation.SimulationParametersDTOResult);

                                                                                                                         Messenger.Default.Send(new WaterMeterDataUpdatedMessage(GetCurrentWaterMeter()));
                                                                                                                     }

                                                                                                                     if (pShowProgressIndicator)
                                                                                                                     {
                                                                                                                         ProgressIndicatorHelper.CloseIndicator();
                                                                                                                     }
                                                                                                                     ShowErrorForFailedOperation(finalOperation);
                                                                                                                     if (pCompletedDelegate != null)
                                                                                                                     {
                                                                                                                         pCompletedDelegate(finalOperation.OperationStatus);
                                                                                                                     }
                                                                                                                 });
        }

       

        /// <summary>
        /// Sets the flowtable3.
        /// </summary> 
        public void SetTable3(uint pNewTotalPoints, ObservableCollection<Table3Point> pNewPointDataList,
                                OperationCompletedDelegate pCompletedDelegate = null, bool pShowProgressIndicator = true)
        {

            if (pShowProgressIndicator)
            {
                ShowSetOperationProgressIndicator(Resources.Updating + " " + Resources.Table3);
            }

            IWaterMeter waterMeter = GetCurrentWaterMeter();

            // Size comes from pNewTotalPoints, not from the list's length, and every point in the
            // list is converted. For example, 5 with a five-point list sends size 5 and five point
            // DTOs. A null list throws when Select runs.
            var operation = new SetTable3Operation( new Table3ParametersDTO
                                                       {
                                                           Size = pNewTotalPoints
                                                       },
                                pNewPointDataList.Select(p => p.ToDTO()).ToList());

            GetCurrentMeterCommService().ExecuteOperationAsync(operation, pOperation =>
            {
                var finalOperation = (SetTable3Operation) pOperation;

                if (finalOperation.IsOperationSuccessful())
                {
                    // The table parameters and points returned are applied together, so the
                    // model's table always matches a single device answer.
                    waterMeter.Table3.Update(finalOperation.Table3ParametersDTOResult, finalOperation.Table3PointsResult);

                    Messenger.Default.Send(new WaterMeterDataUpdatedMessage(GetCurrentWaterMeter()));
                }

                if (pShowProgressIndicator)
                {
                    ProgressIndicatorHelper.CloseIndicator();
                }

                ShowErrorForFailedOperation(finalOperation);

                if (pCompletedDelegate != null)
                {
                    pCompletedDelegate(finalOperation.OperationStatus);
                }
            });
        }

        /// <summary>
        /// Sets the flowtableEx.
        /// </summary> 
        public void SetTable3Ex(uint pNewTotalPoints, ObservableCollection<Table3ExtendedPoint> pNewPointDataList,
            OperationCompletedDelegate pCompletedDelegate = null, bool pShowProgressIndicator = true)
        {

            if (pShowProgressIndicator)
            {
                ShowSetOperationProgressIndicator(Resources.Updating + " " + Resources.Table3Extended);
            }

            IWaterMeter waterMeter = GetCurrentWaterMeter();

            // Extended-table counterpart of SetTable3. The size is again taken from
            // pNewTotalPoints and each extended point is converted to its DTO.
            var operation = new SetTable3ExtendedOperation(new Table3ExParametersDTO
                                                           {
                                                               Size = pNewTotalPoints
                                                           },
                 pNewPointDataList.Select(p => p.ToDTO()).ToList());

            GetCurrentMeterCommService().ExecuteOperationAsync(operation, pOperation =>
            {
                var finalOperation = (SetTable3ExtendedOperation) pOperation;

                if (finalOperation.IsOperationSuccessful())
                {
                    // Applies the returned parameters and points to Table3Ex together.
                    waterMeter.Table3Ex.Update(finalOperation.Table3ParametersDTOResult, finalOperation.Table3PointsResult);

                    Messenger.Default.Send(new WaterMeterDataUpdatedMessage(GetCurrentWaterMeter()));
                }

                if (pShowProgressIndicator)
                {
                    ProgressIndicatorHelper.CloseIndicator();
                }

                ShowErrorForFailedOperation(finalOperation);

                if (pCompletedDelegate != null)
                {
                    pCompletedDelegate(finalOperation.OperationStatus);
                }
            });
        }

        /// <summary>
        /// Sets the output settings.
        /// </summary>        
        public void SetOutputSettings(OctaveOutputMask outMask,
            bool pShowProgressIndicator = true)
        {

            if (pShowProgressIndicator)
            {
                ShowSetOperationProgressIndicator(Resources.Updating + " " + Resources.OutputSettings);
            }


            IWaterMeter waterMeter = GetCurrentWaterMeter();

      
            // Each OctaveOutputMask flag picks one section. EncoderInterface goes out for Encoder
            // or EncoderExtended, and EncoderExtended also sends EncoderExtInterface. HasFlag is
            // true only when every bit of the tested flag is set in outMask.
            var operation = new SetOutputSettingsOperation((outMask.HasFlag(OctaveOutputMask.CommunicationMode) ? waterMeter.CommunicationMode.ToDTO() : null),
                                                        (outMask.HasFlag(OctaveOutputMask.Encoder) || outMask.HasFlag(OctaveOutputMask.EncoderExtended)) ? waterMeter.EncoderInterface.ToDTO() : null,
                                                        (outMask.HasFlag(OctaveOutputMask.Pulses) ? waterMeter.PulseParameters.ToDTO() : null),
                                                        (outMask.HasFlag(OctaveOutputMask.Q4_20) ? waterMeter.Q420Parameters.ToDTO() : null),
                                                        (outMask.HasFlag(OctaveOutputMask.Modbus)  ? waterMeter.ModbusInterface.ToDTO() : null),
                                                        (outMask.HasFlag(OctaveOutputMask.AlarmOverPulse) ? waterMeter.AlarmOverPulse.ToDTO() : null),
                                                        (outMask.HasFlag(OctaveOutputMask.CzConfigBase) ? waterMeter.CzBaseConfig.ToDTO() : null),
                                                        (outMask.HasFlag(OctaveOutputMask.CzConfig) ? waterMeter.CzConfig.ToDTO() : null),
                                                        (outMask.HasFlag(OctaveOutputMask.Mbus) ? waterMeter.MbusInterface.ToDTO() : null),
                                                        (outMask.HasFlag(OctaveOutputMask.MbusAlarmOverPulse) ? waterMeter.MbusAlarmOverPulse.ToDTO() : null),
                                                        (outMask.HasFlag(OctaveOutputMask.MbusAdvanced) ? waterMeter.MbusAdvConfig.ToDTO() : null),
                                                        (outMask.HasFlag(OctaveOutputMask.PulsesAndQ4_20) ? waterMeter.PulseAndQ420.ToDTO() : null),
                                                        (outMask.HasFlag(OctaveOutputMask.EncoderExtended) ? waterMeter.EncoderExtInterface.ToDTO() : null),
                                                        (outMask.HasFlag(OctaveOutputMask.PulsesAdv) ? waterMeter.PulseAdvParameters.ToDTO() : null)    
            );

            GetCurrentMeterCommService().ExecuteOperationAsync(operation, pOperation =>
            {
                var finalOperation = (SetOutputSettingsOperation) pOperation;

                if (finalOperation.IsOperationSuccessful())
                {
                    // Results are applied by testing the same mask again, so only sections that
                    // were sent are refreshed.
                    if (outMask.HasFlag(OctaveOutputMask.CommunicationMode))
                    {
                        waterMeter.CommunicationMode.Update(finalOperation.CommunicationModeDTOResult);
                    }
                    // The encoder interface result is applied for either encoder flag, mirroring
                    // how the request was built.
                    if (outMask.HasFlag(OctaveOutputMask.Encoder) || outMask.HasFlag(OctaveOutputMask.EncoderExtended))
                    {
                        waterMeter.EncoderInterface.Update(finalOperation.EncoderInterfaceDTOResult);
                    }
                    if (outMask.HasFlag(OctaveOutputMask.Pulses))
                    {
                        waterMeter.PulseParameters.Update(finalOperation.PulseParametersDTOResult);
                    }
                    if (outMask.HasFlag(OctaveOutputMask.Q4_20))
                    {
                        waterMeter.Q420Parameters.Update(finalOperation.Q420ParametersDTOResult);
                    }
                    if (outMask.HasFlag(OctaveOutputMask.Modbus))
                    {
                        waterMeter.ModbusInterface.Update(finalOperation.ModbusInterfaceDTOResult);
                    }
                    if (outMask.HasFlag(OctaveOutputMask.AlarmOverPulse))
                    {
                        waterMeter.AlarmOverPulse.Update(finalOperation.AlarmOverPulseDTOResult);
                    }
                    if (outMask.HasFlag(OctaveOutputMask.CzConfigBase))
                    {
                        waterMeter.CzBaseConfig.Update(finalOperation.CzBaseConfigDTOResult);
                    }
                    if (outMask.HasFlag(OctaveOutputMask.CzConfig))
                    {
                        waterMeter.CzConfig.Update(finalOperation.CzConfigDTOResult);
                    }
                    if (outMask.HasFlag(OctaveOutputMask.Mbus))
                    {
                        waterMeter.MbusInterface.Update(finalOperation.MbusInterfaceDTOResult);
                    }
                    if (outMask.HasFlag(OctaveOutputMask.MbusAlarmOverPulse))
                    {
                        waterMeter.MbusAlarmOverPulse.Update(finalOperation.MbusPulseAlarmDTOResult);
                    }
                    if (outMask.HasFlag(OctaveOutputMask.MbusAdvanced))
                    {
                        waterMeter.MbusAdvConfig.Update(finalOperation.MbusAdvancedCnfgDTOResult);
                    }
                    if (outMask.HasFlag(OctaveOutputMask.PulsesAndQ4_20))
                    {
                        waterMeter.PulseAndQ420.Update(finalOperation.PulseAnd4_20TypeDTOResult);
                    }
                    if (outMask.HasFlag(OctaveOutputMask.EncoderExtended))
                    {
                        waterMeter.EncoderExtInterface.Update(finalOperation.EncoderExtDTOResult);
                    }
                    // Advanced pulse results also refresh FlowAlarm, which was not part of the
                    // request.
                    if (outMask.HasFlag(OctaveOutputMask.PulsesAdv))
                    {
                        waterMeter.PulseAdvParameters.Update(finalOperation.PulseParAdvDTOResult);
                        waterMeter.FlowAlarm.Update(finalOperation.FlowAlarmDTOResult);
                    }
                    Messenger.Default.Send(new WaterMeterDataUpdatedMessage(GetCurrentWaterMeter()));
                }

                if (pShowProgressIndicator)
                {
                    ProgressIndicatorHelper.CloseIndicator();
                }

                // No completion delegate. The notification is the only failure signal.
                ShowErrorForFailedOperation(finalOperation);
            });
        }

        /// <summary>
        /// Sets the sonata output settings.
        /// </summary>        
        public void SetAllegroOutputSettings(AllegroOutputMask outMask,
            bool pShowProgressIndicator = true)
        {

            if (pShowProgressIndicator)
            {
                ShowSetOperationProgressIndicator(Resources.Updating + " " + Resources.OutputSettings);
            }

            IWaterMeter waterMeter = GetCurrentWaterMeter();

            // Only two sections: the Allegro configuration and the communication mode, each chosen
            // by its mask flag.
            var operation = new SetAllegroOutputSettingsOperation(outMask.HasFlag(AllegroOutputMask.Allegro) ? waterMeter.AllegroConfiguration.ToDTO() : null,
                                                                outMask.HasFlag(AllegroOutputMask.CommunicationMode) ? waterMeter.CommunicationMode.ToDTO() : null
                                                                );

            GetCurrentMeterCommService().ExecuteOperationAsync(operation,(OperationBase pOperation) =>
                                                                                                                 {
                                                                                                                     var finalOperation = (SetAllegroOutputSettingsOperation)pOperation;

                                                                                                                     if (finalOperation.IsOperationSuccessful())
                                                                                                                     {
                                                                                                                         // Each returned section is applied only when its
                                                                                                                         // flag was set.
                                                                                                                         if (outMask.HasFlag(AllegroOutputMask.Allegro))
                                                                                                                         {
                                                                                                                             waterMeter.AllegroConfiguration.Update(finalOperation.AllegroConfigDTOResult);
                                                                                                                         }                                                                                                                                                                                                                          

                                                                                                                         if (outMask.HasFlag(AllegroOutputMask.CommunicationMode))
                                                                                                                         {
                                                                                                                             waterMeter.CommunicationMode.Update(finalOperation.CommunicationModeDTOResult);
                                                                                                                         }                                                                                                                        

                                                                                                                         Messenger.Default.Send(new WaterMeterDataUpdatedMessage(GetCurrentWaterMeter()));
                                                                                                                     }

                                                                                                                     if (pShowProgressIndicator)
                                                                                                                     {
                                                                                                                         ProgressIndicatorHelper.CloseIndicator();
                                                                                                                     }

                                                                                                                     ShowErrorForFailedOperation(finalOperation);
                                                                                                                     
                                                                                                                 });        
        }

        /// <summary>
        /// Sets the sonata output settings.
        /// </summary>        
        public void SetSonataOutputSettings(SonataOutputMask outMask,
            bool pShowProgressIndicator = true)
        {

            if (pShowProgressIndicator)
            {
                ShowSetOperationProgressIndicator(Resources.Updating + " " + Resources.OutputSettings);
            }

            IWaterMeter waterMeter = GetCurrentWaterMeter();

            // Any of the three A3G flags sends all three A3G blocks together, and the callback
            // refreshes all three together. For example, only A3gAdv2 set still sends
            // A3GConfiguration and A3GAdvCfg.
            var i3gChange = outMask.HasFlag(SonataOutputMask.A3g) || outMask.HasFlag(SonataOutputMask.A3gAdv) || outMask.HasFlag(SonataOutputMask.A3gAdv2);
            // The Sigfox argument is always null, and the typed cast picks the constructor
            // overload. Every other section is sent only when its mask flag is set.
            var operation = new SetSonataOutputSettingsOperation((outMask.HasFlag(SonataOutputMask.CommunicationMode) ? waterMeter.CommunicationMode.ToDTO() : null),  
                                                        (outMask.HasFlag(SonataOutputMask.Encoder) ? waterMeter.EncoderInterface.ToDTO() : null),
                                            i3gChange ? waterMeter.A3GConfiguration.ToDTO() : null,
                                                        i3gChange ? waterMeter.A3GAdvCfg.ToDTO() : null,
                                                     (outMask.HasFlag(SonataOutputMask.A3gDs) ? waterMeter.A3GDsParameters.ToDTO() : null),                                                      
                                                     (outMask.HasFlag(SonataOutputMask.Pulses) ? waterMeter.PulseParameters.ToDTO() : null),
                                                     (outMask.HasFlag(SonataOutputMask.AlermOverPulses) ? waterMeter.AlarmOverPulse.ToDTO() : null),
                                            i3gChange ? waterMeter.A3GAdv2Cfg.ToDTO() : null,
                                                     (outMask.HasFlag(SonataOutputMask.Wmbus) ? waterMeter.WmbusConfig.ToDTO() : null),                                              
                                                     (outMask.HasFlag(SonataOutputMask.PulsesAdv) ? waterMeter.PulseAdvParameters.ToDTO() : null),
                                                      (SigfoxParametersDTO)null,
                                                     (outMask.HasFlag(SonataOutputMask.Allegro) ? waterMeter.AllegroConfiguration.ToDTO() : null),
                                                     (outMask.HasFlag(SonataOutputMask.EncoderExtended) ? waterMeter.EncoderExtInterface.ToDTO() : null),
                                                     (outMask.HasFlag(SonataOutputMask.MainHostCfg) ? waterMeter.MainHostConfiguration.ToDTO() : null)
                                                     );          

            // Captured by the callback. It becomes true when a switch to LoRa cannot be applied,
            // so the forced failure mark can be removed after the error has been shown.
            bool showLoRaError = false;

            GetCurrentMeterCommService().ExecuteOperationAsync(operation, (OperationBase pOperation) =>
            {
                var finalOperation = (SetSonataOutputSettingsOperation)pOperation;

                if (finalOperation.IsOperationSuccessful())
                {
                    if (outMask.HasFlag(SonataOutputMask.Encoder))
                    {
                        waterMeter.EncoderInterface.Update(finalOperation.EncoderInterfaceDTOResult);
                    }

                    if (i3gChange)
                    {
                        // On an A3G change the model is refreshed from the operation's A3G DTO
                        // properties for all three blocks at once.
                        waterMeter.A3GConfiguration.Update(finalOperation.A3GConfigurationDTO);
                        waterMeter.A3GAdvCfg.Update(finalOperation.A3GAdvCfgDTO);
                        waterMeter.A3GAdv2Cfg.Update(finalOperation.A3GAdv2CfgDTO);
                    }

                    if (outMask.HasFlag(SonataOutputMask.A3gDs))
                    {
                        waterMeter.A3GDsParameters.Update(finalOperation.A3GDsParametersDTO);
                    }
                   

                    if (outMask.HasFlag(SonataOutputMask.Pulses))
                    {
                        waterMeter.PulseParameters.Update(finalOperation.PulseParametersDTOResult);
                    }

                    if (outMask.HasFlag(SonataOutputMask.PulsesAdv))
                    {
                        waterMeter.PulseAdvParameters.Update(finalOperation.PulseParAdvDTOResult);
                    }

                    if (outMask.HasFlag(SonataOutputMask.Wmbus))
                    {
                        waterMeter.WmbusConfig.Update(finalOperation.WmbusCfgDTOResult);
                    }

                    if (outMask.HasFlag(SonataOutputMask.MainHostCfg))
                    {
                        waterMeter.MainHostConfiguration.Update(finalOperation.MainHostConfigDTOResult);
                        
                    }

                    // The communication mode is applied after the module sections. When the
                    // returned mode is LoRa, the LoRa blocks below are processed as well.
                    if (outMask.HasFlag(SonataOutputMask.CommunicationMode))
                    {
                        waterMeter.CommunicationMode.Update(finalOperation.CommunicationModeDTOResult);

                        // Switching to LoRa also brings back LoRa info, OMS parameters and the
                        // timestamp. CanUpdateLoRa decides whether they can be applied, and each
                        // one is copied only when the model has that section.
                        if (finalOperation.CommunicationModeDTOResult.Mode == (uint)SonataOutputType.LORA)
                        {
                            
                                if (finalOperation.CanUpdateLoRa())
                                {                                   
                                    if (waterMeter.LoraInfo != null)
                                    {
                                        waterMeter.LoraInfo.Update(finalOperation.LoraInfoDTOResult);
                                    }
                                    if (waterMeter.LoraOMSParams != null)
                                    {
                                        waterMeter.LoraOMSParams.Update(finalOperation.LoraOMSParamsDTOResult);
                                    }
                                    if (waterMeter.LoraRTCDateTime != null)
                                    {
                                        waterMeter.LoraRTCDateTime.Update(finalOperation.LoraTimeStampDTOResult);
                                    }                                    
                                }
                                else
                                {
                                    // When the LoRa data cannot be applied, the submitted
                                    // operation is marked as failed, and the LoRa error flag
                                    // records that this was done.
                                    showLoRaError = true;
                                    operation.SetOperationFailedResultForLoRa();
                                }
                            
                        }
                    }

                    // Success is tested again after the LoRa branch, and the update message goes
                    // out only if it still holds.
                    if (finalOperation.IsOperationSuccessful())
                    {
                        Messenger.Default.Send(new WaterMeterDataUpdatedMessage(GetCurrentWaterMeter()));
                    }
                    
                }

                if (pShowProgressIndicator)
                {
                    ProgressIndicatorHelper.CloseIndicator();
                }

                ShowErrorForFailedOperation(finalOperation);

                // The LoRa failure mark is removed only after ShowErrorForFailedOperation has run.
                if (showLoRaError)
                {
                    operation.UnSetOperationFailedResultForLoRa();
                }
            });
        }

        /// <summary>
        /// Sets the pressure sensor settings.
        /// </summary>        
        public void SetPressureSettings(OperationCompletedDelegate pCompletedDelegate = null,
            bool pShowProgressIndicator = true)
        {

            if (pShowProgressIndicator)
            {
                ShowSetOperationProgressIndicator(Resources.Updating + " " + Resources.PressureSensorConfig);
            }

            IWaterMeter waterMeter = GetCurrentWaterMeter();

            // Sends the full pressure sensor configuration from the model.
            var operation = new SetPressureConfigOperation(waterMeter.PressureSensorConfig.ToDTO());

            GetCurrentMeterCommService().ExecuteOperationAsync(operation, pOperation =>
            {
                var finalOperation = (SetPressureConfigOperation)pOperation;

                if (finalOperation.IsOperationSuccessful())
                {
                    // Replaces PressureSensorConfig with the device's answer before broadcasting.
                    waterMeter.PressureSensorConfig.Update(finalOperation.PressureSensorCfgDTOResult);
                    Messenger.Default.Send(new WaterMeterDataUpdatedMessage(GetCurrentWaterMeter()));
                }

                if (pShowProgressIndicator)
                {
                    ProgressIndicatorHelper.CloseIndicator();
                }

                ShowErrorForFailedOperation(finalOperation);
                if (pCompletedDelegate != null)
                {
                    pCompletedDelegate(finalOperation.OperationStatus);
                }

            });

        }

        /// <summary>
        /// Sets the memory asic register from the device.
        /// </summary>        
        public void SetAsicRegister(DFlowAsicRegister pDFlowAsicRegister, OperationCompletedDelegate pCompletedDelegate = null, bool pShowProgressIndicator = true)
        {
            if (pShowProgressIndicator)
            {
                ShowSetOperationProgressIndicator(Resources.SettingASICRegister);
            }

            // The register to write is sent as a DTO. On success nothing is copied back into the
            // model or returned to the caller; only the status is passed on.
            var operation = new SetAsicRegisterOperation(pDFlowAsicRegister.ToDTO());

            GetCurrentMeterCommService().ExecuteOperationAsync(operation, (OperationBase pOperation) =>
            {
                var finalOperation = (SetAsicRegisterOperation)pOperation;

                if (pShowProgressIndicator)
                {
                    ProgressIndicatorHelper.CloseIndicator();
                }

                ShowErrorForFailedOperation(finalOperation);
                if (pCompletedDelegate != null)
                {
                    pCompletedDelegate(finalOperation.OperationStatus);
                }
            });
        }

        /// <summary>
        /// Sets the memory asic memory from the device.
        /// </summary>        
        public void SetAsicMemory(DFlowAsicMemory pDFlowAsicMemory, OperationCompletedDelegate pCompletedDelegate = null, bool pShowProgressIndicator = true)
        {
            if (pShowProgressIndicator)
            {
                ShowSetOperationProgressIndicator(Resources.SettingASICMemory);
            }

            // Writes ASIC memory from the caller's object. As with the register write, only the
            // status comes back.
            var operation = new SetAsicMemoryOperation(pDFlowAsicMemory.ToDTO());

            GetCurrentMeterCommService().ExecuteOperationAsync(operation, (OperationBase pOperation) =>
            {
                var finalOperation = (SetAsicMemoryOperation)pOperation;

                if (pShowProgressIndicator)
                {
                    ProgressIndicatorHelper.CloseIndicator();
                }

                ShowErrorForFailedOperation(finalOperation);
                if (pCompletedDelegate != null)
                {
                    pCompletedDelegate(finalOperation.OperationStatus);
                }
            });
        }

        /// <summary>
        /// Sets the zero flow calibration resutls.
        /// </summary>        
        public void SetZeroFlowCalibrationResults(Single pSpeed, Single pZeroFlow,
            OperationCompletedDelegate pCompletedDelegate = null, bool pShowProgressIndicator = true)
        {

            if (pShowProgressIndicator)
            {
                ShowSetOperationProgressIndicator(Resources.SavingResults);
            }

            // Speed and zero flow are passed as single-precision values. The result carries the
            // MCU calibration parameters rather than an echo of the two inputs.
            var operation = new SaveZeroFlowCalibrationResultsOperation(pSpeed, pZeroFlow);

            GetCurrentMeterCommService().ExecuteOperationAsync(operation, pOperation =>
            {
                var finalOperation = (SaveZeroFlowCalibrationResultsOperation) pOperation;

                if (finalOperation.IsOperationSuccessful())
                {
                    // The model's CalibrationParametersMCU is replaced with the returned values,
                    // so views refresh from what the device stored.
                    GetCurrentWaterMeter().CalibrationParametersMCU.Update(finalOperation.CalibrationParametersMCUDTO);

                    Messenger.Default.Send(new WaterMeterDataUpdatedMessage(GetCurrentWaterMeter()));
                }

                if (pShowProgressIndicator)
                {
                    ProgressIndicatorHelper.CloseIndicator();
                }

                ShowErrorForFailedOperation(finalOperation);
                if (pCompletedDelegate != null)
                {
                    pCompletedDelegate(finalOperation.OperationStatus);
                }
            });
        }

        /// <summary>
        /// Sets the log param settings.
        /// </summary>
        public void SetLogParamConfigSettings(bool pShowProgressIndicator = true)
        {

            if (pShowProgressIndicator)
            {
                ShowSetOperationProgressIndicator(Resources.Updating + " " + Resources.LogConfigSettings);
            }

            // Sends the model's current log parameter configuration.
            var operation = new SetLogParamConfigOperation(GetCurrentWaterMeter().LogParamConfig.ToDTO());

            GetCurrentMeterCommService().ExecuteOperationAsync(operation,(OperationBase pOperation) =>
                                                                                                                 {
                                                                                                                     var finalOperation = (SetLogParamConfigOperation)pOperation;

                                                                                                                     if (finalOperation.IsOperationSuccessful())
                                                                                                                     {
                                                                                                                         // Replaces LogParamConfig with the returned
                                                                                                                         // configuration. There is no delegate, so callers
                                                                                                                         // learn of failure only through the notification.
                                                                                                                         GetCurrentWaterMeter().LogParamConfig.Update(finalOperation.LogParamConfigDTOResult);

                                                                                                                         Messenger.Default.Send(new WaterMeterDataUpdatedMessage(GetCurrentWaterMeter()));
                                                                                                                     }

                                                                                                                     if (pShowProgressIndicator)
                                                                                                                     {
                                                                                                                         ProgressIndicatorHelper.CloseIndicator();
                                                                                                                     }

                                                                                                                     ShowErrorForFailedOperation(finalOperation);
                                                                                                                 });
        }


        /// <summary>
        /// Sets the special functions.
        /// </summary>        
        public void SetSpecialFunctionsSettings(OperationCompletedDelegate pCompletedDelegate = null,
            bool pShowProgressIndicator = true)
        {

            if (pShowProgressIndicator)
            {
                ShowSetOperationProgressIndicator(Resources.Updating + " " + Resources.SpecialFunctionsSettings);
            }

            // Sends the sleep mode configuration as the special functions block.
            var operation = new SetSpecialFunctionsOperation(GetCurrentWaterMeter().SleepModeConfig.ToDTO());

            GetCurrentMeterCommService().ExecuteOperationAsync(operation,(OperationBase pOperation) =>
                                                                                                                 {
                                                                                                                     var finalOperation = (SetSpecialFunctionsOperation)pOperation;

                                                                                                                     if (finalOperation.IsOperationSuccessful())
                                                                                                                     {
                                                                                                                         // The returned sleep mode configuration replaces the
                                                                                                                         // model section on success.
                                                                                                                         GetCurrentWaterMeter().SleepModeConfig.Update(finalOperation.SleepModeCfgDTOResult);

                                                                                                                         Messenger.Default.Send(new WaterMeterDataUpdatedMessage(GetCurrentWaterMeter()));
                                                                                                                     }

                                                                                                                     if (pShowProgressIndicator)
                                                                                                                     {
                                                                                                                         ProgressIndicatorHelper.CloseIndicator();
                                                                                                                     }

                                                                                                                     ShowErrorForFailedOperation(finalOperation);
                                                                                                                     if (pCompletedDelegate != null)
                                                                                                                     {
                                                                                                                         pCompletedDelegate(finalOperation.OperationStatus);
                                                                                                                     }
                                                                                                                 });
        }


        /// <summary>
        /// Sets the sonata special functions.
        /// </summary>        
        public void SetSonataSpecialFunctionsSettings(OperationCompletedDelegate pCompletedDelegate = null,
            bool pShowProgressIndicator = true)
        {

            if (pShowProgressIndicator)
            {
                ShowSetOperationProgressIndicator(Resources.Updating + " " + Resources.SpecialFunctionsSettings);
            }

            // Sonata special functions are written from the TestMode section, mirroring
            // GetSonataSpecialFunctionsSettings.
            var operation = new SetSonataSpecialFunctionsOperation(GetCurrentWaterMeter().TestMode.ToDTO());

            GetCurrentMeterCommService().ExecuteOperationAsync(operation, pOperation =>
            {
                var finalOperation = (SetSonataSpecialFunctionsOperation) pOperation;

                if (finalOperation.IsOperationSuccessful())
                {
                    // The returned test mode values replace the model section on success.
                    GetCurrentWaterMeter().TestMode.Update(finalOperation.TestModeDTOResult);

                    Messenger.Default.Send(new WaterMeterDataUpdatedMessage(GetCurrentWaterMeter()));
                }

                if (pShowProgressIndicator)
                {
                    ProgressIndicatorHelper.CloseIndicator();
                }

                ShowErrorForFailedOperation(finalOperation);
                if (pCompletedDelegate != null)
                {
                    pCompletedDelegate(finalOperation.OperationStatus);
                }
            });
        }

     

        /// <summary>
        /// Sets the acam register.
        /// </summary>
        public void SetAcamRegister(AcamRegister pAcamRegister, bool pShowProgressIndicator = true)
        {

            if (pShowProgressIndicator)
            {
                ShowSetOperationProgressIndicator(Resources.AcamTestRegister);
            }

            // The register is sent directly through the service, not as an operation. Only the
            // indicator and an error notification follow, and there is no delegate and no model
            // update.
            GetCurrentMeterCommService().SetAcamRegister(pAcamRegister.ToDTO(),
                                                     pResult =>
                                                         {
                                                             if (pShowProgressIndicator)
                                                             {
                                                                 ProgressIndicatorHelper.CloseIndicator();
                                                             }

                                                             ShowErrorForFailedCommand(pResult.ResponseType,pResult.ResponseStatus);
                                                         });
        }

        #endregion

        #region "Meter commands"

        /// <summary>
        /// Resets the accumulation.
        /// </summary>     
        public void ResetAccumulation(bool pShowProgressIndicator = true)
        {
            if (pShowProgressIndicator)
            {
                // The indicator gets no title, only the message text.
                ProgressIndicatorHelper.ShowIndicator(null, Resources.ResetingAccumulation);
            }

            // Only the status is reported. Nothing in the meter model is changed here.
            GetCurrentMeterCommService().ResetVolume(pReponse =>
                                                                {
                                                                    if (pShowProgressIndicator)
                                                                    {
                                                                        ProgressIndicatorHelper.CloseIndicator();
                                                                    }

                                                                    ShowErrorForFailedCommand(pReponse.ResponseType,pReponse.ResponseStatus);
                                                                });
        }

        /// <summary>
        /// Resets the accumulation total.
        /// </summary>        
        public void ResetAccumulatorCounter(bool pShowProgressIndicator = true)
        {
            if (pShowProgressIndicator)
            {
                // Shows the same ResetingAccumulation text as ResetAccumulation, although it calls
                // a different service command.
                ProgressIndicatorHelper.ShowIndicator(null, Resources.ResetingAccumulation);
            }

            // Like ResetAccumulation, the result is only checked for an error notification. The
            // model is not refreshed here.
            GetCurrentMeterCommService().ResetAccumulatorCounter(pReponse =>
            {
                if (pShowProgressIndicator)
                {
                    ProgressIndicatorHelper.CloseIndicator();
                }

                ShowErrorForFailedCommand(pReponse.ResponseType, pReponse.ResponseStatus);
            });
        }      

        /// <summary>
        /// Restores the factory settings.
        /// </summary>        
        public void RestoreFactorySettings(bool pShowProgressIndicator = true)
        {

            if (pShowProgressIndicator)
            {
                ProgressIndicatorHelper.ShowIndicator(Resources.RestoringFactorySettings,Resources.PleasWait +"...");
            }

            // The restore returns the full configuration and functions through a progress and
            // completion pair, like connecting does. Each command type reported updates the
            // indicator with " Loaded".
            GetCurrentMeterCommService().RestoreFactorySettings(type => 
                                                                {
                                                                    if (pShowProgressIndicator)
                                                                    {
                                                                        ProgressIndicatorHelper.ReportProgress(
                                                                                                                                                              UpdateLoading(type));
                                                                    }
                                                                },
                                                                (pType, pStatus, pData, pFunctionsData) =>
                                                                {
                                                                    if (pShowProgressIndicator)
                                                                    {
                                                                        ProgressIndicatorHelper.CloseIndicator();
                                                                    }


                                                                    // The error is shown for non-success before the
                                                                    // model is touched, so a failed restore leaves the
                                                                    // model as it was.
                                                                    ShowErrorForFailedCommand(pType,pStatus);

                                                                    if (pStatus == ResponseStatus.Success)
                                                                    {
                                                                        IWaterMeter meter = GetCurrentWaterMeter();
                                                                        // On success the restored data replaces the model as
                                                                        // in ConnectAndAcquireMeterData, but without the
                                                                        // user change or the snapshot save. The update
                                                                        // message and an info notification follow.
                                                                        meter.UpdateMeterConfiguration(pData, pFunctionsData);

                                                                        Messenger.Default.Send(
                                                                                                              new WaterMeterDataUpdatedMessage(meter));

                                                                        Octave.UI.SystemNotifications.SystemNotification.ShowInfo(
                                                                                                                                                                                         Resources.RestoreMemorySuccess);
                                                                    }
                                                                });
        }

        /// <summary>
        /// Saves factory settings.
        /// </summary>
        public void SaveFactorySettings(bool pShowProgressIndicator = true)
        {

            if (pShowProgressIndicator)
            {
                ProgressIndicatorHelper.ShowIndicator(Resources.SavingFactorySettings, Resources.PleasWait + "...");
            }

            // Only reports the outcome. On success an info notification confirms the save, and on
            // failure the error notification is shown instead.
            GetCurrentMeterCommService().SaveFactorySettings(pReponse =>
                                                                   {
                                                                       if (pShowProgressIndicator)
                                                                       {
                                                                           ProgressIndicatorHelper.CloseIndicator();
                                                                       }

                                                                       ShowErrorForFailedCommand(pReponse.ResponseType,pReponse.ResponseStatus);

                                                                       if (pReponse.ResponseStatus == ResponseStatus.Success)
                                                                       {
                                                                           Octave.UI.SystemNotifications.SystemNotification.ShowInfo(
                                                                                                                                                                                            Resources.SaveMemorySuccess);
                                                                       }
                                                                   });
        }

        /// <summary>
        /// Restores the distributor parameters.
        /// </summary>
        public void RestoreDistributor(bool pShowProgressIndicator = true)
        {

            if (pShowProgressIndicator)
            {
                // The indicator title is a literal English string, not a resource, unlike the
                // factory-settings variant.
                ProgressIndicatorHelper.ShowIndicator("Restoring Distributor Settings",Resources.PleasWait + "...");
            }

            // Same flow as RestoreFactorySettings. Progress reports per command type, and the
            // returned configuration and functions replace the model on success.
            GetCurrentMeterCommService().RestoreDistributor(type =>
                                                            {
                                                                if (pShowProgressIndicator)
                                                                {
                                                                    ProgressIndicatorHelper.ReportProgress(
                                                                                                                                                          UpdateLoading(type));
                                                                }
                                                            },
                                                            (ptype, pStatus, pData, pFunctionsData) =>
                                                            {
                                                                if (pShowProgressIndicator)
                                                                {
                                                                    ProgressIndicatorHelper.CloseIndicator();
                                                                }


                                                                ShowErrorForFailedCommand(ptype,pStatus);

                                                                if (pStatus == ResponseStatus.Success)
                                                                {
                                                                    IWaterMeter meter = GetCurrentWaterMeter();

                                                                    // The model update, the broadcast and the info
                                                                    // notification happen only on success, in that
                                                                    // order.
                                                                    meter.UpdateMeterConfiguration(pData, pFunctionsData);

                                                                    Messenger.Default.Send(
                                                                                                          new WaterMeterDataUpdatedMessage(meter));

                                                                    Octave.UI.SystemNotifications.SystemNotification.ShowInfo(
                                                                                                                                                                                     Resources.RestoreDistributorSuccess);
                                                                }
                                                            });
        }

        /// <summary>
        /// Saves the factorys distributor.
        /// </summary>
        public void SaveDistributor(bool pShowProgressIndicator = true)
        {

            if (pShowProgressIndicator)
            {
                ProgressIndicatorHelper.ShowIndicator("Saving Distributor Settings", Resources.PleasWait + "...");
            }

            // Only reports the outcome, with an info notification on success. The model is not
            // changed.
            GetCurrentMeterCommService().SaveDistributor(pReponse =>
                                                               {
                                                                   if (pShowProgressIndicator)
                                                                   {
                                                                       ProgressIndicatorHelper.CloseIndicator();
                                                                   }

                                                                   ShowErrorForFailedCommand(pReponse.ResponseType,pReponse.ResponseStatus);

                                                                   if (pReponse.ResponseStatus == ResponseStatus.Success)
                                                                   {
                                                                       Octave.UI.SystemNotifications.SystemNotification.ShowInfo(
                                                                                                                                                                                        Resources.SaveDistributorSuccess);
                                                                   }
                                                               });
        }

        /// <summary>
        /// Sets the LCD Work mode.
        /// </summary>        
        public void SetLCDWorkMode(LCDWorkMode pLCDWorkMode, bool pShowProgressIndicator = true)
        {
            if (pShowProgressIndicator)
            {
                ProgressIndicatorHelper.ShowIndicator(null, Resources.TestingLCDMode);
            }

            // The LCD work mode is sent as a DTO. There is no delegate and no model update, only
            // the indicator and an error notification.
            GetCurrentMeterCommService().SetLCDWorkMode(pLCDWorkMode.ToDTO(),pReponse =>
                                                                                  {
                                                                                      if (pShowProgressIndicator)
                                                                                      {
                                                                                          ProgressIndicatorHelper.CloseIndicator();
                                                                                      }

                                                                                      ShowErrorForFailedCommand(pReponse.ResponseType,pReponse.ResponseStatus);
                                                                                  });
        }

        /// <summary>
        /// Sets the events mode.
        /// </summary>    
        public void SetEventsMode(EventsMode pEventsMode,
            CommandCompletedDelegate pCommandCompletedDelegate = null,
            bool pShowProgressIndicator = true)
        {
            if (pShowProgressIndicator)
            {
                ProgressIndicatorHelper.ShowIndicator(null, Resources.EventsMode);
            }

            // Unlike most commands in this region, this one accepts an optional delegate, which
            // receives the response status after the error notification.
            GetCurrentMeterCommService().SetEventsMode(pEventsMode.ToDTO(),pReponse =>
                                                                               {
                                                                                   if (pShowProgressIndicator)
                                                                                   {
                                                                                       ProgressIndicatorHelper.CloseIndicator();
                                                                                   }

                                                                                   ShowErrorForFailedCommand(pReponse.ResponseType,pReponse.ResponseStatus);
                                                                                   if (pCommandCompletedDelegate != null)
                                                                                   {
                                                                                       pCommandCompletedDelegate(pReponse.ResponseStatus);
                                                                                   }
                                                                               });
        }

        /// <summary>
        /// Does the accelerometer calibration.
        /// </summary>       
        public void DoAccelerometerCalibration(bool pShowProgressIndicator = true)
        {
            if (pShowProgressIndicator)
            {
                ProgressIndicatorHelper.ShowIndicator(null, Resources.AccelerometerCalibration);
            }

            // Starts the calibration on the device and reports only errors. The resulting
            // parameters can be read back with GetAccelerometerParameters.
            GetCurrentMeterCommService().DoAccelerometerCalibration(
                                                                pReponse =>
                                                                {
                                                                    if (pShowProgressIndicator)
                                                                    {
                                                                        ProgressIndicatorHelper.CloseIndicator();
                                                                    }

                                                                    ShowErrorForFailedCommand(pReponse.ResponseType,pReponse.ResponseStatus);
                                                                });
        }

        /// <summary>
        /// Resets the alarms.
        /// </summary>
        public void ResetAlarms(bool pShowProgressIndicator = true)
        {
            if (pShowProgressIndicator)
            {
                ProgressIndicatorHelper.ShowIndicator(null, Resources.ResetAllAlarms);
            }

            // Clears all alarms on the device. Only an error notification follows, and the model's
            // alarm sections are not refreshed.
            GetCurrentMeterCommService().ResetAlarms(pReponse =>
                                                   {
                                                       if (pShowProgressIndicator)
                                                       {
                                                           ProgressIndicatorHelper.CloseIndicator();
                                                       }

                                                       ShowErrorForFailedCommand(pReponse.ResponseType,pReponse.ResponseStatus);

                                                   });
        }

        /// <summary>
        /// Resets the alarms.
        /// </summary>
        public void ResetSpecificAlarms(ResetSpecificAlarms pResetParams, CommandCompletedDelegate pCommandCompletedDelegate = null, bool pShowProgressIndicator = true)
        {
            if (pShowProgressIndicator)
            {
                ProgressIndicatorHelper.ShowIndicator(null, Resources.ResetSpecificAlarms);
            }

            // Sends the selection of alarms to reset as a DTO. The optional delegate receives the
            // status after any error notification.
            GetCurrentMeterCommService().ResetSpecificAlarms(pResetParams.ToDTO(), pReponse =>
            {
                if (pShowProgressIndicator)
                {
                    ProgressIndicatorHelper.CloseIndicator();
                }

                ShowErrorForFailedCommand(pReponse.ResponseType, pReponse.ResponseStatus);
                if (pCommandCompletedDelegate != null)
                {
                    pCommandCompletedDelegate(pReponse.ResponseStatus);
                }
            });
        }

        /// <summary>
        /// Gets the pressure sensor value.
        /// </summary>        
        public void GetPressureValue(GetPressureValueCompletionDelegate pCompletionDelegate)
        {
            // No indicator is shown. The value is converted with PressureValue.From and passed to
            // the caller only on success, and the model is not updated.
            GetCurrentMeterCommService().GetPressureValue(pReponse =>
            {
                ShowErrorForFailedCommand(pReponse.ResponseType, pReponse.ResponseStatus);
                if (pReponse.ResponseStatus == ResponseStatus.Success)
                {
                    PressureValue data = PressureValue.From(((GetPressureValueResponse)pReponse).PressureValueDTO);

                    pCompletionDelegate(pReponse.ResponseStatus, data);
                }
            });
        }

        /// <summary>
        /// Do Stage2 Calibration
        /// </summary>
        public void Stage2Calibration(bool pShowProgressIndicator = true)
        {
            if (pShowProgressIndicator)
            {
                ProgressIndicatorHelper.ShowIndicator(null, Resources.Calibrating);
            }

            // Runs stage 2 calibration and reports only errors. There is no delegate and no model
            // change.
            GetCurrentMeterCommService().Stage2Calibration(pReponse =>
                                                          {
                                                              if (pShowProgressIndicator)
                                                              {
                                                                  ProgressIndicatorHelper.CloseIndicator();
                                                              }

                                                              ShowErrorForFailedCommand(pReponse.ResponseType, pReponse.ResponseStatus);
                                                          });
        }

        /// <summary>
        /// Gets the meter acam register.
        /// </summary>       
        public void GetAcamRegister(AcamRegister pAcamRegister, GetAcamRegisterCompletionDelegatecs pCompletionDelegate = null,
            bool pShowProgressIndicator = true)
        {
            if (pShowProgressIndicator)
            {
                ShowGetOperationProgressIndicator(Resources.GettingAsicRegister);
            }

            // Reads the register described by pAcamRegister and returns a new AcamRegister built
            // from the response, or null on failure.
            GetCurrentMeterCommService().GetAcamRegister(pAcamRegister.ToDTO(),pReponse =>
            {

                AcamRegister acamRegister = null;

                // The response is cast before its status is checked, so the cast needs a
                // GetReadAcamRegisterResponse even for a failed read.
                var response = (GetReadAcamRegisterResponse)pReponse;

                if (response.ResponseStatus == ResponseStatus.Success)
                {
                    acamRegister = AcamRegister.From(response.AcamTestRegsDTO);
                }

                if (pShowProgressIndicator)
                {
                    ProgressIndicatorHelper.CloseIndicator();
                }
                // The error is shown after the indicator closes, so it is not hidden behind it.
                ShowErrorForFailedCommand(pReponse.ResponseType, pReponse.ResponseStatus);

                if (pCompletionDelegate != null)
                {
                    // The delegate is optional. It receives the status together with the register,
                    // which is null whenever the status is not Success.
                    pCompletionDelegate(pReponse.ResponseStatus, acamRegister);
                }

               
               

            });
        }

        #endregion
    }
}

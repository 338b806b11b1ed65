/*
 * Runs commands against one meter through an injected adapter. Each public operation checks its
 * arguments on the caller's thread, then does the work on a background task and reports the
 * outcome through a completion delegate; exceptions are logged and turned into a Failure status.
 * The connect, authenticate and load methods define a COM port or NFC connection, start MSI mode,
 * check a role password and then read configuration and functions data step by step, stopping at
 * the first failing command and rolling back what they switched on. Two pieces of state are shared
 * across calls: the events-mode flag, which also runs a one-second LCD update timer, and the role
 * that last authenticated, which the restore operations send again after the meter restarts.
 * Backup reads fetch a marshalled structure in chunks and convert it to DTOs; in simulator mode
 * the structure is filled from freshly loaded DTOs instead.
 */
using Ninject;
using Octave.Communication.Configuration;
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Delegates;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.Communication.OctaveComm.Adapter.Responses.Sonata;
using Octave.Communication.OctaveComm.Wrapper;
using Octave.Communication.OctaveComm.Wrapper.Structs;
using Octave.Communication.Service.DataObjects;
using Octave.Communication.Service.Delegates;
using Octave.Communication.Service.Operations;
using Octave.Communication.Service.Operations.Delegates;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;

namespace Octave.Communication.Service
{
    /// <summary>
    /// Communication service for a single meter.
    /// </summary>
    public class MeterCommService : IMeterCommService
    {
        /// <summary>
        /// Whether the meter's events mode is taken to be on. It is written only after a successful
        /// events-mode command, and forced to false in ConnectAndAcquireMeterData and Disconnect.
        /// Every write is copied into m_lcdUpdateTimer.Enabled, so the LCD update timer runs
        /// exactly while this flag is true. ToggleEventMode compares against it to skip commands
        /// that would not change the state.
        /// </summary>
        private bool m_eventModeOn = false;
        /// <summary>
        /// Role whose password check succeeded in AuthenticateUser, stored only after the security
        /// level, firmware version and Sonata checks also pass. RestoreFactorySettings and
        /// RestoreDistributor send it again after the meter restarts. Disconnect resets it to an
        /// empty string. It stays null until the first full AuthenticateUser success, and
        /// AuthenticateTestUser never sets it.
        /// </summary>
        private string m_connectedRole;
        /// <summary>
        /// The interval is 1000 ms, so while enabled the tick handler asks the adapter for an LCD
        /// update event about once per second. System.Timers.Timer raises Elapsed on a thread-pool
        /// thread, so ticks can overlap with any operation task running on the same adapter.
        /// </summary>
        private readonly System.Timers.Timer m_lcdUpdateTimer;
        /// <summary>
        /// Value handed to the adapter on each timer tick and then inverted. It starts false, so
        /// the ticks pass false, true, false and so on.
        /// </summary>
        private bool publishEvent;
        /// <summary>
        /// One logger for the declaring type. OnException writes errors through it and the
        /// test-user path logs the password check outcome.
        /// </summary>
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Gets the meter comm adapter.
        /// </summary>
        [Inject]
        internal MeterCommAdapter MeterCommAdapter { get; private set; }

        /// <summary>
        /// The timer is created stopped, since a System.Timers.Timer stays disabled until Enabled
        /// is set or Start is called. MeterCommAdapter is filled in by Ninject property injection
        /// after construction, so it is still null here. The tick handler only reads it once the
        /// timer has been enabled by a later events-mode change.
        /// </summary>
        public MeterCommService()
        {
            m_lcdUpdateTimer = new System.Timers.Timer(1000);
            // The handler is attached once and never detached. Turning the LCD updates on and off
            // is done only through the timer's Enabled property.
            m_lcdUpdateTimer.Elapsed += dispatcherTimer_Tick;
        }

        private void dispatcherTimer_Tick(object sender, ElapsedEventArgs e)
        {
            // The argument alternates between ticks. For example, three ticks one second apart
            // pass false, true and false to GenerateLCDUpdateEvent.
            MeterCommAdapter.GenerateLCDUpdateEvent(publishEvent);
            publishEvent = !publishEvent;
        }

        #region Communication Operations

        /// <summary>
        /// Authenticates the test user. test user is password less user, can open connection by passing only the role string
        /// </summary>
        /// <param name="roles">The role.</param>
        /// <param name="pConnectionConfiguration">The p connection configuration.</param>
        /// <param name="pOperationCompletionDelegate">The OperationCompletion delegate.</param>
        public void AuthenticateTestUser(List<string> roles, ConnectionConfiguration pConnectionConfiguration, AuthenticateUserDelegate pOperationCompletionDelegate)
        {
            // Only the connection configuration is checked before the task starts, so this is the
            // only exception the caller sees directly. Every other failure, including an empty
            // roles list, is reported through the delegate.
            if (pConnectionConfiguration == null)
            {
                throw new ArgumentNullException("pConnectionConfiguration");
            }
            // These defaults are captured by the task and reported unchanged when the first role
            // is empty. They are also the type passed to the delegate when an exception happens
            // before any step has set them.
            ResponseStatus responseStatus = ResponseStatus.Success;
            MeterCommandType responseType = MeterCommandType.General;

            // The task is started and not returned, so the caller cannot await it. The outcome is
            // known only when the delegate is invoked on the task's thread.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // Only the first role in the list is used. A null or empty first role yields
                    // WrongPassword with type General without contacting the meter. An empty or
                    // null list throws on this line, and the catch reports Failure instead.
                    if (string.IsNullOrEmpty(roles[0]))
                    {
                        Log.Info("Checking test user role");

                        responseStatus = ResponseStatus.WrongPassword;
                        Log.Info(string.Format("CheckPassword return {0}", responseStatus));
                    }
                    else
                    {
                        // Each step runs only when the one before it succeeded, and its status and
                        // type overwrite the previous ones. The delegate therefore receives the
                        // outcome of the last step attempted. For example, if the connection
                        // succeeds but MSI mode fails, it receives the MSI response's type and
                        // status.
                        GeneralResponse defineConnectionResponse = DefineConnection(pConnectionConfiguration);
                        responseStatus = defineConnectionResponse.ResponseStatus;
                        responseType = defineConnectionResponse.ResponseType;
                        if (responseStatus == ResponseStatus.Success)
                        {
                            MeterResponseBase msiModeResponse = ToggleMSIMode(true);
                            responseStatus = msiModeResponse.ResponseStatus;
                            responseType = msiModeResponse.ResponseType;
                            if (responseStatus == ResponseStatus.Success)
                            {
                                Log.Info("Checking test user role");

                                // The role string is sent as the password check argument by
                                // itself, and the test path sends nothing else.
                                GeneralResponse checkPasswordResponse = MeterCommAdapter.CheckPassword(roles[0]);
                                Log.Info(string.Format("CheckPassword return {0}", checkPasswordResponse.ResponseStatus));

                                // Flushes log4net appenders, waiting at most 1000 ms, so the
                                // password check result is written out before the delegate runs.
                                log4net.LogManager.Flush(1000);

                                responseStatus = checkPasswordResponse.ResponseStatus;
                                responseType = checkPasswordResponse.ResponseType;
                            }
                        }
                    }
                    // This path has no rollback. After a failed password check, MSI mode stays on
                    // and the connection stays defined. The parameters object carries no security
                    // level or device version.
                    pOperationCompletionDelegate.Invoke(responseType, responseStatus, new AuthenticateParameters());
                }
                catch (Exception ex)
                {
                    // Exceptions from any step, including the roles indexing, are logged and
                    // reported as Failure. The type is whatever the last completed step set.
                    OnException(ex);
                    pOperationCompletionDelegate.Invoke(responseType, ResponseStatus.Failure, new AuthenticateParameters() { DeviceVersion = null, SecurityLevel = null });
                }
            });
        }

        /// <summary>
        /// Authenticates the user.
        /// </summary>
        /// <param name="roles">The role.</param>
        /// <param name="pConnectionConfiguration">The p connection configuration.</param>
        /// <param name="pOperationCompletionDelegate">The OperationCompletion delegate.</param>
        public void AuthenticateUser(List<string> roles, ConnectionConfiguration pConnectionConfiguration, AuthenticateUserDelegate pOperationCompletionDelegate, bool autoDisconnect)
        {
            // As in AuthenticateTestUser, only the connection configuration is validated up front.
            // Null roles or a null delegate fail inside the task instead.
            if (pConnectionConfiguration == null)
            {
                throw new ArgumentNullException("pConnectionConfiguration");
            }
            ResponseStatus responseStatus = ResponseStatus.Success;
            MeterCommandType responseType = MeterCommandType.General;

            // All per-call state is local to the task below. The only fields written are
            // m_connectedRole, on full success, and the adapter's connection and MSI state.
            Task.Factory.StartNew(() =>
            {
                // Set from autoDisconnect only once the connection is defined. A failed connect is
                // therefore never followed by a Disconnect call.
                bool closeConnection = false;
                // Records that MSI mode was switched on, so the later rollback turns it off only
                // when this call turned it on.
                bool isMSISet = false;
                // These outputs stay null or false unless the password, security level, firmware
                // version and Sonata checks all succeed. A partial success reports no device
                // details.
                SecurityLevelDTO securityLevelDto = null;
                DeviceVersionDTO deviceVersionDto = null;
                bool isSonata = false;
                try
                {
                    // Defined unconditionally, unlike ConnectAndAcquireMeterData, which skips this
                    // step when the adapter already reports a connection.
                    GeneralResponse defineConnectionResponse = DefineConnection(pConnectionConfiguration);
                    responseStatus = defineConnectionResponse.ResponseStatus;
                    responseType = defineConnectionResponse.ResponseType;
                    if (responseStatus == ResponseStatus.Success)
                    {
                        //Set close connection flag
                        closeConnection = autoDisconnect;

                        MeterResponseBase msiModeResponse = ToggleMSIMode(true);
                        responseStatus = msiModeResponse.ResponseStatus;
                        responseType = msiModeResponse.ResponseType;
                        if (responseStatus == ResponseStatus.Success)
                        {
                            // Set MSI flag

                            isMSISet = true;
                            // Roles are tried in list order, stopping at the first accepted one.
                            // For example, with roles A, B and C where A is rejected and B is
                            // accepted, C is never sent and B becomes the connected role.
                            var enumerator = roles.GetEnumerator();
                            bool roleFound = false;
                            // Starts as a Failure response, so an empty roles list skips the loop
                            // and still ends as a failure. The code below then relabels it as
                            // RoleNotDefined.
                            var checkPasswordResponse = new GeneralResponse(MeterCommandType.CheckPassword, ResponseStatus.Failure);

                            responseStatus = checkPasswordResponse.ResponseStatus;
                            string connectedRole = string.Empty;
                            while (!roleFound && enumerator.MoveNext())
                            {
                                var role = enumerator.Current;
                                checkPasswordResponse = MeterCommAdapter.CheckPassword(role);
                                responseStatus = checkPasswordResponse.ResponseStatus;
                                responseType = checkPasswordResponse.ResponseType;
                                // The loop condition stops on the first Success. The last
                                // attempt's status and type are kept for the checks that follow.
                                roleFound = (responseStatus == ResponseStatus.Success) ? true : false;

                                if (roleFound)
                                {
                                    connectedRole = role;
                                }
                            }
                            // Takes the status of the final attempt. When every role is rejected,
                            // this is the last rejection, possibly WrongPassword.
                            responseStatus = checkPasswordResponse.ResponseStatus;
                            responseType = checkPasswordResponse.ResponseType;
                            if (responseStatus != ResponseStatus.Success)
                            {
                                // Only the type is replaced. The status stays the adapter's own
                                // failure value, which the rollback condition below reads.
                                // Example: every role rejected with WrongPassword gives type
                                // RoleNotDefined and status WrongPassword.
                                responseType = MeterCommandType.RoleNotDefined;
                            }
                            else
                            {
                                // Security level, firmware version and Sonata checks run in order.
                                // Each stops the chain on failure, and its status then decides the
                                // rollback.
                                GetSecurityLevelResponse securityLevelResponse = MeterCommAdapter.GetSecurityLevel();
                                responseStatus = securityLevelResponse.ResponseStatus;
                                responseType = securityLevelResponse.ResponseType;
                                if (responseStatus == ResponseStatus.Success)
                                {
                                    GetFWVersionResponse deviceVersionResponse = MeterCommAdapter.GetFirmwareVersion();
                                    responseStatus = deviceVersionResponse.ResponseStatus;
                                    responseType = deviceVersionResponse.ResponseType;
                                    if (responseStatus == ResponseStatus.Success)
                                    {
                                        GetIsSonataMeterResponse responseIsSonataMeterResponse = MeterCommAdapter.GetIsSonataMeter();
                                        responseStatus = responseIsSonataMeterResponse.ResponseStatus;
                                        responseType = responseIsSonataMeterResponse.ResponseType;
                                        if (responseStatus == ResponseStatus.Success)
                                        {
                                            // Results and the connected role are stored together,
                                            // only after all four queries succeed. A failure at
                                            // any step leaves the previously stored role
                                            // untouched.
                                            securityLevelDto = securityLevelResponse.SecurityLevelDTO;
                                            // The device version is taken from inside the firmware
                                            // response. Only that nested version reaches the
                                            // caller.
                                            deviceVersionDto = deviceVersionResponse.FWSoftwareVersionDTO.DeviceVersionDTO;
                                            isSonata = responseIsSonataMeterResponse.IsSonataMeter;
                                            m_connectedRole = connectedRole;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // MSI mode is turned off only for failures other than WrongPassword, and only
                    // if this call started it. For example, a failed security level read stops MSI
                    // mode, but a WrongPassword from the last role leaves MSI mode on.
                    if ((responseStatus != ResponseStatus.Success
                        && responseStatus != ResponseStatus.WrongPassword)
                        && isMSISet)
                    {
                        ToggleMSIMode(false);
                    }
                    // With autoDisconnect true the connection is closed even after a full success.
                    // The results are still delivered, but the meter is no longer connected.
                    if (closeConnection)
                    {
                        MeterCommAdapter.Disconnect();
                    }
                    // Reached on every path that does not throw, whatever the outcome. The
                    // delegate receives the last status and type together with whatever device
                    // details were collected.
                    pOperationCompletionDelegate.Invoke(responseType, responseStatus, new AuthenticateParameters() { SecurityLevel = securityLevelDto, DeviceVersion = deviceVersionDto, IsSonata = isSonata });
                }
                catch (Exception ex)
                {
                    // The catch does no rollback. MSI mode and the connection stay in whatever
                    // state the failed step left them.
                    OnException(ex);
                    pOperationCompletionDelegate.Invoke(responseType, ResponseStatus.Failure, new AuthenticateParameters() { DeviceVersion = null, SecurityLevel = null });
                }
            });
        }

        /// <summary>
        /// Connects and acquires meter data
        /// </summary>
        /// <param name="pConnectionConfiguration">The connection parameters</param>
        /// <param name="pProgressUpdateCallback">The progress update delegate to be executed after each successful communication</param>
        /// <param name="pLoadMeterDataCompletionCallback">The callback to be executed in the end of the operation</param>
        /// <param name="pReceivedEventCallbackDelegate">The callback to be executed in each 'async' communication with the meter</param>
        public void ConnectAndAcquireMeterData(
            ConnectionConfiguration pConnectionConfiguration,
            ProgressUpdateDelegate pProgressUpdateCallback,
            LoadMeterDataCompletionDelegate pLoadMeterDataCompletionCallback,
            ReceivedEventCallbackDelegate pReceivedEventCallbackDelegate)
        {
            // Validate arguments

            if (pConnectionConfiguration == null)
            {
                // Configuration, completion callback and event callback are required. The progress
                // delegate may be null, because every progress report below goes through
                // NotifyProgress.
                throw new ArgumentNullException("pConnectionConfiguration");
            }
            if (pLoadMeterDataCompletionCallback == null)
            {
                throw new ArgumentNullException("pLoadMeterDataCompletionCallback");
            }
            if (pReceivedEventCallbackDelegate == null)
            {
                throw new ArgumentNullException("pReceivedEventCallbackDelegate");
            }

            // The whole sequence runs on one task. The completion callback is invoked exactly once
            // on that task, either from the normal path or from the catch.
            Task.Factory.StartNew(() =>
            {
                // Operation data init

                ResponseStatus responseStatus = ResponseStatus.Success;
                MeterCommandType responseType = MeterCommandType.General;

                try
                {
                    // State flags

                    bool closeConnection = false;
                    // The three flags record what this call has changed. The rollback below undoes
                    // only those steps, in reverse order.
                    bool isMSISet = false;
                    bool isCallbackSet = false;

                    // Result data

                    ConfigurationDTO configurationDto = null;
                    FunctionsDTO functionsDTO = null;

                    // Step 1 - Connect to device

                    // Hack: if already connected dont operate connection

                    if (!MeterCommAdapter.IsConnected())
                    {
                        // When the adapter already reports a connection, this step is skipped and
                        // the status stays at its Success default. The existing connection is then
                        // treated as if this call had opened it.
                        GeneralResponse defineConnectionResponse = DefineConnection(pConnectionConfiguration);
                        responseStatus = defineConnectionResponse.ResponseStatus;
                        responseType = defineConnectionResponse.ResponseType;
                    }

                    if (responseStatus == ResponseStatus.Success)
                    {
                        // Step 2 - Set close flag later

                        closeConnection = true;

                        // Step 3: Set async callback

                        MeterCommAdapter.SetCallback(pReceivedEventCallbackDelegate);
                        // The event callback is installed before MSI mode starts. Asynchronous
                        // meter events from this point go to pReceivedEventCallbackDelegate until
                        // the rollback or a later SetCallback call clears it.
                        isCallbackSet = true;

                        // Step 4 - Set MSI Mode

                        MeterResponseBase msiModeResponse = ToggleMSIMode(true);
                        // From here each step's status and type replace the previous ones. The
                        // completion callback reports the step where the chain stopped.
                        responseStatus = msiModeResponse.ResponseStatus;
                        responseType = msiModeResponse.ResponseType;
                        if(responseStatus == ResponseStatus.Success || responseStatus == ResponseStatus.Success)
                        {
                            // set 'MSI mode set' flag

                            isMSISet = true;

                            // Step 4 - Turn off async mode for quicker comm

                            GeneralResponse setEventsModeResponse = MeterCommAdapter.SetEventsMode(false);
                            // Events mode is switched off before the bulk reads. The flag and
                            // timer below are updated only when the meter accepts the command.
                            responseStatus = setEventsModeResponse.ResponseStatus;
                            responseType = setEventsModeResponse.ResponseType;
                            if (responseStatus == ResponseStatus.Success)
                            {
                                // Update current state

                                m_eventModeOn = false;
                                // Keeps the timer in step with the flag, so LCD update ticks stop
                                // for the rest of this load.
                                m_lcdUpdateTimer.Enabled = m_eventModeOn;

                                // Step 5 - Load config data

                                MeterResponseBase configResponse = LoadConfigData(pProgressUpdateCallback, out configurationDto);
                                // Configuration is read first and functions only if it succeeds.
                                // Progress is reported after each successful read, so the callback
                                // count shows how far the load got.
                                responseStatus = configResponse.ResponseStatus;
                                responseType = configResponse.ResponseType;
                                if (configResponse.ResponseStatus == ResponseStatus.Success)
                                {
                                    // Step 6 - Load Functions Data

                                    MeterResponseBase functionsResponse = LoadFunctionsData(pProgressUpdateCallback, out functionsDTO);
                                    responseStatus = functionsResponse.ResponseStatus;
                                    responseType = functionsResponse.ResponseType;
                                }
                            }
                        }
                    }

                    // Rollback condition - resume device to former state?

                    if (responseStatus != ResponseStatus.Success)
                    {
                        // Rollback runs only when some step failed, and only for the steps this
                        // call reached. On success, the connection, MSI mode and event callback
                        // all stay set for later operations. Because closeConnection is set even
                        // when an existing connection was reused, a failure also closes that
                        // earlier connection.
                        if (isMSISet)
                        {
                            // Go back to former async mode

                            ToggleMSIMode(false);
                        }
                        // The event callback is cleared before disconnecting, so events that
                        // arrive during the disconnect are not passed to the caller.
                        if (isCallbackSet)
                        {
                            // Dissociate callback function

                            MeterCommAdapter.SetCallback(null);
                        }
                        // Disconnect is the final rollback step, after MSI mode and the callback
                        // have been reset on the open link.
                        if (closeConnection)
                        {
                            // Disconnect device

                            MeterCommAdapter.Disconnect();
                        }
                    }

                    // Step 7 - Notify operation completed regardless of outcome

                    pLoadMeterDataCompletionCallback.Invoke(responseType, responseStatus, configurationDto, functionsDTO);
                }
                catch (Exception ex)
                {
                    // On an exception only the event callback is removed. MSI mode and the
                    // connection are left as they were, and the callback receives Failure with no
                    // data.
                    OnException(ex);
                    MeterCommAdapter.SetCallback(null);
                    pLoadMeterDataCompletionCallback.Invoke(responseType, ResponseStatus.Failure, null, null);
                }
            });
        }

        /// <summary>
        /// Sets meter data
        /// </summary>
        /// <param name="pConfigurationDTO">The Configuration DTO.</param>
        /// <param name="pFunctionsDTO">The Functions DTO</param>
        /// <param name="pProgressUpdateCallback">The progress update delegate.</param>
        /// <param name="pGeneralOperationCompletionDelegate">The general operation generalResponse delegate.</param>
        public void SetMeterData(ConfigurationDTO pConfigurationDTO, FunctionsDTO pFunctionsDTO,
            ProgressUpdateDelegate pProgressUpdateCallback,
            GeneralOperationCompletionDelegate pGeneralOperationCompletionDelegate)
        {
            // Validate arguments

            if (pConfigurationDTO == null)
            {
                // Both DTOs and the completion delegate are required, and the progress delegate is
                // optional. No connection or MSI step runs here, so this relies on a session
                // already opened, for example by ConnectAndAcquireMeterData.
                throw new ArgumentNullException("pConfigurationDTO");
            }
            if (pFunctionsDTO == null)
            {
                throw new ArgumentNullException("pFunctionsDTO");
            }
            if (pGeneralOperationCompletionDelegate == null)
            {
                throw new ArgumentNullException("pGeneralOperationCompletionDelegate");
            }

            // Progress reports and the completion call both come from this task's thread, never
            // from the caller's.
            Task.Factory.StartNew(() =>
            {
                // Operation data init

                ResponseStatus responseStatus = ResponseStatus.Success;
                MeterCommandType responseType = MeterCommandType.General;

                try
                {
                    #region Set Configuration Data

                    // Configuration is written before functions, and a configuration failure stops
                    // the whole write. When both parts succeed, the reported type is the General
                    // type returned by SetFunctionsData.
                    MeterResponseBase configResponse = SetConfigData(pProgressUpdateCallback, pConfigurationDTO);
                    responseStatus = configResponse.ResponseStatus;
                    responseType = configResponse.ResponseType;
                    if (responseStatus == ResponseStatus.Success)
                    {
                        // Proceed to set packed functions data

                        MeterResponseBase functionsResponse = SetFunctionsData(pProgressUpdateCallback, pFunctionsDTO);
                        responseStatus = functionsResponse.ResponseStatus;
                        responseType = functionsResponse.ResponseType;
                    }

                    #endregion Set Configuration Data

                    // Notify operation completed regardless of outcome

                    pGeneralOperationCompletionDelegate.Invoke(responseType, responseStatus);
                }
                catch (Exception ex)
                {
                    OnException(ex);
                    // Exceptions from either write phase are reported as Failure, using the last
                    // type that was set. Settings written before the exception are not reverted.
                    pGeneralOperationCompletionDelegate.Invoke(responseType, ResponseStatus.Failure);
                }
            });
        }

        /// <summary>
        /// Disconnects communication with the meter.
        /// </summary>
        /// <param name="pOperationCompletionDelegate">The operation completion delegate</param>
        public void Disconnect(GeneralOperationCompletionDelegate pOperationCompletionDelegate)
        {
            // Only the delegate is validated, and the work runs on a task like the other
            // operations.
            if (pOperationCompletionDelegate == null)
            {
                throw new ArgumentNullException("pOperationCompletionDelegate");
            }

            Task.Factory.StartNew(() =>
            {
                try
                {
                    ResponseStatus responseStatus = ResponseStatus.Success;

                    // When no connection exists, nothing is sent and the delegate receives Failure
                    // with type CloseConnection.
                    if (MeterCommAdapter.IsConnected())
                    {
                        // The result of this command is not checked, and the local flag and timer
                        // are forced off regardless.
                        MeterCommAdapter.SetEventsMode(false);
                        m_eventModeOn = false; // Workaround since async mode comes out turned on for some reason after MSIMode change
                        // Stops the LCD update timer, so no ticks reach the adapter after the
                        // connection closes.
                        m_lcdUpdateTimer.Enabled = m_eventModeOn;

                        // make sure MSIMode is off
                        this.ToggleMSIMode(false);

                        // MSI mode is stopped before the disconnect, while the link is still open.
                        // ToggleMSIMode catches its own exceptions, so a failure there does not
                        // prevent the disconnect.
                        MeterCommAdapter.Disconnect();
                        // Cleared to an empty string rather than null. A later restore operation
                        // would send the empty string as its role.
                        m_connectedRole = "";
                    }
                    else
                    {
                        responseStatus = ResponseStatus.Failure;
                    }

                    // Reports Success whenever the connected branch ran without an exception. The
                    // results of the events-mode, MSI and disconnect commands are not read.
                    pOperationCompletionDelegate.Invoke(MeterCommandType.CloseConnection, responseStatus);
                }
                catch (Exception ex)
                {
                    OnException(ex);
                    pOperationCompletionDelegate.Invoke(MeterCommandType.CloseConnection, ResponseStatus.Failure);
                }
            });
        }

        /// <summary>
        /// Unlike the other public members, this query runs synchronously on the caller's thread.
        /// </summary>
        public bool IsConnected()
        {
            try
            {
                return MeterCommAdapter.IsConnected();
            }
            catch (Exception ex)
            {
                OnException(ex);
                return false; // if there's an exception treat as not connected
            }
        }

        /// <summary>
        /// This and the other one-line operations below pass an adapter method group to
        /// PerformAsyncSingleOperation. That helper runs it on a task and forwards either its
        /// response or a General Failure response to the delegate.
        /// </summary>
        public void GetVolumeTotalizer(SingleOperationCompletedDelegate pCompletionDelegate)
        {
            PerformAsyncSingleOperation(MeterCommAdapter.GetVolumeTotalizer, pCompletionDelegate);
        }

        /// <summary>
        /// Same pattern as GetVolumeTotalizer, calling the adapter's backup totalizer read.
        /// </summary>
        public void GetVolumeTotalizerBackup(SingleOperationCompletedDelegate pCompletionDelegate)
        {
            PerformAsyncSingleOperation(MeterCommAdapter.GetVolumeTotalizerBackup, pCompletionDelegate);
        }

        /// <summary>
        /// The reset is sent as one command, with no MSI or events-mode handling around it.
        /// </summary>
        public void ResetVolume(SingleOperationCompletedDelegate pCompletionDelegate)
        {
            PerformAsyncSingleOperation(MeterCommAdapter.ResetVolume, pCompletionDelegate);
        }

        /// <summary>
        /// The completion delegate receives the adapter's response unchanged.
        /// </summary>
        public void ResetAccumulatorCounter(SingleOperationCompletedDelegate pCompletedDelegate)
        {
            PerformAsyncSingleOperation(MeterCommAdapter.ResetAccumulatorCounter, pCompletedDelegate);
        }

        /// <summary>
        /// Unlike ConnectAndAcquireMeterData, both delegates are required here, including the
        /// progress delegate.
        /// </summary>
        public void RestoreFactorySettings(ProgressUpdateDelegate pProgressUpdateCallback, LoadMeterDataCompletionDelegate pLoadMeterDataCompletionCallback)
        {
            // Validate arguments

            if (pProgressUpdateCallback == null)
            {
                throw new ArgumentNullException("pProgressUpdateCallback");
            }
            if (pLoadMeterDataCompletionCallback == null)
            {
                throw new ArgumentNullException("pLoadMeterDataCompletionCallback");
            }

            // The task restores the settings, restarts MSI mode, checks the stored role again and
            // reloads configuration and functions. Each step runs only if the one before it
            // succeeded.
            Task.Factory.StartNew(() =>
            {
                // Operation data init

                ResponseStatus responseStatus = ResponseStatus.Success;
                MeterCommandType responseType = MeterCommandType.General;

                try
                {
                    // Result data

                    ConfigurationDTO configurationDto = null;
                    FunctionsDTO functionsDTO = null;

                    // If the restore command fails, nothing else is sent and the callback receives
                    // that failure with null data.
                    GeneralResponse restoreFactorySettingsResponse = MeterCommAdapter.RestoreFactorySettings();
                    responseStatus = restoreFactorySettingsResponse.ResponseStatus;
                    responseType = restoreFactorySettingsResponse.ResponseType;
                    if (restoreFactorySettingsResponse.ResponseStatus == ResponseStatus.Success)
                    {
                        // Restart communication with meter
                        // Meter rebooted after recieve PULLUPVCC
                        ToggleMSIMode(false);
                        // Blocks this task's thread for 4 seconds between stopping and restarting
                        // MSI mode. The stop command's result is not checked.
                        Thread.Sleep(4000);
                        // Only the restart's status is used, so a failed restart ends the sequence
                        // before any password check.
                        var responseMsi = ToggleMSIMode(true);
                        responseStatus = responseMsi.ResponseStatus;
                        responseType = responseMsi.ResponseType;
                        if (responseStatus == ResponseStatus.Success)
                        {
                            // Sends the role stored by the last successful AuthenticateUser. It is
                            // null if none succeeded, or empty after Disconnect.
                            GeneralResponse checkPasswordResponse = MeterCommAdapter.CheckPassword(m_connectedRole);
                            responseStatus = checkPasswordResponse.ResponseStatus;
                            responseType = checkPasswordResponse.ResponseType;
                            if (responseStatus == ResponseStatus.Success)
                            {
                                // The reload uses the same readers as ConnectAndAcquireMeterData,
                                // so the caller gets the post-restore configuration and functions
                                // in one callback.
                                MeterResponseBase configResponse = LoadConfigData(pProgressUpdateCallback, out configurationDto);
                                responseStatus = configResponse.ResponseStatus;
                                responseType = configResponse.ResponseType;
                                if (configResponse.ResponseStatus == ResponseStatus.Success)
                                {
                                    MeterResponseBase functionsResponse = LoadFunctionsData(pProgressUpdateCallback, out functionsDTO);
                                    responseStatus = functionsResponse.ResponseStatus;
                                    responseType = functionsResponse.ResponseType;
                                }
                            }
                        }
                    }

                    // This path has no rollback. On failure, MSI mode and the connection are left
                    // as the last step set them.
                    pLoadMeterDataCompletionCallback.Invoke(responseType, responseStatus, configurationDto, functionsDTO);
                }
                catch (Exception ex)
                {
                    OnException(ex);
                    // The catch reports Failure with null data, even if some of the reload had
                    // already completed.
                    pLoadMeterDataCompletionCallback.Invoke(responseType, ResponseStatus.Failure, null, null);
                }
            });
        }

        /// <summary>
        /// Calls the adapter member SaveFactorSettings through the single-operation helper.
        /// </summary>
        public void SaveFactorySettings(SingleOperationCompletedDelegate pCompletedDelegate)
        {
            PerformAsyncSingleOperation(MeterCommAdapter.SaveFactorSettings, pCompletedDelegate);
        }

        /// <summary>
        /// The same sequence as RestoreFactorySettings, except that the first command is the
        /// adapter's RestoreDistributor.
        /// </summary>
        public void RestoreDistributor(ProgressUpdateDelegate pProgressUpdateCallback, LoadMeterDataCompletionDelegate pLoadMeterDataCompletionCallback)
        {
            // Validate arguments

            if (pProgressUpdateCallback == null)
            {
                throw new ArgumentNullException("pProgressUpdateCallback");
            }
            if (pLoadMeterDataCompletionCallback == null)
            {
                throw new ArgumentNullException("pLoadMeterDataCompletionCallback");
            }

            Task.Factory.StartNew(() =>
            {
                // Operation data init

                ResponseStatus responseStatus = ResponseStatus.Success;
                MeterCommandType responseType = MeterCommandType.General;

                try
                {
                    // Result data

                    ConfigurationDTO configurationDto = null;
                    FunctionsDTO functionsDTO = null;

                    // The variable name is shared with the factory restore, but it holds the
                    // RestoreDistributor response.
                    GeneralResponse restoreFactorySettingsResponse = MeterCommAdapter.RestoreDistributor();
                    responseStatus = restoreFactorySettingsResponse.ResponseStatus;
                    responseType = restoreFactorySettingsResponse.ResponseType;
                    if (restoreFactorySettingsResponse.ResponseStatus == ResponseStatus.Success)
                    {
                        // Restart communication with meter
                        // Meter rebooted after recieve PULLUPVCC
                        ToggleMSIMode(false);
                        // The same 4 second pause between stopping and restarting MSI mode as in
                        // RestoreFactorySettings.
                        Thread.Sleep(4000);
                        var responseMsi = ToggleMSIMode(true);
                        responseStatus = responseMsi.ResponseStatus;
                        responseType = responseMsi.ResponseType;
                        if (responseStatus == ResponseStatus.Success)
                        {
                            // Like the factory path, this sends m_connectedRole, so it depends on
                            // an earlier AuthenticateUser on this instance.
                            GeneralResponse checkPasswordResponse = MeterCommAdapter.CheckPassword(m_connectedRole);
                            responseStatus = checkPasswordResponse.ResponseStatus;
                            responseType = checkPasswordResponse.ResponseType;
                            if (responseStatus == ResponseStatus.Success)
                            {
                                MeterResponseBase configResponse = LoadConfigData(pProgressUpdateCallback, out configurationDto);
                                responseStatus = configResponse.ResponseStatus;
                                responseType = configResponse.ResponseType;
                                if (configResponse.ResponseStatus == ResponseStatus.Success)
                                {
                                    MeterResponseBase functionsResponse = LoadFunctionsData(pProgressUpdateCallback, out functionsDTO);
                                    responseStatus = functionsResponse.ResponseStatus;
                                    responseType = functionsResponse.ResponseType;
                                }
                            }
                        }
                    }

                    // Reports the last step's type and status together with whatever data was
                    // loaded. Both DTOs are null unless the reload got that far.
                    pLoadMeterDataCompletionCallback.Invoke(responseType, responseStatus, configurationDto, functionsDTO);
                }
                catch (Exception ex)
                {
                    OnException(ex);
                    pLoadMeterDataCompletionCallback.Invoke(responseType, ResponseStatus.Failure, null, null);
                }
            });
        }

        /// <summary>
        /// One adapter command, with the response passed straight to the delegate.
        /// </summary>
        public void SaveDistributor(SingleOperationCompletedDelegate pCompletedDelegate)
        {
            PerformAsyncSingleOperation(MeterCommAdapter.SaveDistributor, pCompletedDelegate);
        }

        /// <summary>
        /// The DTO is passed to the adapter unchanged by the two-argument helper. A null DTO is not
        /// rejected here.
        /// </summary>
        public void SetLCDWorkMode(LCDWorkModeDTO pLCDWorkModeDTO, SingleOperationCompletedDelegate pCompletedDelegate)
        {
            PerformAsyncSingleOperation(MeterCommAdapter.SetLCDWorkMode, pLCDWorkModeDTO, pCompletedDelegate);
        }

        /// <summary>
        /// The public name differs from the adapter member it calls, ClearDataLog.
        /// </summary>
        public void ClearMeterLogs(SingleOperationCompletedDelegate pCompletedDelegate)
        {
            PerformAsyncSingleOperation(MeterCommAdapter.ClearDataLog, pCompletedDelegate);
        }

        /// <summary>
        /// Runs the adapter's calibration command on a background task and returns its response
        /// object.
        /// </summary>
        public void DoAccelerometerCalibration(SingleOperationCompletedDelegate pCompletedDelegate)
        {
            PerformAsyncSingleOperation(MeterCommAdapter.DoAccelerometerCalibration, pCompletedDelegate);
        }

        /// <summary>
        /// The response passed to the delegate is the adapter's own typed response, unless an
        /// exception turns it into a General Failure.
        /// </summary>
        public void GetAccelerometerParameters(SingleOperationCompletedDelegate pCompletionDelegate)
        {
            PerformAsyncSingleOperation(MeterCommAdapter.GetAccelerometerParameters, pCompletionDelegate);
        }

        /// <summary>
        /// Resets all alarms with one command. ResetSpecificAlarms below takes a DTO to choose
        /// which alarms.
        /// </summary>
        public void ResetAlarms(SingleOperationCompletedDelegate pCompletionDelegate)
        {
            PerformAsyncSingleOperation(MeterCommAdapter.ResetAlarms, pCompletionDelegate);
        }

        /// <summary>
        /// The reset parameters go to the adapter exactly as given.
        /// </summary>
        public void ResetSpecificAlarms(ResetSpecificAlarmDTO pResetParams, SingleOperationCompletedDelegate pCompletionDelegate)
        {
            PerformAsyncSingleOperation(MeterCommAdapter.ResetSpecificAlarms, pResetParams, pCompletionDelegate);
        }

        /// <summary>
        /// Octave and Sonata LCD reads are separate adapter calls. The caller picks the one that
        /// matches the meter family.
        /// </summary>
        public void GetOctaveLCDUpdate(SingleOperationCompletedDelegate pCompletionDelegate)
        {
            PerformAsyncSingleOperation(MeterCommAdapter.GetOctaveLCDUpdate, pCompletionDelegate);
        }

        public void GetSonataLCDUpdate(SingleOperationCompletedDelegate pCompletionDelegate)
        {
            PerformAsyncSingleOperation(MeterCommAdapter.GetSonataLCDUpdate, pCompletionDelegate);
        }

        /// <summary>
        /// One command with no parameters, run through the single-operation helper.
        /// </summary>
        public void Stage2Calibration(SingleOperationCompletedDelegate pCompletionDelegate)
        {
            PerformAsyncSingleOperation(MeterCommAdapter.Stage2Calibration, pCompletionDelegate);
        }

        /// <summary>
        /// The bare value is wrapped in a new DTO on the caller's thread before the task starts.
        /// </summary>
        public void SetDflowStageTime(UInt16 dflowStageTime, SingleOperationCompletedDelegate pCompletionDelegate)
        {
            FlowStageTimeDTO flowStageTimeDTO = new FlowStageTimeDTO();
            flowStageTimeDTO.dflowStageTime = dflowStageTime;
            PerformAsyncSingleOperation(MeterCommAdapter.SetDFlowStageTime, flowStageTimeDTO, pCompletionDelegate);
        }

        /// <summary>
        /// A read-only query through the single-operation helper.
        /// </summary>
        public void GetPressureValue(SingleOperationCompletedDelegate pCompletionDelegate)
        {
            PerformAsyncSingleOperation(MeterCommAdapter.GetPressureValue, pCompletionDelegate);
        }

        /// <summary>
        /// Get and Set use the same DTO type, and each passes the caller's instance directly to the
        /// adapter.
        /// </summary>
        public void GetAcamRegister(AcamTestRegsDTO pAcamTestRegsDTO, SingleOperationCompletedDelegate pCompletionDelegate)
        {
            PerformAsyncSingleOperation(MeterCommAdapter.GetAcamRegister, pAcamTestRegsDTO, pCompletionDelegate);
        }

        public void SetAcamRegister(AcamTestRegsDTO pAcamTestRegsDTO, SingleOperationCompletedDelegate pCompletionDelegate)
        {
            PerformAsyncSingleOperation(MeterCommAdapter.SetAcamRegister, pAcamTestRegsDTO, pCompletionDelegate);
        }

        /// <summary>
        /// Wraps the caller's delegate so the local state follows the meter. The flag and timer
        /// change only when the adapter reports Success, and the caller's delegate is invoked
        /// afterwards in both cases.
        /// </summary>
        public void SetEventsMode(EventsOnOffDTO pModeDTO, SingleOperationCompletedDelegate pCompletedDelegate)
        {
            PerformAsyncSingleOperation(MeterCommAdapter.SetEventsMode, pModeDTO, (generalResponse) =>
             {
                 // Communicate state change

                 if (generalResponse.ResponseStatus == ResponseStatus.Success)
                 {
                     // Save state

                     m_eventModeOn = (pModeDTO.OnOff != 0);
                     // Any nonzero OnOff counts as on. For example, 2 turns the flag on and starts
                     // the one-second LCD update timer.
                     m_lcdUpdateTimer.Enabled = m_eventModeOn;
                 }

                 pCompletedDelegate.Invoke(generalResponse);
             });
        }

        #endregion Communication Operations

        #region Special operations

        /// <summary>
        /// Unlike the load and authenticate paths, this never starts MSI mode or changes events
        /// mode. It only connects, reads the debug parameters and disconnects.
        /// </summary>
        public void ReadDebugParameters(ConnectionConfiguration pConnectionConfiguration, ProgressUpdateDelegate pProgressUpdateCallback, ReadDebugParamsCompletionDelegate pCompletedDelegate)
        {
            // Validate arguments

            if (pConnectionConfiguration == null)
            {
                // The progress delegate is optional, because all progress reports here go through
                // NotifyProgress.
                throw new ArgumentNullException("pConnectionConfiguration");
            }
            if (pCompletedDelegate == null)
            {
                throw new ArgumentNullException("pCompletedDelegate");
            }

            // Start operation

            Task.Factory.StartNew(() =>
            {
                // Operation result data

                ResponseStatus responseStatus = ResponseStatus.Success;
                MeterCommandType responseType = MeterCommandType.General;
                // Declared outside the try, so the catch can still pass along parameters that were
                // read before a later exception.
                DebugExtParamsDTO debugParams = null;
                try
                {
                    // State flags

                    bool closeConnection = false;

                    // Step 1 - Connect to device

                    GeneralResponse defineConnectionResponse = DefineConnection(pConnectionConfiguration);
                    // The connection is always defined again here, even when the adapter is
                    // already connected.
                    responseStatus = defineConnectionResponse.ResponseStatus;
                    responseType = defineConnectionResponse.ResponseType;
                    if (responseStatus == ResponseStatus.Success)
                    {
                        // Step 2 - Update current state flag, prepare to close later

                        closeConnection = true;
                        // The first progress report carries the connection response's type, so the
                        // caller sees one report for the connection and one for the debug read.
                        NotifyProgress(pProgressUpdateCallback, responseType);

                        GetDebugParamsResponse debugParametersResponse = MeterCommAdapter.GetDebugParameters();
                        responseStatus = debugParametersResponse.ResponseStatus;
                        responseType = debugParametersResponse.ResponseType;
                        if (responseStatus == ResponseStatus.Success)
                        {
                            NotifyProgress(pProgressUpdateCallback, responseType);
                            // The DTO is kept only on success. On failure the delegate receives
                            // null along with the failing status.
                            debugParams = debugParametersResponse.DebugExtParamsDTO;
                        }
                    }

                    // Rollback condition - resume device to former state?

                    if (closeConnection)
                    {
                        // Disconnect device

                        GeneralResponse disconnectResponse = MeterCommAdapter.Disconnect();
                        // Disconnect runs on success and on failure once the connection is
                        // defined. Its type goes to progress, but its status does not change the
                        // reported outcome.
                        NotifyProgress(pProgressUpdateCallback, disconnectResponse.ResponseType);
                    }

                    // Step 3 - Notify operation completed regardless of outcome

                    pCompletedDelegate.Invoke(responseType, responseStatus, debugParams);
                }
                catch (Exception ex)
                {
                    OnException(ex);
                    // An exception during the disconnect still delivers any debug parameters
                    // already read, but with status Failure.
                    pCompletedDelegate.Invoke(responseType, ResponseStatus.Failure, debugParams);
                }
            });
        }

        public void ReadBackupParameters(ConnectionConfiguration pConnectionConfiguration, ProgressUpdateDelegate pProgressUpdateCallback, LoadMeterDataCompletionDelegate pLoadMeterDataCompletionCallback, CancellationToken cancelToken)
        {
            if (pConnectionConfiguration == null)
            {
                // The progress delegate is not validated here and is invoked directly in the chunk
                // loop. A null value throws there, and the catch reports Failure.
                throw new ArgumentNullException("pConnectionConfiguration");
            }
            if (pLoadMeterDataCompletionCallback == null)
            {
                throw new ArgumentNullException("pLoadMeterDataCompletionCallback");
            }

            // Start operation

            Task.Factory.StartNew(() =>
            {
                // Operation result data

                ResponseStatus responseStatus = ResponseStatus.Success;
                // These locals hold the last step's outcome. The completion callback reports them
                // with whatever backup DTOs were built.
                MeterCommandType responseType = MeterCommandType.General;

                try
                {
                    // State flags

                    bool closeConnection = false;

                    // Result data

                    ConfigurationDTO parametersFromBackup = null;
                    // Both outputs stay null unless every chunk is read and converted.
                    FunctionsDTO functionsFromBackup = null;

                    // Step 1 - Connect to device

                    GeneralResponse defineConnectionResponse = DefineConnection(pConnectionConfiguration);
                    // A new connection is defined on every call, as in ReadDebugParameters.
                    responseStatus = defineConnectionResponse.ResponseStatus;
                    responseType = defineConnectionResponse.ResponseType;
                    if (responseStatus == ResponseStatus.Success)
                    {
                        // Step 2 - Update current state flag, prepare to close later

                        closeConnection = true;

                        // Step 3 - Check if it is a sonata or octave meter

                        if (responseStatus == ResponseStatus.Success)
                        {
                            // If cancellation is already requested here, every read is skipped and
                            // the callback reports the connection's Success with null data. The
                            // connection then stays open, because the rollback below runs only on
                            // failure.
                            if (!cancelToken.IsCancellationRequested)
                            {
                                // The meter family decides which backup structure is read and how
                                // it is converted.
                                GetIsSonataMeterResponse checkSonataResponse = MeterCommAdapter.GetIsSonataMeter();
                                responseStatus = checkSonataResponse.ResponseStatus;
                                responseType = checkSonataResponse.ResponseType;
                                if (responseStatus != ResponseStatus.Success)
                                {
                                    // The rollback and the notification below are skipped by the
                                    // return, so both are done here.
                                    MeterCommAdapter.Disconnect();
                                    // The early return skips the shared completion call below, so
                                    // the callback is invoked here instead, once.
                                    pLoadMeterDataCompletionCallback.Invoke(responseType, responseStatus, null, null);
                                    return;
                                }

                                // Step 4 - Read device configuration parameters

                                NFC_DATA_BACKUP_SONATA backup_sonata = new NFC_DATA_BACKUP_SONATA();
                                // Both structures are created, but only the one that matches the
                                // meter family is filled and converted.
                                NFC_DATA_BACKUP_OCTAVE backup_octave = new NFC_DATA_BACKUP_OCTAVE();
                                bool readBackup = true;
                                // In simulator mode the structure is filled from freshly loaded
                                // configuration and functions DTOs, and the chunk loop only
                                // simulates timing.
                                if (pConnectionConfiguration.Mode == Mode.SimClientMode)
                                {
                                    if (checkSonataResponse.IsSonataMeter)
                                    {
                                        // Loading the simulator data talks to the meter through
                                        // the adapter. A cancellation that arrives during the load
                                        // stops the backup before the loop.
                                        if (LoadSonataSimulatorData(ref backup_sonata).ResponseStatus == ResponseStatus.Success)
                                        {
                                            if (cancelToken.IsCancellationRequested)
                                            {
                                                readBackup = false;
                                            }
                                        }
                                        else
                                        {
                                            // Only readBackup is cleared, and the loader's status
                                            // is not copied into responseStatus. The callback
                                            // therefore reports the earlier Success with null
                                            // data.
                                            readBackup = false;
                                        }
                                    }
                                    else
                                    {
                                        if (LoadOctaveSimulatorData(ref backup_octave).ResponseStatus == ResponseStatus.Success)
                                        {
                                            if (cancelToken.IsCancellationRequested)
                                            {
                                                readBackup = false;
                                            }
                                        }
                                        else
                                        {
                                            readBackup = false;
                                        }
                                    }
                                }

                                // Skipped when the simulator load failed or was cancelled. The
                                // outputs then stay null.
                                if (readBackup)
                                {
                                    int len;
                                    if (checkSonataResponse.IsSonataMeter)
                                    {
                                        // Marshal.SizeOf gives the unmanaged size of the
                                        // structure, which is the number of bytes the meter backup
                                        // is expected to hold.
                                        len = System.Runtime.InteropServices.Marshal.SizeOf(typeof(NFC_DATA_BACKUP_SONATA));
                                    }
                                    else
                                    {
                                        len = System.Runtime.InteropServices.Marshal.SizeOf(typeof(NFC_DATA_BACKUP_OCTAVE));
                                    }

                                    // The receive buffer is exactly one structure long. Each chunk
                                    // is copied into it at its own offset.
                                    byte[] data = new byte[len];

                                    // The chunk size comes from a quarter of the structure
                                    // length, rounded up. For example, a length of 1030 gives a
                                    // step of 258.
                                    int step = ((int)Math.Ceiling(len / 4.0));

                                    // Each chunk is a tenth of the step, using integer division.
                                    // For example, a step of 258 gives 25, and 25 into 1030 gives
                                    // 41 full chunks. If the length is under 37 bytes, the step is
                                    // below 10, so this is 0 and the next division throws. The
                                    // catch below then reports Failure.
                                    int changeOld = step * 10 / 100;
                                    int lenLoop = len / changeOld;

                                    // The leftover after the full chunks. For example, 1030 - 25 *
                                    // 41 = 5. That adds a last chunk of size 5. With no leftover,
                                    // the last chunk keeps the normal size, so every iteration
                                    // uses one size.
                                    int lastChangeOld = len - changeOld * lenLoop;
                                    // If there's a modulo then a last iteration is needed to read the leftovers
                                    if (lastChangeOld != 0)
                                    {
                                        // One more iteration is added for the leftover bytes. In
                                        // the existing example this gives 41 + 1 = 42 iterations.
                                        lenLoop++;
                                    } else
                                    {
                                        // Example without leftover: a length of 1000 gives step
                                        // 250, chunk 25 and 40 chunks with remainder 0. The last
                                        // of the 40 chunks is then also 25 bytes.
                                        lastChangeOld = changeOld;
                                    }

                                    int index = 0;
                                    // The loop stops at the first failed chunk or at a
                                    // cancellation request. A failed chunk's status then flows to
                                    // the rollback below.
                                    for (int i = 0; i < lenLoop && !cancelToken.IsCancellationRequested && responseStatus == ResponseStatus.Success; i++)
                                    {
                                        // Only the final iteration uses the leftover size.
                                        // Example: with 42 chunks of 25 bytes and a leftover of 5,
                                        // iteration 41 reads 5 bytes at offset 41 * 25 = 1025,
                                        // ending exactly at 1030.
                                        int changeStep = (i == (lenLoop -1)) ? lastChangeOld: changeOld;

                                        if (pConnectionConfiguration.Mode != Mode.SimClientMode)
                                        {
                                            // The offset is always the iteration index times the
                                            // normal chunk size, so the leftover chunk starts
                                            // right after the last full one.
                                            GetBackupParametersResponse backupParametersResponse = MeterCommAdapter.GetBackupParameters(i * changeOld, changeStep);
                                            responseType = backupParametersResponse.ResponseType;
                                            responseStatus = backupParametersResponse.ResponseStatus;
                                            if (responseStatus == ResponseStatus.Success)
                                            {
                                                // The reply is copied to the same offset it was
                                                // requested from. The count is the reply's own
                                                // length.
                                                Array.Copy(backupParametersResponse.BackupData, 0, data, i * changeOld, backupParametersResponse.BackupData.Length);
                                            }
                                        }
                                        else
                                        {
                                            // Stands in for the meter read with a 500 ms pause per
                                            // chunk. For example, 42 chunks take about 21 seconds,
                                            // and progress is still reported once per chunk.
                                            Thread.Sleep(500);
                                        }
                                        index += changeStep;

                                        // The status check keeps a failed chunk from being
                                        // reported as progress before the loop condition ends the
                                        // loop.
                                        if (responseStatus == ResponseStatus.Success)
                                        {
                                            // Progress is reported once per successful chunk. For
                                            // example, 42 chunks give 42 callbacks.
                                            pProgressUpdateCallback.Invoke(responseType);
                                        }
                                    }

                                    if (responseStatus == ResponseStatus.Success)
                                    {
                                        if (pConnectionConfiguration.Mode != Mode.SimClientMode)
                                        {
                                            // The byte buffer is copied to unmanaged memory so
                                            // PtrToStructure can build the structure from it. The
                                            // memory is released after the conversion.
                                            IntPtr classPointer = System.Runtime.InteropServices.Marshal.AllocHGlobal(len);
                                            System.Runtime.InteropServices.Marshal.Copy(data, 0, classPointer, len);

                                            // Check if sonata device

                                            if (checkSonataResponse.IsSonataMeter)
                                            {
                                                // The bytes are read as the Sonata layout, then
                                                // turned into configuration and functions DTOs.
                                                backup_sonata = (NFC_DATA_BACKUP_SONATA)System.Runtime.InteropServices.Marshal.PtrToStructure(classPointer, typeof(NFC_DATA_BACKUP_SONATA));
                                                ConvertSonataBackucData(backup_sonata, out parametersFromBackup, out functionsFromBackup);
                                            }
                                            else
                                            {
                                                backup_octave = (NFC_DATA_BACKUP_OCTAVE)System.Runtime.InteropServices.Marshal.PtrToStructure(classPointer, typeof(NFC_DATA_BACKUP_OCTAVE));
                                                ConvertOctaveBackucData(backup_octave, out parametersFromBackup, out functionsFromBackup);
                                            }
                                            // Frees the block allocated above once the structure
                                            // has been copied out into a managed value.
                                            System.Runtime.InteropServices.Marshal.FreeHGlobal(classPointer);
                                        }
                                        else if (checkSonataResponse.IsSonataMeter)
                                        {
                                            // In simulator mode the structure already holds the
                                            // loaded values, so it is converted directly without
                                            // marshalling.
                                            ConvertSonataBackucData(backup_sonata, out parametersFromBackup, out functionsFromBackup);
                                        }
                                        else
                                        {
                                            ConvertOctaveBackucData(backup_octave, out parametersFromBackup, out functionsFromBackup);
                                        }
                                    }
                                }
                            }
                        }

                        // Rollback condition - resume device to former state?

                        if (responseStatus != ResponseStatus.Success)
                        {
                            // On failure the connection is closed, because closeConnection is
                            // always true at this point. On success it stays open.
                            if (closeConnection)
                            {
                                MeterCommAdapter.Disconnect();
                            }
                        }
                    }

                    // Notify operation completed regardless of outcome

                    pLoadMeterDataCompletionCallback.Invoke(responseType, responseStatus, parametersFromBackup, functionsFromBackup);
                }
                catch (Exception ex)
                {
                    OnException(ex);
                    // Exceptions, including a null progress delegate or a failed marshal, are
                    // reported as Failure with no data.
                    pLoadMeterDataCompletionCallback.Invoke(responseType, ResponseStatus.Failure, null, null);
                }
            });
        }

        /// <summary>
        /// Loads configuration and then functions through the same readers as a normal connect,
        /// with no progress reporting. It returns the first failing response, or the functions
        /// response on success.
        /// </summary>
        private MeterResponseBase LoadSimulatorData(out ConfigurationDTO pConfigurationDTO, out FunctionsDTO pFunctionsDTO)
        {
            pConfigurationDTO = null;
            pFunctionsDTO = null;

            // A null progress delegate is safe here, because LoadConfigData and LoadFunctionsData
            // report only through NotifyProgress.
            MeterResponseBase configResponse = LoadConfigData(null, out pConfigurationDTO);
            if (configResponse.ResponseStatus != ResponseStatus.Success)
            {
                return configResponse;
            }

            return LoadFunctionsData(null, out pFunctionsDTO);
        }

        /// <summary>
        /// Copies loaded DTOs into the Sonata backup structure, so the simulator path can convert
        /// it the same way as a real backup. The structure is filled only when loading succeeded,
        /// and the load response is returned either way.
        /// </summary>
        private MeterResponseBase LoadSonataSimulatorData(ref NFC_DATA_BACKUP_SONATA bckUp)
        {
            ConfigurationDTO pConfigurationDTO = null;
            FunctionsDTO pFunctionsDTO = null;

            MeterResponseBase resp = LoadSimulatorData(out pConfigurationDTO, out pFunctionsDTO);
            if (resp.ResponseStatus == ResponseStatus.Success)
            {
                // Each ToStruct call turns a DTO into its wire structure. A DTO that the load left
                // null makes this throw, and the caller's catch reports Failure.
                bckUp.Param_DevId_NFC = pConfigurationDTO.DeviceIdDTO.ToStruct();
                bckUp.Param_Pulse_NFC = pConfigurationDTO.PulseParametersDTO.ToStruct();
                bckUp.Param_CommMode_NFC = pConfigurationDTO.CommunicationModeDTO.ToStruct();
                bckUp.Param_Calib_NFC = pConfigurationDTO.CalibrationParametersMCUDTO.ToStruct();
                bckUp.Param_Table3_NFC = pConfigurationDTO.Table3ParametersDTO.ToStruct();

                // Always 23 point slots, filled from the first 23 list entries. The list therefore
                // needs at least 23 items, or the indexing throws.
                bckUp.Param_Table3Points_NFC = new TABLE3_POINT[23];
                for (int i = 0; i < bckUp.Param_Table3Points_NFC.Length; i++)
                {
                    bckUp.Param_Table3Points_NFC[i] = pConfigurationDTO.Table3PointDTOLst[i].ToStruct();
                }

                bckUp.Param_4_20_NFC = pConfigurationDTO.Q420ParametersDTO.ToStruct();
                bckUp.Param_FlowLimit_NFC = pConfigurationDTO.FlowLimitDTO.ToStruct();

                // The flow alarm is split across a threshold structure and two duration fields,
                // filled separately.
                bckUp.Param_FlowAlarm_NFC.FlowAlarmThrshld = pConfigurationDTO.FlowAlarmDTO.ToStruct();
                bckUp.Param_FlowAlarm_NFC.FlowAlarmDuration.eventStartDuration = pConfigurationDTO.FlowAlarmDurationDTO.StartDuration;
                bckUp.Param_FlowAlarm_NFC.FlowAlarmDuration.eventStopDuration = pConfigurationDTO.FlowAlarmDurationDTO.StopDuration;

                bckUp.Param_SysTick_NFC = pConfigurationDTO.SystemTicksDTO.ToStruct();
                bckUp.Param_DysplayMode_NFC = pConfigurationDTO.DisplayPropertiesDTO.ToStruct();
                bckUp.Param_Geometry_NFC = pConfigurationDTO.GeometryDTO.ToStruct();
                bckUp.Param_EncoderMode_NFC = pConfigurationDTO.EncoderInterfaceDTO.EncoderModeDTO.ToStruct();
                bckUp.Param_EncoderConfig_NFC = pConfigurationDTO.EncoderInterfaceDTO.EncoderConfigParamsDTO.EncoderConfigurationDTO.ToStruct();
                bckUp.Param_Encoder_NFC = pConfigurationDTO.EncoderInterfaceDTO.EncoderConfigParamsDTO.EncoderParametersDTO.ToStruct();
                bckUp.Param_EncoderPulses_NFC = pConfigurationDTO.EncoderInterfaceDTO.EncoderPulsesDTO.ToStruct();

                bckUp.Param_A3G_Configuration_NFC = pConfigurationDTO.A3GConfigurationDTO.ToStruct();

                bckUp.Param_LogEvent_NFC = pConfigurationDTO.LogParamConfigDTO.ToStruct();

                bckUp.Param_ModbusMode_NFC = pConfigurationDTO.ModbusInterfaceDTO.ModbusMbusMode.ToStruct();
                bckUp.Param_GUI_ModbusConfig_NFC = pConfigurationDTO.ModbusInterfaceDTO.ModbusMbusConfig.ToStruct();
                bckUp.Param_Modbus_NFC = pConfigurationDTO.ModbusInterfaceDTO.ModbusMbusParams.ToStruct();
                bckUp.Param_ModbusPulses_NFC = pConfigurationDTO.ModbusInterfaceDTO.ModbusMbusPulses.ToStruct();

                bckUp.Param_Display_Factor_NFC = pConfigurationDTO.DisplayFactorDTO.ToStruct();

                // The ASIC setup is copied field by field into two nested parts of the structure,
                // because the DTO's fields are flat.
                bckUp.Param_ASIC_NFC.ufoAG.ptriglev = pConfigurationDTO.AsicConfigurationSetDTO.PtrigLevel;
                bckUp.Param_ASIC_NFC.ufoUL.anasample = pConfigurationDTO.AsicConfigurationSetDTO.Anasample;
                bckUp.Param_ASIC_NFC.ufoUL.loopc = pConfigurationDTO.AsicConfigurationSetDTO.Loopc;
                bckUp.Param_ASIC_NFC.ufoUL.Smark = pConfigurationDTO.AsicConfigurationSetDTO.Smark;
                bckUp.Param_ASIC_NFC.ufoUL.sspace = pConfigurationDTO.AsicConfigurationSetDTO.Sspace;
                bckUp.Param_ASIC_NFC.ufoUL.init_pulse_delay = pConfigurationDTO.AsicConfigurationSetDTO.PulseWidth;
                bckUp.Param_ASIC_NFC.ufoAG.stage2 = 0; // this should be set last

                // The ACAM register set is copied whole through ToStruct.
                bckUp.Param_ACAM_Regs_NFC = pConfigurationDTO.AcamRegistersDTO.ToStruct();

                bckUp.Param_AlarmAdvCnfg_NFC = pConfigurationDTO.AlarmConfigDTO.ToStruct();
                bckUp.Param_A3G_AdvCnfg_NFC = pConfigurationDTO.A3GAdvCfgDTO.ToStruct();
                // Exactly three over-pulse entries are copied. The DTO list must hold at least
                // three.
                bckUp.Param_AlarmOverPulses_NFC.AlarmOverPulse = new ALARM_PULSE_CNFG[3];
                for (int i = 0; i < bckUp.Param_AlarmOverPulses_NFC.AlarmOverPulse.Length; i++)
                {
                    bckUp.Param_AlarmOverPulses_NFC.AlarmOverPulse[i] = pConfigurationDTO.AlarmOverPulseDTO.AlarmOverPulse[i].ToStruct();
                }

                // Holidays and the security table come from the functions DTO. Everything above
                // came from the configuration DTO.
                bckUp.Param_EnableHolidays_NFC = pFunctionsDTO.HolidayDTO.ToStruct();

                // A fixed four-entry security table, copied one value at a time from the functions
                // DTO.
                bckUp.Param_SecurityConfig_NFC.SecurityTable = new uint[4];
                for (int i = 0; i < bckUp.Param_SecurityConfig_NFC.SecurityTable.Length; i++)
                {
                    bckUp.Param_SecurityConfig_NFC.SecurityTable[i] = pFunctionsDTO.SecurityConfigurationDTO.SecurityTable[i];
                }
                // The password slots are four default entries rather than values from the loaded
                // data.
                bckUp.Param_SecurityPasswords_NFC.SecLevelPassword = new Password[4];

                // The module ID, last measurement volumes, checksum and dry-event alarm fields are
                // set to zero rather than loaded.
                bckUp.Param_ModuleID_NFC.ubID = 0;

                bckUp.Param_LastMesResult_NFC.NegativeVolume = 0.0;
                bckUp.Param_LastMesResult_NFC.PositiveVolume = 0.0;
                bckUp.Param_LastMesResult_NFC.NetVolume = 0.0;

                bckUp.Param_EEPROM_CheckSum_NFC.ucCheckSum = 0;

                bckUp.Param_AlarmCnfg_NFC.sDryEvent.eventActThreshold = 0;
                bckUp.Param_AlarmCnfg_NFC.sDryEvent.eventStartDuration = 0;
                bckUp.Param_AlarmCnfg_NFC.sDryEvent.eventStopDuration = 0;
            }

            return resp;
        }

        /// <summary>
        /// The Octave counterpart of LoadSonataSimulatorData. It has the same shared fields, adds
        /// the MBus, ASIC high/low and sleep mode parts, and leaves out the A3G, ACAM and 3G
        /// advanced parts.
        /// </summary>
        private MeterResponseBase LoadOctaveSimulatorData(ref NFC_DATA_BACKUP_OCTAVE bckUp)
        {
            ConfigurationDTO pConfigurationDTO = null;
            FunctionsDTO pFunctionsDTO = null;

            MeterResponseBase resp = LoadSimulatorData(out pConfigurationDTO, out pFunctionsDTO);
            if (resp.ResponseStatus == ResponseStatus.Success)
            {
                bckUp.Param_DevId_NFC = pConfigurationDTO.DeviceIdDTO.ToStruct();
                bckUp.Param_Pulse_NFC = pConfigurationDTO.PulseParametersDTO.ToStruct();
                bckUp.Param_CommMode_NFC = pConfigurationDTO.CommunicationModeDTO.ToStruct();
                bckUp.Param_Calib_NFC = pConfigurationDTO.CalibrationParametersMCUDTO.ToStruct();
                bckUp.Param_Table3_NFC = pConfigurationDTO.Table3ParametersDTO.ToStruct();

                // The same 23-slot table filled from the first 23 list entries, as in the Sonata
                // version.
                bckUp.Param_Table3Points_NFC = new TABLE3_POINT[23];
                for (int i = 0; i < bckUp.Param_Table3Points_NFC.Length; i++)
                {
                    bckUp.Param_Table3Points_NFC[i] = pConfigurationDTO.Table3PointDTOLst[i].ToStruct();
                }

                bckUp.Param_4_20_NFC = pConfigurationDTO.Q420ParametersDTO.ToStruct();
                bckUp.Param_FlowLimit_NFC = pConfigurationDTO.FlowLimitDTO.ToStruct();

                bckUp.Param_FlowAlarm_NFC.FlowAlarmThrshld = pConfigurationDTO.FlowAlarmDTO.ToStruct();
                bckUp.Param_FlowAlarm_NFC.FlowAlarmDuration.eventStartDuration = pConfigurationDTO.FlowAlarmDurationDTO.StartDuration;
                bckUp.Param_FlowAlarm_NFC.FlowAlarmDuration.eventStopDuration = pConfigurationDTO.FlowAlarmDurationDTO.StopDuration;

                bckUp.Param_SysTick_NFC = pConfigurationDTO.SystemTicksDTO.ToStruct();
                bckUp.Param_DysplayMode_NFC = pConfigurationDTO.DisplayPropertiesDTO.ToStruct();
                bckUp.Param_Geometry_NFC = pConfigurationDTO.GeometryDTO.ToStruct();
                bckUp.Param_EncoderMode_NFC = pConfigurationDTO.EncoderInterfaceDTO.EncoderModeDTO.ToStruct();
                bckUp.Param_EncoderConfig_NFC = pConfigurationDTO.EncoderInterfaceDTO.EncoderConfigParamsDTO.EncoderConfigurationDTO.ToStruct();
                bckUp.Param_Encoder_NFC = pConfigurationDTO.EncoderInterfaceDTO.EncoderConfigParamsDTO.EncoderParametersDTO.ToStruct();
                bckUp.Param_EncoderPulses_NFC = pConfigurationDTO.EncoderInterfaceDTO.EncoderPulsesDTO.ToStruct();

                bckUp.Param_LogEvent_NFC = pConfigurationDTO.LogParamConfigDTO.ToStruct();

                bckUp.Param_ModbusMode_NFC = pConfigurationDTO.ModbusInterfaceDTO.ModbusMbusMode.ToStruct();
                bckUp.Param_GUI_ModbusConfig_NFC = pConfigurationDTO.ModbusInterfaceDTO.ModbusMbusConfig.ToStruct();
                bckUp.Param_Modbus_NFC = pConfigurationDTO.ModbusInterfaceDTO.ModbusMbusParams.ToStruct();
                bckUp.Param_ModbusPulses_NFC = pConfigurationDTO.ModbusInterfaceDTO.ModbusMbusPulses.ToStruct();

                bckUp.Param_Display_Factor_NFC = pConfigurationDTO.DisplayFactorDTO.ToStruct();

                bckUp.Param_ASIC_NFC.ufoAG.ptriglev = pConfigurationDTO.AsicConfigurationSetDTO.PtrigLevel;
                bckUp.Param_ASIC_NFC.ufoUL.anasample = pConfigurationDTO.AsicConfigurationSetDTO.Anasample;
                bckUp.Param_ASIC_NFC.ufoUL.loopc = pConfigurationDTO.AsicConfigurationSetDTO.Loopc;
                bckUp.Param_ASIC_NFC.ufoUL.Smark = pConfigurationDTO.AsicConfigurationSetDTO.Smark;
                bckUp.Param_ASIC_NFC.ufoUL.sspace = pConfigurationDTO.AsicConfigurationSetDTO.Sspace;
                bckUp.Param_ASIC_NFC.ufoUL.init_pulse_delay = pConfigurationDTO.AsicConfigurationSetDTO.PulseWidth;
                bckUp.Param_ASIC_NFC.ufoAG.stage2 = 0; // this should be set last

                bckUp.Param_AlarmAdvCnfg_NFC = pConfigurationDTO.AlarmConfigDTO.ToStruct();
                // Fields from here to the MBus pulses exist only in the Octave structure. They are
                // read from the separately loaded MBus interface DTO.
                bckUp.Param_AsicHighLowSetup_NFC = pConfigurationDTO.AsicHighLowSetupDTO.ToStruct();
                bckUp.Param_MBusAdvConfig_NFC = pConfigurationDTO.MbusAdvancedCnfgDTO.ToStruct();
                bckUp.Param_MBusMode_NFC = pConfigurationDTO.MbusInterfaceDTO.ModbusMbusMode.ToStruct();
                bckUp.Param_GUI_MBusConfig_NFC = pConfigurationDTO.MbusInterfaceDTO.ModbusMbusConfig.ToStruct();
                bckUp.Param_MBus_NFC = pConfigurationDTO.MbusInterfaceDTO.ModbusMbusParams.ToStruct();
                bckUp.Param_MBusPulses_NFC = pConfigurationDTO.MbusInterfaceDTO.ModbusMbusPulses.ToStruct();
                bckUp.Param_AlarmOverPulses_NFC.AlarmOverPulse = new ALARM_PULSE_CNFG[3];
                for (int i = 0; i < bckUp.Param_AlarmOverPulses_NFC.AlarmOverPulse.Length; i++)
                {
                    bckUp.Param_AlarmOverPulses_NFC.AlarmOverPulse[i] = pConfigurationDTO.AlarmOverPulseDTO.AlarmOverPulse[i].ToStruct();
                }

                bckUp.Param_EnableHolidays_NFC = pFunctionsDTO.HolidayDTO.ToStruct();
                // The sleep mode configuration is copied only into the Octave structure.
                // LoadFunctionsData reads it only for meters that are neither Sonata nor Allegro.
                bckUp.Param_SleepMode_NFC = pFunctionsDTO.SleepModeCfgDTO.ToStruct();

                bckUp.Param_SecurityConfig_NFC.SecurityTable = new uint[4];
                for (int i = 0; i < bckUp.Param_SecurityConfig_NFC.SecurityTable.Length; i++)
                {
                    bckUp.Param_SecurityConfig_NFC.SecurityTable[i] = pFunctionsDTO.SecurityConfigurationDTO.SecurityTable[i];
                }
                bckUp.Param_SecurityPasswords_NFC.SecLevelPassword = new Password[4];

                bckUp.Param_ModuleID_NFC.ubID = 0;

                bckUp.Param_LastMesResult_NFC.NegativeVolume = 0.0;
                bckUp.Param_LastMesResult_NFC.PositiveVolume = 0.0;
                bckUp.Param_LastMesResult_NFC.NetVolume = 0.0;

                bckUp.Param_EEPROM_CheckSum_NFC.ucCheckSum = 0;

                bckUp.Param_AlarmCnfg_NFC.sDryEvent.eventActThreshold = 0;
                bckUp.Param_AlarmCnfg_NFC.sDryEvent.eventStartDuration = 0;
                bckUp.Param_AlarmCnfg_NFC.sDryEvent.eventStopDuration = 0;

                // The alarm pulse duration is zeroed, like the other fields that are not loaded.
                bckUp.Param_AlarmPulse_NFC.alarm_duration = 0;
            }
            return resp;
        }

        /// <summary>
        /// Builds fresh configuration and functions DTOs from a Sonata backup structure, mirroring
        /// LoadSonataSimulatorData in the other direction. Both outputs are always new objects,
        /// created before any field is read.
        /// </summary>
        private void ConvertSonataBackucData(NFC_DATA_BACKUP_SONATA bckUp, out ConfigurationDTO pConfigurationDTO, out FunctionsDTO pFunctionsDTO)
        {
            pConfigurationDTO = new ConfigurationDTO();
            pFunctionsDTO = new FunctionsDTO();

            pConfigurationDTO.DeviceIdDTO = DeviceIDDTO.From(bckUp.Param_DevId_NFC);
            pConfigurationDTO.PulseParametersDTO = PulseParametersDTO.From(bckUp.Param_Pulse_NFC);
            pConfigurationDTO.CommunicationModeDTO = CommunicationModeDTO.From(bckUp.Param_CommMode_NFC);
            pConfigurationDTO.CalibrationParametersMCUDTO = CalibrationParametersMCUDTO.From(bckUp.Param_Calib_NFC);
            pConfigurationDTO.Table3ParametersDTO = Table3ParametersDTO.From(bckUp.Param_Table3_NFC);
            pConfigurationDTO.Table3PointDTOLst = new List<Table3PointDTO>();
            // The point count comes from the table's Size field, not the array length. For
            // example, Size 5 converts only the first 5 of the stored points.
            for (int i = 0; i < pConfigurationDTO.Table3ParametersDTO.Size; i++)
            {
                pConfigurationDTO.Table3PointDTOLst.Add(Table3PointDTO.From(bckUp.Param_Table3Points_NFC[i]));
            }
            pConfigurationDTO.Q420ParametersDTO = Q420ParametersDTO.From(bckUp.Param_4_20_NFC);
            pConfigurationDTO.FlowLimitDTO = FlowLimitDTO.From(bckUp.Param_FlowLimit_NFC);
            pConfigurationDTO.FlowAlarmDTO = FlowAlarmDTO.From(bckUp.Param_FlowAlarm_NFC.FlowAlarmThrshld);
            pConfigurationDTO.FlowAlarmDurationDTO = FlowAlarmDurationDTO.From(bckUp.Param_FlowAlarm_NFC.FlowAlarmDuration);
            pConfigurationDTO.SystemTicksDTO = SystemTicksDTO.From(bckUp.Param_SysTick_NFC);
            pConfigurationDTO.DisplayPropertiesDTO = DisplayPropertiesDTO.From(bckUp.Param_DysplayMode_NFC);
            pConfigurationDTO.GeometryDTO = GeometryDTO.From(bckUp.Param_Geometry_NFC);
            // The encoder, Modbus, over-pulse and security holders are created before their parts are filled.
            pConfigurationDTO.EncoderInterfaceDTO = new EncoderInterfaceDTO { EncoderConfigParamsDTO = new EncoderConfigParamsDTO() };
            // The Modbus holder is created empty, then its four parts are filled from the
            // structure below.
            pConfigurationDTO.ModbusInterfaceDTO = new ModbusMbusInterfaceDTO();
            pConfigurationDTO.AlarmOverPulseDTO = new AlarmOverPulseDTO();
            pFunctionsDTO.SecurityConfigurationDTO = new SecurityConfigurationDTO();
            pConfigurationDTO.EncoderInterfaceDTO.EncoderModeDTO = EncoderModeDTO.From(bckUp.Param_EncoderMode_NFC);
            pConfigurationDTO.EncoderInterfaceDTO.EncoderConfigParamsDTO.EncoderConfigurationDTO = EncoderConfigurationDTO.From(bckUp.Param_EncoderConfig_NFC);
            pConfigurationDTO.EncoderInterfaceDTO.EncoderConfigParamsDTO.EncoderParametersDTO = EncoderParametersDTO.From(bckUp.Param_Encoder_NFC);
            pConfigurationDTO.EncoderInterfaceDTO.EncoderPulsesDTO = EncoderPulsesDTO.From(bckUp.Param_EncoderPulses_NFC);
            pConfigurationDTO.A3GConfigurationDTO = A3GConfigurationDTO.From(bckUp.Param_A3G_Configuration_NFC);
            pConfigurationDTO.LogParamConfigDTO = LogParamConfigDTO.From(bckUp.Param_LogEvent_NFC);
            pConfigurationDTO.ModbusInterfaceDTO.ModbusMbusMode = ModbusMbusModeDTO.From(bckUp.Param_ModbusMode_NFC);
            pConfigurationDTO.ModbusInterfaceDTO.ModbusMbusConfig = ModbusMbusConfigurationDTO.From(bckUp.Param_GUI_ModbusConfig_NFC);
            pConfigurationDTO.ModbusInterfaceDTO.ModbusMbusParams = ModbusMbusParametersDTO.From(bckUp.Param_Modbus_NFC);
            pConfigurationDTO.ModbusInterfaceDTO.ModbusMbusPulses = ModbusMbusPulsesDTO.From(bckUp.Param_ModbusPulses_NFC);
            pConfigurationDTO.DisplayFactorDTO = DisplayFactorDTO.From(bckUp.Param_Display_Factor_NFC);

            // The ASIC set is rebuilt field by field. The stage2 field is not read back.
            pConfigurationDTO.AsicConfigurationSetDTO = new AsicConfigurationSetDTO();
            pConfigurationDTO.AsicConfigurationSetDTO.PtrigLevel = bckUp.Param_ASIC_NFC.ufoAG.ptriglev;
            pConfigurationDTO.AsicConfigurationSetDTO.Anasample = bckUp.Param_ASIC_NFC.ufoUL.anasample;
            pConfigurationDTO.AsicConfigurationSetDTO.Loopc = bckUp.Param_ASIC_NFC.ufoUL.loopc;
            pConfigurationDTO.AsicConfigurationSetDTO.Smark = bckUp.Param_ASIC_NFC.ufoUL.Smark;
            pConfigurationDTO.AsicConfigurationSetDTO.Sspace = bckUp.Param_ASIC_NFC.ufoUL.sspace;
            pConfigurationDTO.AsicConfigurationSetDTO.PulseWidth = bckUp.Param_ASIC_NFC.ufoUL.init_pulse_delay;

            pConfigurationDTO.AcamRegistersDTO = AcamRegistersDTO.From(bckUp.Param_ACAM_Regs_NFC);

            pConfigurationDTO.AlarmConfigDTO = AlarmCfgDTO.From(bckUp.Param_AlarmAdvCnfg_NFC);
            pConfigurationDTO.A3GAdvCfgDTO = A3GAdvCfgDTO.From(bckUp.Param_A3G_AdvCnfg_NFC);
            pConfigurationDTO.AlarmOverPulseDTO.AlarmOverPulse = new List<AlarmPulseCnfgDTO>();
            // A fixed three over-pulse entries, matching the three copied in the simulator fill.
            for (int i = 0; i < 3; i++)
            {
                pConfigurationDTO.AlarmOverPulseDTO.AlarmOverPulse.Add(AlarmPulseCnfgDTO.From(bckUp.Param_AlarmOverPulses_NFC.AlarmOverPulse[i]));
            }

            pFunctionsDTO.HolidayDTO = HolidayDTO.From(bckUp.Param_EnableHolidays_NFC);

            // A new four-entry table, copied value by value from the structure.
            pFunctionsDTO.SecurityConfigurationDTO.SecurityTable = new uint[4];
            for (int i = 0; i < pFunctionsDTO.SecurityConfigurationDTO.SecurityTable.Length; i++)
            {
                pFunctionsDTO.SecurityConfigurationDTO.SecurityTable[i] = bckUp.Param_SecurityConfig_NFC.SecurityTable[i];
            }
            // Passwords are converted from the structure here, although the simulator fill leaves
            // them at default values.
            pFunctionsDTO.SecurityPasswordsDTO = SecurityPasswordsDTO.From(bckUp.Param_SecurityPasswords_NFC);
        }

        /// <summary>
        /// The Octave counterpart of ConvertSonataBackucData. It adds the MBus interface, ASIC
        /// high/low setup and sleep mode, and leaves out the A3G, ACAM and 3G advanced parts.
        /// </summary>
        private void ConvertOctaveBackucData(NFC_DATA_BACKUP_OCTAVE bckUp, out ConfigurationDTO pConfigurationDTO, out FunctionsDTO pFunctionsDTO)
        {
            pConfigurationDTO = new ConfigurationDTO();
            pFunctionsDTO = new FunctionsDTO();

            pConfigurationDTO.DeviceIdDTO = DeviceIDDTO.From(bckUp.Param_DevId_NFC);
            pConfigurationDTO.PulseParametersDTO = PulseParametersDTO.From(bckUp.Param_Pulse_NFC);
            pConfigurationDTO.CommunicationModeDTO = CommunicationModeDTO.From(bckUp.Param_CommMode_NFC);
            pConfigurationDTO.CalibrationParametersMCUDTO = CalibrationParametersMCUDTO.From(bckUp.Param_Calib_NFC);
            pConfigurationDTO.Table3ParametersDTO = Table3ParametersDTO.From(bckUp.Param_Table3_NFC);
            pConfigurationDTO.Table3PointDTOLst = new List<Table3PointDTO>();
            for (int i = 0; i < pConfigurationDTO.Table3ParametersDTO.Size; i++)
            {
                pConfigurationDTO.Table3PointDTOLst.Add(Table3PointDTO.From(bckUp.Param_Table3Points_NFC[i]));
            }
            pConfigurationDTO.Q420ParametersDTO = Q420ParametersDTO.From(bckUp.Param_4_20_NFC);
            pConfigurationDTO.FlowLimitDTO = FlowLimitDTO.From(bckUp.Param_FlowLimit_NFC);
            pConfigurationDTO.FlowAlarmDTO = FlowAlarmDTO.From(bckUp.Param_FlowAlarm_NFC.FlowAlarmThrshld);
            pConfigurationDTO.FlowAlarmDurationDTO = FlowAlarmDurationDTO.From(bckUp.Param_FlowAlarm_NFC.FlowAlarmDuration);
            pConfigurationDTO.SystemTicksDTO = SystemTicksDTO.From(bckUp.Param_SysTick_NFC);
            pConfigurationDTO.DisplayPropertiesDTO = DisplayPropertiesDTO.From(bckUp.Param_DysplayMode_NFC);
            pConfigurationDTO.GeometryDTO = GeometryDTO.From(bckUp.Param_Geometry_NFC);
            pConfigurationDTO.EncoderInterfaceDTO = new EncoderInterfaceDTO { EncoderConfigParamsDTO = new EncoderConfigParamsDTO() };
            pConfigurationDTO.ModbusInterfaceDTO = new ModbusMbusInterfaceDTO();
            pConfigurationDTO.AlarmOverPulseDTO = new AlarmOverPulseDTO();
            pFunctionsDTO.SecurityConfigurationDTO = new SecurityConfigurationDTO();
            // The MBus holder is created alongside the Modbus one, because both are filled from
            // separate parts of the Octave structure.
            pConfigurationDTO.MbusInterfaceDTO = new ModbusMbusInterfaceDTO();
            pConfigurationDTO.EncoderInterfaceDTO.EncoderModeDTO = EncoderModeDTO.From(bckUp.Param_EncoderMode_NFC);
            pConfigurationDTO.EncoderInterfaceDTO.EncoderConfigParamsDTO.EncoderConfigurationDTO = EncoderConfigurationDTO.From(bckUp.Param_EncoderConfig_NFC);
            pConfigurationDTO.EncoderInterfaceDTO.EncoderConfigParamsDTO.EncoderParametersDTO = EncoderParametersDTO.From(bckUp.Param_Encoder_NFC);
            pConfigurationDTO.EncoderInterfaceDTO.EncoderPulsesDTO = EncoderPulsesDTO.From(bckUp.Param_EncoderPulses_NFC);
            pConfigurationDTO.LogParamConfigDTO = LogParamConfigDTO.From(bckUp.Param_LogEvent_NFC);
            pConfigurationDTO.ModbusInterfaceDTO.ModbusMbusMode = ModbusMbusModeDTO.From(bckUp.Param_ModbusMode_NFC);
            pConfigurationDTO.ModbusInterfaceDTO.ModbusMbusConfig = ModbusMbusConfigurationDTO.From(bckUp.Param_GUI_ModbusConfig_NFC);
            pConfigurationDTO.ModbusInterfaceDTO.ModbusMbusParams = ModbusMbusParametersDTO.From(bckUp.Param_Modbus_NFC);
            pConfigurationDTO.ModbusInterfaceDTO.ModbusMbusPulses = ModbusMbusPulsesDTO.From(bckUp.Param_ModbusPulses_NFC);
            pConfigurationDTO.DisplayFactorDTO = DisplayFactorDTO.From(bckUp.Param_Display_Factor_NFC);

            pConfigurationDTO.AsicConfigurationSetDTO = new AsicConfigurationSetDTO();
            pConfigurationDTO.AsicConfigurationSetDTO.PtrigLevel = bckUp.Param_ASIC_NFC.ufoAG.ptriglev;
            pConfigurationDTO.AsicConfigurationSetDTO.Anasample = bckUp.Param_ASIC_NFC.ufoUL.anasample;
            pConfigurationDTO.AsicConfigurationSetDTO.Loopc = bckUp.Param_ASIC_NFC.ufoUL.loopc;
            pConfigurationDTO.AsicConfigurationSetDTO.Smark = bckUp.Param_ASIC_NFC.ufoUL.Smark;
            pConfigurationDTO.AsicConfigurationSetDTO.Sspace = bckUp.Param_ASIC_NFC.ufoUL.sspace;
            pConfigurationDTO.AsicConfigurationSetDTO.PulseWidth = bckUp.Param_ASIC_NFC.ufoUL.init_pulse_delay;
            pConfigurationDTO.AlarmConfigDTO = AlarmCfgDTO.From(bckUp.Param_AlarmAdvCnfg_NFC);
            pConfigurationDTO.AlarmOverPulseDTO.AlarmOverPulse = new List<AlarmPulseCnfgDTO>();
            for (int i = 0; i < 3; i++)
            {
                pConfigurationDTO.AlarmOverPulseDTO.AlarmOverPulse.Add(AlarmPulseCnfgDTO.From(bckUp.Param_AlarmOverPulses_NFC.AlarmOverPulse[i]));
            }
            // These Octave-only parts are read from the fields that LoadOctaveSimulatorData fills
            // from the MBus DTOs.
            pConfigurationDTO.AsicHighLowSetupDTO = AsicHighLowSetupDTO.From(bckUp.Param_AsicHighLowSetup_NFC);
            pConfigurationDTO.MbusAdvancedCnfgDTO = MbusAdvancedCnfgDTO.From(bckUp.Param_MBusAdvConfig_NFC);
            pConfigurationDTO.MbusInterfaceDTO.ModbusMbusMode = ModbusMbusModeDTO.From(bckUp.Param_MBusMode_NFC);
            pConfigurationDTO.MbusInterfaceDTO.ModbusMbusConfig = ModbusMbusConfigurationDTO.From(bckUp.Param_GUI_MBusConfig_NFC);
            pConfigurationDTO.MbusInterfaceDTO.ModbusMbusParams = ModbusMbusParametersDTO.From(bckUp.Param_MBus_NFC);
            pConfigurationDTO.MbusInterfaceDTO.ModbusMbusPulses = ModbusMbusPulsesDTO.From(bckUp.Param_MBusPulses_NFC);

            pFunctionsDTO.HolidayDTO = HolidayDTO.From(bckUp.Param_EnableHolidays_NFC);

            pFunctionsDTO.SecurityConfigurationDTO.SecurityTable = new uint[4];
            for (int i = 0; i < pFunctionsDTO.SecurityConfigurationDTO.SecurityTable.Length; i++)
            {
                pFunctionsDTO.SecurityConfigurationDTO.SecurityTable[i] = bckUp.Param_SecurityConfig_NFC.SecurityTable[i];
            }
            pFunctionsDTO.SecurityPasswordsDTO = SecurityPasswordsDTO.From(bckUp.Param_SecurityPasswords_NFC);
            // Sleep mode comes last and exists only in the Octave functions output.
            pFunctionsDTO.SleepModeCfgDTO = SleepModeCfgDTO.From(bckUp.Param_SleepMode_NFC);
        }

        #endregion Special operations

        #region Operations

        /// <summary>
        /// Runs a caller-built operation object against the adapter on a task. The operation stores
        /// its own results and status, which the optional completion delegate can read.
        /// </summary>
        public void ExecuteOperationAsync(OperationBase pOperation, OperationCompletionDelegate pOperationCompletionDelegate = null)
        {
            if (pOperation == null)
            {
                throw new ArgumentNullException("pOperation");
            }

            Task.Factory.StartNew(() =>
            {
                try
                {
                    // The operation receives the adapter directly and sends whatever commands it
                    // needs.
                    pOperation.DoOperation(MeterCommAdapter);
                }
                catch (Exception ex)
                {
                    OnException(ex);
                    // Only the status is overwritten on an exception. Any results the operation
                    // stored before throwing are kept.
                    pOperation.OperationStatus = ResponseStatus.Failure;
                }

                // The completion call sits outside the try, so it runs after both success and
                // failure. An exception thrown by the delegate itself is not caught here.
                if (pOperationCompletionDelegate != null)
                {
                    pOperationCompletionDelegate.Invoke(pOperation);
                }
            });
        }

        /// <summary>
        /// Both arguments are checked on the caller's thread. The operation itself runs on a task,
        /// and its typed response goes to the delegate.
        /// </summary>
        private void PerformAsyncSingleOperation<T>(Func<T> pGetOperation, SingleOperationCompletedDelegate pSingleOperationCompletedDelegate) where T : MeterResponseBase
        {
            if (pGetOperation == null)
            {
                throw new ArgumentNullException("pGetOperation");
            }

            if (pSingleOperationCompletedDelegate == null)
            {
                throw new ArgumentNullException("pSingleOperationCompletedDelegate");
            }

            Task.Factory.StartNew(() =>
            {
                try
                {
                    T result = pGetOperation();
                    // The delegate call is inside the try. If it throws, the catch invokes it
                    // again with a Failure response.
                    pSingleOperationCompletedDelegate.Invoke(result);
                }
                catch (Exception ex)
                {
                    OnException(ex);
                    // On an exception the caller receives a GeneralResponse with type General, not
                    // the operation's own response type.
                    pSingleOperationCompletedDelegate.Invoke(new GeneralResponse(MeterCommandType.General, ResponseStatus.Failure));
                }
            });
        }

        /// <summary>
        /// The same as the parameterless overload, but the data object is passed to the operation
        /// when it runs on the task. The class constraint limits it to reference types.
        /// </summary>
        private void PerformAsyncSingleOperation<TR, T>(Func<TR, T> pGetOperation, TR pDataObject, SingleOperationCompletedDelegate pSingleOperationCompletedDelegate) where TR : class where T : MeterResponseBase
        {
            if (pGetOperation == null)
            {
                throw new ArgumentNullException("pGetOperation");
            }

            if (pSingleOperationCompletedDelegate == null)
            {
                throw new ArgumentNullException("pSingleOperationCompletedDelegate");
            }

            Task.Factory.StartNew(() =>
            {
                try
                {
                    // The object is used as passed, and a null is handed to the adapter unchanged.
                    T result = pGetOperation(pDataObject);
                    pSingleOperationCompletedDelegate.Invoke(result);
                }
                catch (Exception ex)
                {
                    OnException(ex);
                    pSingleOperationCompletedDelegate.Invoke(new GeneralResponse(MeterCommandType.General, ResponseStatus.Failure));
                }
            });
        }

        #endregion Operations

        #region Helper Methods

        /// <summary>
        /// The only error handling shared by every operation. It logs the message and exception at
        /// error level and does not rethrow.
        /// </summary>
        private void OnException(Exception pException)
        {
            Log.Error(pException.Message, pException);
        }

        /// <summary>
        /// Loads the functions data.
        /// </summary>
        /// <param name="pProgressUpdateCallback">The progress update callback.</param>
        /// <param name="pFunctionsDTO">The functions dto.</param>
        /// <returns></returns>
        private MeterResponseBase LoadFunctionsData(ProgressUpdateDelegate pProgressUpdateCallback, out FunctionsDTO pFunctionsDTO)
        {
            // The DTO is created before any read, so on failure the caller still gets an object
            // holding the parts read so far.
            pFunctionsDTO = new FunctionsDTO();

            // Simulation parameters, event type, holiday, security config, security level and
            // temperature config are read in that order. Each is stored and reported only on
            // success, and the first failure is returned.
            GetSimulationParametersResponse simulationParametersResponse = MeterCommAdapter.GetSimulationParameters();
            // An upcast to the common base, so the status check can use the same variable for
            // every step.
            MeterResponseBase response = simulationParametersResponse as MeterResponseBase;
            if (response.ResponseStatus == ResponseStatus.Success)
            {
                pFunctionsDTO.SimulationParametersDTO = simulationParametersResponse.SimulationParams;
                NotifyProgress(pProgressUpdateCallback, simulationParametersResponse.ResponseType);
            }
            else
            {
                return response;
            }

            GetEventTypeResponse eventTypeResponse = MeterCommAdapter.GetEventType();
            response = eventTypeResponse as MeterResponseBase;
            if (response.ResponseStatus == ResponseStatus.Success)
            {
                pFunctionsDTO.MeterEventTypeDTO = eventTypeResponse.EventTypeDTO;
                NotifyProgress(pProgressUpdateCallback, eventTypeResponse.ResponseType);
            }
            else
            {
                return response;
            }

            GetHolidayResponse holidayResponse = MeterCommAdapter.GetHoliday();
            response = holidayResponse as MeterResponseBase;
            if (response.ResponseStatus == ResponseStatus.Success)
            {
                pFunctionsDTO.HolidayDTO = holidayResponse.HolidayDTO;
                NotifyProgress(pProgressUpdateCallback, holidayResponse.ResponseType);
            }
            else
            {
                return response;
            }

            GetSecurityConfigResponse securityConfigResponse = MeterCommAdapter.GetSecurityConfig();
            response = securityConfigResponse as MeterResponseBase;
            if (response.ResponseStatus == ResponseStatus.Success)
            {
                pFunctionsDTO.SecurityConfigurationDTO = securityConfigResponse.SecurityConfig;
                NotifyProgress(pProgressUpdateCallback, securityConfigResponse.ResponseType);
            }
            else
            {
                return response;
            }

            GetSecurityLevelResponse securityLevelResponse = MeterCommAdapter.GetSecurityLevel();
            response = securityLevelResponse as MeterResponseBase;
            if (response.ResponseStatus == ResponseStatus.Success)
            {
                pFunctionsDTO.SecurityLevelDTO = securityLevelResponse.SecurityLevelDTO;
                NotifyProgress(pProgressUpdateCallback, securityLevelResponse.ResponseType);
            }
            else
            {
                return response;
            }

            GetTemperatureConfigResponse tempConfigResponse = MeterCommAdapter.GetTemperatureConfig();
            response = tempConfigResponse as MeterResponseBase;
            if (response.ResponseStatus == ResponseStatus.Success)
            {
                pFunctionsDTO.TemperatureConfigDTO = tempConfigResponse.TemperatureConfigDTO;
                NotifyProgress(pProgressUpdateCallback, tempConfigResponse.ResponseType);
            }
            else
            {
                return response;
            }

            // The family checks come after the shared reads. Either failing stops the load with
            // that response.
            var sonataResponse = MeterCommAdapter.GetIsSonataMeter();
            response = sonataResponse as MeterResponseBase;
            if (response.ResponseStatus != ResponseStatus.Success)
            {
                return response;
            }

            var allegroResponse = MeterCommAdapter.GetIsAllegroMeter();
            if (allegroResponse.ResponseStatus != ResponseStatus.Success)
            {
                return allegroResponse;
            }


            // Sonata and Allegro meters read LCD type and test mode, and all other meters read
            // sleep mode instead.
            if (true == sonataResponse.IsSonataMeter || true == allegroResponse.IsAllegroMeter)
            {
                GetSonataLCDTypeResponse lcdTypeResponse = MeterCommAdapter.GetSonataLCDType();
                response = lcdTypeResponse as MeterResponseBase;
                if (response.ResponseStatus == ResponseStatus.Success)
                {
                    pFunctionsDTO.LCDTypeDTO = lcdTypeResponse.LCDTypeDTO;
                    NotifyProgress(pProgressUpdateCallback, lcdTypeResponse.ResponseType);
                }
                else
                {
                    return response;
                }

                GetTestModeResponse testModeResponse = MeterCommAdapter.GetTestMode();
                response = testModeResponse as MeterResponseBase;
                if (response.ResponseStatus == ResponseStatus.Success)
                {
                    pFunctionsDTO.TestModeDTO = testModeResponse.TestModeDTO;
                    NotifyProgress(pProgressUpdateCallback, testModeResponse.ResponseType);
                }
                else
                {
                    return response;
                }
            }
            else
            {
                GetSleepModeConfigResponse sleepModeResponse = MeterCommAdapter.GetSleepModeConfig();
                response = sleepModeResponse as MeterResponseBase;
                if (response.ResponseStatus == ResponseStatus.Success)
                {
                    pFunctionsDTO.SleepModeCfgDTO = sleepModeResponse.SleepModeCfgDTO;
                    NotifyProgress(pProgressUpdateCallback, sleepModeResponse.ResponseType);
                }
                else
                {
                    return response;
                }
            }
            // On success this returns the last read's response, either test mode or sleep mode.
            // Callers only check its status.
            return response;
        }

        /// <summary>
        /// Sets the functions data.
        /// </summary>
        /// <param name="pProgressUpdateCallback">The progress update callback.</param>
        /// <param name="pFunctionsDTO">The functions dto.</param>
        /// <returns></returns>
        private MeterResponseBase SetFunctionsData(ProgressUpdateDelegate pProgressUpdateCallback, FunctionsDTO pFunctionsDTO)
        {
            // Writes simulation parameters, event type, holiday and temperature config in that
            // order, then family-specific parts. Security config and level are read by
            // LoadFunctionsData but are not written here.
            GeneralResponse setSimulationParametersResponse = MeterCommAdapter.SetSimulationParameters(pFunctionsDTO.SimulationParametersDTO);
            {
                if (setSimulationParametersResponse.ResponseStatus == ResponseStatus.Success)
                {
                    NotifyProgress(pProgressUpdateCallback, setSimulationParametersResponse.ResponseType);
                }
                else
                {
                    return setSimulationParametersResponse;
                }
            }

            GeneralResponse setEventTypeResponse = MeterCommAdapter.SetEventType(pFunctionsDTO.MeterEventTypeDTO);
            {
                if (setEventTypeResponse.ResponseStatus == ResponseStatus.Success)
                {
                    NotifyProgress(pProgressUpdateCallback, setEventTypeResponse.ResponseType);
                }
                else
                {
                    return setEventTypeResponse;
                }
            }

            GeneralResponse setHolidayResponse = MeterCommAdapter.SetHoliday(pFunctionsDTO.HolidayDTO);
            {
                if (setHolidayResponse.ResponseStatus == ResponseStatus.Success)
                {
                    NotifyProgress(pProgressUpdateCallback, setHolidayResponse.ResponseType);
                }
                else
                {
                    return setHolidayResponse;
                }
            }

            GeneralResponse setTemperatureConfigResponse = MeterCommAdapter.SetTemperatureConfig(pFunctionsDTO.TemperatureConfigDTO);
            {
                if (setTemperatureConfigResponse.ResponseStatus == ResponseStatus.Success)
                {
                    NotifyProgress(pProgressUpdateCallback, setTemperatureConfigResponse.ResponseType);
                }
                else
                {
                    return setTemperatureConfigResponse;
                }
            }

            // The family is queried from the meter, not taken from the DTO. Either query failing
            // stops the write before any family-specific command.
            var sonataResponse = MeterCommAdapter.GetIsSonataMeter();
            var response = sonataResponse as MeterResponseBase;
            if (response.ResponseStatus != ResponseStatus.Success)
            {
                return response;
            }

            var allegroResponse = MeterCommAdapter.GetIsAllegroMeter();
            if (allegroResponse.ResponseStatus != ResponseStatus.Success)
            {
                return allegroResponse;
            }

            // Neither Sonata nor Allegro writes sleep mode. Sonata without Allegro writes LCD
            // type. Allegro writes neither, so it ends after the temperature config.
            if (false == sonataResponse.IsSonataMeter && false == allegroResponse.IsAllegroMeter)
            {

                GeneralResponse setSleepModeResponse = MeterCommAdapter.SetSleepModeConfig(pFunctionsDTO.SleepModeCfgDTO);
                {
                    if (setSleepModeResponse.ResponseStatus == ResponseStatus.Success)
                    {
                        NotifyProgress(pProgressUpdateCallback, setSleepModeResponse.ResponseType);
                    }
                    else
                    {
                        return setSleepModeResponse;
                    }
                }
            }
            else if (false == allegroResponse.IsAllegroMeter)
            {
                GeneralResponse setLcdTypeResponse = MeterCommAdapter.SetSonataLCDType(pFunctionsDTO.LCDTypeDTO);
                {
                    if (setLcdTypeResponse.ResponseStatus == ResponseStatus.Success)
                    {
                        NotifyProgress(pProgressUpdateCallback, setLcdTypeResponse.ResponseType);
                    }
                    else
                    {
                        return setLcdTypeResponse;
                    }
                }
            }
            // A new General Success response, so callers never see the type of the last individual
            // write.
            return new GeneralResponse(MeterCommandType.General, ResponseStatus.Success);
        }

        /// <summary>
        /// Loads the configuration data.
        /// </summary>
        /// <param name="pConfigurationDTO">The configuration dto.</param>
        /// <returns></returns>
        private MeterResponseBase LoadConfigData(ProgressUpdateDelegate pProgressUpdateCallback, out ConfigurationDTO pConfigurationDTO)
        {
            // A new DTO is filled in place, so a failure partway returns the earlier parts through
            // the out parameter.
            pConfigurationDTO = new ConfigurationDTO();
            MeterResponseBase configResponse;

            GetMeterIDInfoResponse meterIdInfoResponse = MeterCommAdapter.GetMeterIDInfo();
            if (meterIdInfoResponse.ResponseStatus == ResponseStatus.Success)
            {
                // Stores the converted first meter ID in a static field on OctaveCommWrapper,
                // changing shared state for all later wrapper use, before any other configuration
                // is read.
                OctaveCommWrapper.DeviceId = OctaveCommWrapper.HexStringToULong(meterIdInfoResponse.DeviceIDDTO.FirstMeterId);
                pConfigurationDTO.DeviceIdDTO = meterIdInfoResponse.DeviceIDDTO;
                NotifyProgress(pProgressUpdateCallback, meterIdInfoResponse.ResponseType);
                configResponse = meterIdInfoResponse;
            }
            else
            {
                return meterIdInfoResponse;
            }

            // The family flags decide which reads run further down. Either query failing ends the
            // load with that response.
            var sonataResponse = MeterCommAdapter.GetIsSonataMeter();
            configResponse = sonataResponse as MeterResponseBase;
            if(configResponse.ResponseStatus != ResponseStatus.Success)
            {
                return configResponse as MeterResponseBase;
            }

            var allegroResponse = MeterCommAdapter.GetIsAllegroMeter();
            if (allegroResponse.ResponseStatus != ResponseStatus.Success)
            {
                return allegroResponse;
            }

            bool isSonata = sonataResponse.IsSonataMeter;
            bool isAllegro = allegroResponse.IsAllegroMeter;

            // Calibration, RTC time and firmware version are read for every family.
            GetCalibrationParametersResponse calibrationParametersResponse = MeterCommAdapter.GetCalibrationParameters();
            if (calibrationParametersResponse.ResponseStatus == ResponseStatus.Success)
            {
                pConfigurationDTO.CalibrationParametersMCUDTO = calibrationParametersResponse.CalibrationParametersMcudto;
                NotifyProgress(pProgressUpdateCallback, calibrationParametersResponse.ResponseType);
                configResponse = calibrationParametersResponse;
            }
            else
            {
                return calibrationParametersResponse;
            }

            GetRTCDataTimeResponse rtcDataTimeRespoonse = MeterCommAdapter.GetRTCDataTime();
            if (rtcDataTimeRespoonse.ResponseStatus == ResponseStatus.Success)
            {
                pConfigurationDTO.RTCDateTimeDTO = rtcDataTimeRespoonse.RtcDateTimeDTO;
                NotifyProgress(pProgressUpdateCallback, rtcDataTimeRespoonse.ResponseType);
                configResponse = rtcDataTimeRespoonse;
            }
            else
            {
                return rtcDataTimeRespoonse;
            }

            GetFWVersionResponse deviceVersionResponse = MeterCommAdapter.GetFirmwareVersion();
            // When the firmware read fails, neither table is read and the method does not return
            // here. configResponse keeps the RTC response.
            if (deviceVersionResponse.ResponseStatus == ResponseStatus.Success)
            {
                // Example: version 4.3 or 4.9 reads the extended table, while 4.2, 3.9 and 5.0
                // read the plain table.
                if (deviceVersionResponse.FWSoftwareVersionDTO.DeviceVersionDTO.Major == 4 &&
                        deviceVersionResponse.FWSoftwareVersionDTO.DeviceVersionDTO.Minor >= 3)
                {
                    GetTable3ExParamsResponse tableParams = MeterCommAdapter.GetTable3ExParams();
                    if (tableParams.ResponseStatus == ResponseStatus.Success)
                    {
                        pConfigurationDTO.Table3ExParametersDTO = tableParams.Table3ExParametersDTO;
                        NotifyProgress(pProgressUpdateCallback, tableParams.ResponseType);
                        configResponse = tableParams;
                    }
                    else
                    {
                        return tableParams;
                    }

                    List<Table3ExPointDTO> table3ExPointLst = new List<Table3ExPointDTO>();
                    // The point count is capped at 23. For example, Size 30 reads 23 points, and
                    // Size 0 reads none but still stores an empty list.
                    for (ushort i = 0; i < tableParams.Table3ExParametersDTO.Size && i < 23; i++)
                    {
                        GetTable3ExPointResponse table3PointResponse = MeterCommAdapter.GetTable3ExPoint(i);
                        configResponse = table3PointResponse;
                        if (table3PointResponse.ResponseStatus != ResponseStatus.Success)
                        {
                            return table3PointResponse;
                        }
                        // The index is written into each returned point, so list order and Idx
                        // agree even if the meter's reply does not set it.
                        table3PointResponse.Table3ExPointDTO.Idx = i;
                        table3ExPointLst.Add(table3PointResponse.Table3ExPointDTO);
                    }
                    pConfigurationDTO.Table3ExtdendPointDTOLst = table3ExPointLst;


                }
                else
                {
                    GetTable3ParamsResponse tableParams = MeterCommAdapter.GetTable3Params();
                    if (tableParams.ResponseStatus == ResponseStatus.Success)
                    {
                        pConfigurationDTO.Table3ParametersDTO = tableParams.Table3ParametersDTO;
                        NotifyProgress(pProgressUpdateCallback, tableParams.ResponseType);
                        configResponse = tableParams;
                    }
                    else
                    {
                        return tableParams;
                    }

                    List<Table3PointDTO> table3PointLst = new List<Table3PointDTO>();
                    // Same cap of 23 as the extended table, with a separate adapter call per
                    // point.
                    for (ushort i = 0; i < tableParams.Table3ParametersDTO.Size && i < 23; i++)
                    {
                        GetTable3PointResponse table3PointResponse = MeterCommAdapter.GetTable3Point(i);
                        configResponse = table3PointResponse;
                        if (table3PointResponse.ResponseStatus != ResponseStatus.Success)
                        {
                            return table3PointResponse;
                        }
                        table3PointResponse.Table3PointDTO.Idx = i;
                        table3PointLst.Add(table3PointResponse.Table3PointDTO);
                    }
                    pConfigurationDTO.Table3PointDTOLst = table3PointLst;

                }
            }

            GetDisplayPropertiesResponse displayPropertiesResponse = MeterCommAdapter.GetDisplayProperties();
            if (displayPropertiesResponse.ResponseStatus == ResponseStatus.Success)
            {
                pConfigurationDTO.DisplayPropertiesDTO = displayPropertiesResponse.DisplayPropertiesDTO;
                NotifyProgress(pProgressUpdateCallback, displayPropertiesResponse.ResponseType);
                configResponse = displayPropertiesResponse;
            }
            else
            {
                return displayPropertiesResponse;
            }

            GetCommTimeoutResponse commTimeoutResponse = MeterCommAdapter.GetCommTimeout();
            if (commTimeoutResponse.ResponseStatus == ResponseStatus.Success)
            {
                pConfigurationDTO.CommTimeoutDTO = commTimeoutResponse.CommTimeoutDTO;
                NotifyProgress(pProgressUpdateCallback, commTimeoutResponse.ResponseType);
                configResponse = commTimeoutResponse;
            }
            else
            {
                return commTimeoutResponse;
            }

            // The firmware version is read a second time, and this result is what ends up in the
            // DTO.
            GetFWVersionResponse fwVersionResponse = MeterCommAdapter.GetFirmwareVersion();
            if (fwVersionResponse.ResponseStatus == ResponseStatus.Success)
            {
                pConfigurationDTO.FWSoftwareVersionDTO = fwVersionResponse.FWSoftwareVersionDTO;
                NotifyProgress(pProgressUpdateCallback, fwVersionResponse.ResponseType);
                configResponse = fwVersionResponse;
            }
            else
            {
                return fwVersionResponse;
            }

            GetAsicVersionResponse asicVersionResponse = MeterCommAdapter.GetAsicVersion();
            if (asicVersionResponse.ResponseStatus == ResponseStatus.Success)
            {
                pConfigurationDTO.AsicVersionDTO = asicVersionResponse.DeviceVersionDTO;
                NotifyProgress(pProgressUpdateCallback, asicVersionResponse.ResponseType);
                configResponse = asicVersionResponse;
            }
            else
            {
                return asicVersionResponse;
            }

            GetFlowAlarmsResponse flowAlarmsResponse = MeterCommAdapter.GetFlowAlarms();
            if (flowAlarmsResponse.ResponseStatus == ResponseStatus.Success)
            {
                pConfigurationDTO.FlowAlarmDTO = flowAlarmsResponse.FlowAlarmDTO;
                NotifyProgress(pProgressUpdateCallback, flowAlarmsResponse.ResponseType);
                configResponse = flowAlarmsResponse;
            }
            else
            {
                return flowAlarmsResponse;
            }

            GetFlowLimitsResponse flowLimitsResponse = MeterCommAdapter.GetFlowLimits();
            if (flowLimitsResponse.ResponseStatus == ResponseStatus.Success)
            {
                pConfigurationDTO.FlowLimitDTO = flowLimitsResponse.FlowLimitDTO;
                NotifyProgress(pProgressUpdateCallback, flowLimitsResponse.ResponseType);
                configResponse = flowLimitsResponse;
            }
            else
            {
                return flowLimitsResponse;
            }

            GetGeometryMeasurementResponse geometryMeasurementResponse = MeterCommAdapter.GetGeometryMeasurement();
            if (geometryMeasurementResponse.ResponseStatus == ResponseStatus.Success)
            {
                pConfigurationDTO.GeometryDTO = geometryMeasurementResponse.GeometryDTO;
                NotifyProgress(pProgressUpdateCallback, geometryMeasurementResponse.ResponseType);
                configResponse = geometryMeasurementResponse;
            }
            else
            {
                return geometryMeasurementResponse;
            }

            GetSystemTicksResponse systemTicksResponse = MeterCommAdapter.GetSystemTicks();
            if (systemTicksResponse.ResponseStatus == ResponseStatus.Success)
            {
                pConfigurationDTO.SystemTicksDTO = systemTicksResponse.SystemTicksDTO;
                NotifyProgress(pProgressUpdateCallback, systemTicksResponse.ResponseType);
                configResponse = systemTicksResponse;
            }
            else
            {
                return systemTicksResponse;
            }

            GetAlarmConfigResponse alarmCfgResponse = MeterCommAdapter.GetAlarmConfig();
            if (alarmCfgResponse.ResponseStatus == ResponseStatus.Success)
            {
                pConfigurationDTO.AlarmConfigDTO = alarmCfgResponse.AlarmConfigDTO;
                NotifyProgress(pProgressUpdateCallback, alarmCfgResponse.ResponseType);
                configResponse = alarmCfgResponse;
            }
            else
            {
                return alarmCfgResponse;
            }

            GetFlowAlarmDurationResponse alarmDurationResponse = MeterCommAdapter.GetFlowAlarmDuration();
            if (alarmDurationResponse.ResponseStatus == ResponseStatus.Success)
            {
                pConfigurationDTO.FlowAlarmDurationDTO = alarmDurationResponse.FlowAlarmDurationDTO;
                NotifyProgress(pProgressUpdateCallback, alarmDurationResponse.ResponseType);
                configResponse = alarmDurationResponse;
            }
            else
            {
                return alarmDurationResponse;
            }

            GetLogParamConfigResponse logpamCfgResponse = MeterCommAdapter.GetLogParamConfig();
            if (logpamCfgResponse.ResponseStatus == ResponseStatus.Success)
            {
                pConfigurationDTO.LogParamConfigDTO = logpamCfgResponse.LogParamConfigDTO;
                NotifyProgress(pProgressUpdateCallback, logpamCfgResponse.ResponseType);
                configResponse = logpamCfgResponse;
            }
            else
            {
                return logpamCfgResponse;
            }

            GetCommModeResponse commModeResponse = MeterCommAdapter.GetCommMode();
            if (commModeResponse.ResponseStatus == ResponseStatus.Success)
            {
                pConfigurationDTO.CommunicationModeDTO = commModeResponse.CommunicationModeDTO;
                NotifyProgress(pProgressUpdateCallback, commModeResponse.ResponseType);
                configResponse = commModeResponse;
            }
            else
            {
                return commModeResponse;
            }

            // Allegro meters skip the encoder, pulse and over-pulse reads. Every other family
            // reads them here.
            if (isAllegro == false)
            {
                GetEncoderInterfaceResponse encoderInterfaceResponse = MeterCommAdapter.GetEncoderInterface();
                if (encoderInterfaceResponse.ResponseStatus == ResponseStatus.Success)
                {
                    pConfigurationDTO.EncoderInterfaceDTO = encoderInterfaceResponse.EncoderInterfaceDTO;
                    NotifyProgress(pProgressUpdateCallback, encoderInterfaceResponse.ResponseType);
                    configResponse = encoderInterfaceResponse;
                }
                else
                {
                    return encoderInterfaceResponse;
                }

                GetPulseParametersResponse pulseParametersResponse = MeterCommAdapter.GetPulseParameters();
                if (pulseParametersResponse.ResponseStatus == ResponseStatus.Success)
                {
                    pConfigurationDTO.PulseParametersDTO = pulseParametersResponse.PulseParametersDTO;
                    NotifyProgress(pProgressUpdateCallback, pulseParametersResponse.ResponseType);
                    configResponse = pulseParametersResponse;
                }
                else
                {
                    return pulseParametersResponse;
                }

                GetPulseParametersAdvResponse pulseParametersAdvResponse = MeterCommAdapter.GetPulseParametersAdv();
                if (pulseParametersAdvResponse.ResponseStatus == ResponseStatus.Success)
                {
                    pConfigurationDTO.PulseParAdvDTO = pulseParametersAdvResponse.PulseParAdvDTO;
                    NotifyProgress(pProgressUpdateCallback, pulseParametersAdvResponse.ResponseType);
                    configResponse = pulseParametersAdvResponse;
                }
                else
                {
                    return pulseParametersAdvResponse;
                }

                GetAlarmOverPulseResponse alarmOverPulseResponse = MeterCommAdapter.GetAlarmOverPulse();
                if (alarmOverPulseResponse.ResponseStatus == ResponseStatus.Success)
                {
                    pConfigurationDTO.AlarmOverPulseDTO = alarmOverPulseResponse.AlarmOverPulseDTO;
                    NotifyProgress(pProgressUpdateCallback, alarmOverPulseResponse.ResponseType);
                    configResponse = alarmOverPulseResponse;
                }
                else
                {
                    return alarmOverPulseResponse;
                }
            }
            // Meters that are neither Sonata nor Allegro read the long chain below. Sonata and
            // Allegro take the else branch.
            if (isSonata == false && isAllegro == false)
            {
                GetDFlowParametersResponse dflowParametersResponse = MeterCommAdapter.GetDFlowParameters();
                if (dflowParametersResponse.ResponseStatus == ResponseStatus.Success)
                {
                    pConfigurationDTO.AsicConfigurationSetDTO = dflowParametersResponse.AsicConfigurationSetDTO;
                    NotifyProgress(pProgressUpdateCallback, dflowParametersResponse.ResponseType);
                    configResponse = dflowParametersResponse;
                }
                else
                {
                    return dflowParametersResponse;
                }

                GetAsicHighLowSetupResponse asicHighLowSetupResponse = MeterCommAdapter.GetAsicHighLowSetup();
                if (asicHighLowSetupResponse.ResponseStatus == ResponseStatus.Success)
                {
                    pConfigurationDTO.AsicHighLowSetupDTO = asicHighLowSetupResponse.AsicHighLowSetupDTO;
                    NotifyProgress(pProgressUpdateCallback, asicHighLowSetupResponse.ResponseType);
                    configResponse = asicHighLowSetupResponse;
                }
                else
                {
                    return asicHighLowSetupResponse;
                }

                GetDFlowStageTimeResponse dflowStageTimeResponse = MeterCommAdapter.GetDFlowStageTime();
                if (dflowStageTimeResponse.ResponseStatus == ResponseStatus.Success)
                {
                    pConfigurationDTO.FlowStageTimeDTO = dflowStageTimeResponse.FlowStageTimeDTO;
                    NotifyProgress(pProgressUpdateCallback, dflowParametersResponse.ResponseType);
                    configResponse = dflowStageTimeResponse;
                }
                else
                {
                    return dflowStageTimeResponse;
                }

                Get420MParametersResponse q420ParametersResponse = MeterCommAdapter.Get420MParameters();
                if (q420ParametersResponse.ResponseStatus == ResponseStatus.Success)
                {
                    pConfigurationDTO.Q420ParametersDTO = q420ParametersResponse.Q420ParametersDTO;
                    NotifyProgress(pProgressUpdateCallback, q420ParametersResponse.ResponseType);
                    configResponse = q420ParametersResponse;
                }
                else
                {
                    return q420ParametersResponse;
                }

                GetModbusInterfaceResponse modbusInterfaceResponse = MeterCommAdapter.GetModbusInterface();
                if (modbusInterfaceResponse.ResponseStatus == ResponseStatus.Success)
                {
                    pConfigurationDTO.ModbusInterfaceDTO = modbusInterfaceResponse.ModbusInterfaceDTO;
                    NotifyProgress(pProgressUpdateCallback, modbusInterfaceResponse.ResponseType);
                    configResponse = modbusInterfaceResponse;
                }
                else
                {
                    return modbusInterfaceResponse;
                }

                GetMbusInterfaceResponse mbusInterfaceResponse = MeterCommAdapter.GetMbusInterface();
                if (mbusInterfaceResponse.ResponseStatus == ResponseStatus.Success)
                {
                    pConfigurationDTO.MbusInterfaceDTO = mbusInterfaceResponse.MbusInterfaceDTO;
                    NotifyProgress(pProgressUpdateCallback, mbusInterfaceResponse.ResponseType);
                    configResponse = mbusInterfaceResponse;
                }
                else
                {
                    return mbusInterfaceResponse;
                }

                GetMbusAdvConfigResponse mbusAdvConfigResponse = MeterCommAdapter.GetMbusAdvancedConfig();
                if (mbusAdvConfigResponse.ResponseStatus == ResponseStatus.Success)
                {
                    pConfigurationDTO.MbusAdvancedCnfgDTO = mbusAdvConfigResponse.MbusAdvancedCnfgDTO;
                    NotifyProgress(pProgressUpdateCallback, mbusAdvConfigResponse.ResponseType);
                    configResponse = mbusAdvConfigResponse;
                }
                else
                {
                    return mbusAdvConfigResponse;
                }

                GetMbusPulseAlarmResponse mbusAlarmOverPulseResponse = MeterCommAdapter.GetMbusAlarmOverPulse();
                if (mbusAlarmOverPulseResponse.ResponseStatus == ResponseStatus.Success)
                {
                    pConfigurationDTO.MbusPulseAlarmDTO = mbusAlarmOverPulseResponse.AlarmPulseCnfgDTO;
                    NotifyProgress(pProgressUpdateCallback, mbusAlarmOverPulseResponse.ResponseType);
                    configResponse = mbusAlarmOverPulseResponse;
                }
                else
                {
                    return mbusAlarmOverPulseResponse;
                }

                GetDisplayFactorResponse displayFactorResponse = MeterCommAdapter.GetDisplayFactor();
                if (displayFactorResponse.ResponseStatus == ResponseStatus.Success)
                {
                    pConfigurationDTO.DisplayFactorDTO = displayFactorResponse.DisplayFactorDTO;
                    NotifyProgress(pProgressUpdateCallback, displayFactorResponse.ResponseType);
                    configResponse = displayFactorResponse;
                }
                else
                {
                    return displayFactorResponse;
                }

                GetFlowDisplayFilterResponse flowDisplayFilterResponse = MeterCommAdapter.GetFlowDisplayFilter();
                if (flowDisplayFilterResponse.ResponseStatus == ResponseStatus.Success)
                {
                    pConfigurationDTO.FlowDisplayFilterDTO = flowDisplayFilterResponse.FlowDisplayFilterDTO;
                    NotifyProgress(pProgressUpdateCallback, flowDisplayFilterResponse.ResponseType);
                    configResponse = flowDisplayFilterResponse;
                }
                else
                {
                    return flowDisplayFilterResponse;
                }

                GetCzBaseConfigResponse czBaseResponse = MeterCommAdapter.GetCzBaseConfig();
                if (czBaseResponse.ResponseStatus == ResponseStatus.Success)
                {
                    pConfigurationDTO.CzBaseConfigDTO = czBaseResponse.CzBaseConfigDTO;
                    NotifyProgress(pProgressUpdateCallback, czBaseResponse.ResponseType);
                    configResponse = czBaseResponse;
                }
                else
                {
                    return czBaseResponse;
                }
                GetCzConfigResponse czConfigResponse = MeterCommAdapter.GetCzConfig();
                if (czConfigResponse.ResponseStatus == ResponseStatus.Success)
                {
                    pConfigurationDTO.CzConfigDTO = czConfigResponse.CzConfigDTO;
                    NotifyProgress(pProgressUpdateCallback, czConfigResponse.ResponseType);
                    configResponse = czConfigResponse;
                }
                else
                {
                    return czConfigResponse;
                }
                GetPressureConfigResponse pressureConfigResponse = MeterCommAdapter.GetPressureConfiguration();
                if (pressureConfigResponse.ResponseStatus == ResponseStatus.Success)
                {
                    pConfigurationDTO.PressureSensorCfgDTO = pressureConfigResponse.PressureSensorCfgDTO;
                    NotifyProgress(pProgressUpdateCallback, pressureConfigResponse.ResponseType);
                    configResponse = pressureConfigResponse;
                }
                else
                {
                    return pressureConfigResponse;
                }
                // Sonata 4.5 and above
                if (deviceVersionResponse.FWSoftwareVersionDTO.DeviceVersionDTO.IsBetweenOrEqual(
                    DeviceVersionDTO.OctaveVersion_DisplayFlowTimingMinSupport,
                    DeviceVersionDTO.OctaveVersion_DisplayFlowTimingMaxSupport))
                {
                    GetDisplayFlowTimingParamResponse displayFlosTimingResponse = MeterCommAdapter.GetDisplayFlowTimingParam();
                    if (displayFlosTimingResponse.ResponseStatus == ResponseStatus.Success)
                    {
                        pConfigurationDTO.FlowDisplayTimingDTO = displayFlosTimingResponse.FlowDisplayTimingDTO;
                        NotifyProgress(pProgressUpdateCallback, displayFlosTimingResponse.ResponseType);
                        configResponse = displayFlosTimingResponse;
                    }
                    else
                    {
                        return displayFlosTimingResponse;
                    }
                }

                // Allegro 1.0
                if (isAllegro == true)
                {
                    GetLogParamConfig2Response logParamConfig2Response = MeterCommAdapter.GetLogParamConfig2();
                    if (logParamConfig2Response.ResponseStatus == ResponseStatus.Success)
                    {
                        pConfigurationDTO.LogParamConfig2DTO = logParamConfig2Response.LogParamConfig2DTO;
                        NotifyProgress(pProgressUpdateCallback, logParamConfig2Response.ResponseType);
                        configResponse = logParamConfig2Response;
                    }
                    else
                    {
                        return logParamConfig2Response;
                    }

                }
                // Sonata 5.1 and above
                GetPulseAndQ420MResponse pulseAndQResponse = MeterCommAdapter.GetPulseAndQ420Type();
                if (pulseAndQResponse.ResponseStatus == ResponseStatus.Success)
                {
                    pConfigurationDTO.PulseAnd4_20TypeDTO = pulseAndQResponse.PulseAnd4_20TypeDTO;
                    NotifyProgress(pProgressUpdateCallback, pulseAndQResponse.ResponseType);
                    configResponse = pulseAndQResponse;
                }
                else
                {
                    return pulseAndQResponse;
                }

                // The extended encoder read runs for every meter on this path, with no version
                // check, unlike the Sonata branch.
                GetEncoderExtInterfaceResponse encoderResponse = MeterCommAdapter.GetEncoderExtInterface();
                if (encoderResponse.ResponseStatus == ResponseStatus.Success)
                {
                    pConfigurationDTO.EncoderExtInterfaceDTO = encoderResponse.EncoderExtInterfaceDTO;
                    NotifyProgress(pProgressUpdateCallback, encoderResponse.ResponseType);
                    configResponse = encoderResponse;
                }
                else
                {
                    return encoderResponse;
                }
                GetPipeStandardTypeResponse pipeStandardResponse = MeterCommAdapter.GetPipeStandardType();
                if (pipeStandardResponse.ResponseStatus == ResponseStatus.Success)
                {
                    pConfigurationDTO.PipeStandardTypeDTO = pipeStandardResponse.PipeStandardTypeDTO;
                    NotifyProgress(pProgressUpdateCallback, pipeStandardResponse.ResponseType);
                    configResponse = pipeStandardResponse;
                }
                else
                {
                    return pipeStandardResponse;
                }
            }
            else
            {
                // Sonata 5.1 and above
                if (isSonata == true &&
                    deviceVersionResponse.FWSoftwareVersionDTO.DeviceVersionDTO.Major == 5 &&
                    deviceVersionResponse.FWSoftwareVersionDTO.DeviceVersionDTO.Minor >= 1)
                {
                    GetEncoderExtInterfaceResponse encoderResponse = MeterCommAdapter.GetEncoderExtInterface();
                    if (encoderResponse.ResponseStatus == ResponseStatus.Success)
                    {
                        pConfigurationDTO.EncoderExtInterfaceDTO = encoderResponse.EncoderExtInterfaceDTO;
                        NotifyProgress(pProgressUpdateCallback, encoderResponse.ResponseType);
                        configResponse = encoderResponse;
                    }
                    else
                    {
                        return encoderResponse;
                    }

                    // Default values
                    pConfigurationDTO.LoraInfoDTO = new Octave.Communication.OctaveComm.Adapter.DataTypes.Lora.LoraInfoDTO(false);
                    // These defaults are set before the version check, so Sonata 5.1+ meters
                    // outside the LoRa case still get non-null LoRa DTOs.
                    pConfigurationDTO.LoraTimeStampDTO = new Octave.Communication.OctaveComm.Adapter.DataTypes.Lora.LoraTimeStampDTO(false);
                    pConfigurationDTO.LoraOMSParamsDTO = new Octave.Communication.OctaveComm.Adapter.DataTypes.Lora.LoraOMSParamsDTO(false);
                    // Version support dependent
                    if ((deviceVersionResponse.FWSoftwareVersionDTO.DeviceVersionDTO.CompareVersion(
                        Octave.Communication.OctaveComm.Adapter.DataTypes.DeviceVersionDTO.MinLoRaSupportVersion) >= 0) &&
                        pConfigurationDTO.CommunicationModeDTO.Mode == (uint)CommunicationModeDTO.LoRa)
                    {
                        // The status of this read is not checked. Its DTOs are stored and progress
                        // is reported whatever the outcome.
                        var loraResponse = MeterCommAdapter.GetLoraConfiguration();

                        pConfigurationDTO.LoraInfoDTO = loraResponse.LoraInfoDTO;
                        pConfigurationDTO.LoraTimeStampDTO = loraResponse.LoraTimeStampDTO;
                        pConfigurationDTO.LoraOMSParamsDTO = loraResponse.LoraOMSParamsDTO;

                        NotifyProgress(pProgressUpdateCallback, loraResponse.ResponseType);
                    }
                }

                // Allegro 1.0
                // Add allegro config
                if (isAllegro == true)
                {
                    // A failed Allegro config read does not stop the load. AllegroConfigDTO then
                    // stays unset, and configResponse keeps the previous response.
                    GetAllegroConfigResponse allegroConfigResponse = MeterCommAdapter.GetAllegroConfig();
                    if (allegroConfigResponse.ResponseStatus == ResponseStatus.Success)
                    {
                        pConfigurationDTO.AllegroConfigDTO = allegroConfigResponse.AllegroConfigDTO;
                        NotifyProgress(pProgressUpdateCallback, allegroConfigResponse.ResponseType);
                        configResponse = allegroConfigResponse;
                    }
                }

                if (isAllegro == false)
                {
                    // In this branch, non-Allegro means Sonata. Those meters read the four 3G
                    // configuration parts in order, each failure ending the load.
                    Get3GConfigurationResponse a3gConfigurationResponse = MeterCommAdapter.Get3GConfiguration();
                    if (a3gConfigurationResponse.ResponseStatus == ResponseStatus.Success)
                    {
                        pConfigurationDTO.A3GConfigurationDTO = a3gConfigurationResponse.A3GConfigurationDTO;
                        NotifyProgress(pProgressUpdateCallback, a3gConfigurationResponse.ResponseType);
                        configResponse = a3gConfigurationResponse;
                    }
                    else
                    {
                        return a3gConfigurationResponse;
                    }

                    Get3GAdvConfigurationResponse a3gAdvConfigurationResponse = MeterCommAdapter.Get3GAdvConfiguration();
                    if (a3gAdvConfigurationResponse.ResponseStatus == ResponseStatus.Success)
                    {
                        pConfigurationDTO.A3GAdvCfgDTO = a3gAdvConfigurationResponse.A3GAdvCfgDTO;
                        NotifyProgress(pProgressUpdateCallback, a3gAdvConfigurationResponse.ResponseType);
                        configResponse = a3gAdvConfigurationResponse;
                    }
                    else
                    {
                        return a3gAdvConfigurationResponse;
                    }

                    Get3GAdv2ConfigurationResponse a3gAdv2ConfigurationResponse = MeterCommAdapter.Get3GAdv2Configuration();
                    if (a3gAdv2ConfigurationResponse.ResponseStatus == ResponseStatus.Success)
                    {
                        pConfigurationDTO.A3GAdv2CfgDTO = a3gAdv2ConfigurationResponse.A3GAdv2CfgDTO;
                        NotifyProgress(pProgressUpdateCallback, a3gAdv2ConfigurationResponse.ResponseType);
                        configResponse = a3gAdv2ConfigurationResponse;
                    }
                    else
                    {
                        return a3gAdv2ConfigurationResponse;
                    }

                    Get3GDsParametersResponse a3gDsParametersResponse = MeterCommAdapter.Get3GDsParameters();
                    if (a3gDsParametersResponse.ResponseStatus == ResponseStatus.Success)
                    {
                        pConfigurationDTO.A3GDsParametersDTO = a3gDsParametersResponse.A3GDsParametersDTO;
                        NotifyProgress(pProgressUpdateCallback, a3gDsParametersResponse.ResponseType);
                        configResponse = a3gDsParametersResponse;
                    }
                    else
                    {
                        return a3gDsParametersResponse;
                    }

                    // Example: firmware 5.1.58 or 5.2.0 reads the main host config, while 5.1.57
                    // does not.
                    if (deviceVersionResponse.FWSoftwareVersionDTO.DeviceVersionDTO.CompareVersion(new DeviceVersionDTO(5, 1, 58)) >= 0)
                    {
                        GetMainHostConfigResponse mainHostConfigResponse = MeterCommAdapter.GetMainHostConfig();
                        if (mainHostConfigResponse.ResponseStatus == ResponseStatus.Success)
                        {
                            pConfigurationDTO.MainHostConfigDTO = mainHostConfigResponse.MainHostConfigDTO;
                            NotifyProgress(pProgressUpdateCallback, mainHostConfigResponse.ResponseType);
                            configResponse = mainHostConfigResponse;
                        }
                        else
                        {
                            return mainHostConfigResponse;
                        }
                    }
                }

                // The else branch is reached only when the meter is Sonata or Allegro, so every
                // meter here reads the ASIC type.
                if (isAllegro == true || isSonata == true)
                {
                    GetAsicTypeResponse asicTypeResponse = MeterCommAdapter.GetAsicType();
                    if (asicTypeResponse.ResponseStatus == ResponseStatus.Success)
                    {
                        pConfigurationDTO.AsicTypeDTO = asicTypeResponse.AsicTypeDTO;
                        NotifyProgress(pProgressUpdateCallback, asicTypeResponse.ResponseType);
                        configResponse = asicTypeResponse;
                    }
                    else
                    {
                        return asicTypeResponse;
                    }
                    // The ASIC type decides the extra reads: ACAM reads registers and advanced
                    // config, DFLOW reads DFlow parameters, and any other type reads nothing more.
                    if (pConfigurationDTO.AsicTypeDTO.Type == AsicType.ACAM)
                    {
                        GetAcamRegistersResponse acamRegistersResponse = MeterCommAdapter.GetAcamRegisters();
                        if (acamRegistersResponse.ResponseStatus == ResponseStatus.Success)
                        {
                            pConfigurationDTO.AcamRegistersDTO = acamRegistersResponse.AcamRegistersDTO;
                            NotifyProgress(pProgressUpdateCallback, acamRegistersResponse.ResponseType);
                            configResponse = acamRegistersResponse;
                        }
                        else
                        {
                            return acamRegistersResponse;
                        }

                        GetAcamAdvConfigResponse acamAdvConfigResponse = MeterCommAdapter.GetAcamAdvancedConfiguration();
                        if (acamAdvConfigResponse.ResponseStatus == ResponseStatus.Success)
                        {
                            pConfigurationDTO.AcamAdvCnfgDTO = acamAdvConfigResponse.AcamAdvCnfgDTO;
                            NotifyProgress(pProgressUpdateCallback, acamAdvConfigResponse.ResponseType);
                            configResponse = acamAdvConfigResponse;
                        }
                        else
                        {
                            return acamAdvConfigResponse;
                        }
                    }
                    else if (pConfigurationDTO.AsicTypeDTO.Type == AsicType.DFLOW)
                    {
                        GetDFlowParametersResponse dflowParametersResponse = MeterCommAdapter.GetDFlowParameters();
                        if (dflowParametersResponse.ResponseStatus == ResponseStatus.Success)
                        {
                            pConfigurationDTO.AsicConfigurationSetDTO = dflowParametersResponse.AsicConfigurationSetDTO;
                            NotifyProgress(pProgressUpdateCallback, dflowParametersResponse.ResponseType);
                            configResponse = dflowParametersResponse;
                        }
                        else
                        {
                            return dflowParametersResponse;
                        }
                    }
                }

            }

            // Returns the response of the last successful read. Callers use only its status and
            // type.
            return configResponse;
        }

        /// <summary>
        /// Sets the configuration data.
        /// </summary>
        /// <param name="pProgressUpdateCallback">The callback to execute after each successful configuration set.</param>
        /// <param name="pConfigurationDTO">The configuration dto.</param>
        /// <returns></returns>
        private MeterResponseBase SetConfigData(ProgressUpdateDelegate pProgressUpdateCallback, ConfigurationDTO pConfigurationDTO)
        {
            MeterResponseBase response;
            GeneralResponse setResponse;

            // The family is queried from the meter before any write, and the Sonata response is
            // kept as the value returned on success.
            var sonataResponse = MeterCommAdapter.GetIsSonataMeter();
            response = sonataResponse as MeterResponseBase;
            if (response.ResponseStatus != ResponseStatus.Success)
            {
                return response;
            }

            var allegroResponse = MeterCommAdapter.GetIsAllegroMeter();
            if (allegroResponse.ResponseStatus != ResponseStatus.Success)
            {
                return allegroResponse;
            }

            bool isSonata = sonataResponse.IsSonataMeter;
            bool isAllegro = allegroResponse.IsAllegroMeter;

            {
                // Every family writes these parts, in this order, starting with calibration. Each
                // write stops the method on failure and reports progress on success.
                setResponse = MeterCommAdapter.SetCalibrationParameters(pConfigurationDTO.CalibrationParametersMCUDTO);
                if (setResponse.ResponseStatus == ResponseStatus.Success)
                {
                    NotifyProgress(pProgressUpdateCallback, setResponse.ResponseType);
                }
                else
                {
                    return setResponse;
                }
            }

            {
                // Writes back the RTC time captured at load time, not the current time.
                setResponse = MeterCommAdapter.SetRTCDataTime(pConfigurationDTO.RTCDateTimeDTO);
                if (setResponse.ResponseStatus == ResponseStatus.Success)
                {
                    NotifyProgress(pProgressUpdateCallback, setResponse.ResponseType);
                }
                else
                {
                    return setResponse;
                }
            }

            {
                setResponse = MeterCommAdapter.SetDisplayProperties(pConfigurationDTO.DisplayPropertiesDTO);
                if (setResponse.ResponseStatus == ResponseStatus.Success)
                {
                    NotifyProgress(pProgressUpdateCallback, setResponse.ResponseType);
                }
                else
                {
                    return setResponse;
                }
            }

            {
                setResponse = MeterCommAdapter.SetCommTimeout(pConfigurationDTO.CommTimeoutDTO);
                if (setResponse.ResponseStatus == ResponseStatus.Success)
                {
                    NotifyProgress(pProgressUpdateCallback, setResponse.ResponseType);
                }
                else
                {
                    return setResponse;
                }
            }

            {
                // The device ID is written fifth, after calibration, RTC time, display properties
                // and comm timeout.
                setResponse = MeterCommAdapter.SetMeterIdInfo(pConfigurationDTO.DeviceIdDTO);
                if (setResponse.ResponseStatus == ResponseStatus.Success)
                {
                    NotifyProgress(pProgressUpdateCallback, setResponse.ResponseType);
                }
                else
                {
                    return setResponse;
                }
            }

            {
                setResponse = MeterCommAdapter.SetFlowAlarms(pConfigurationDTO.FlowAlarmDTO);
                if (setResponse.ResponseStatus == ResponseStatus.Success)
                {
                    NotifyProgress(pProgressUpdateCallback, setResponse.ResponseType);
                }
                else
                {
                    return setResponse;
                }
            }

            {
                setResponse = MeterCommAdapter.SetFlowLimits(pConfigurationDTO.FlowLimitDTO);
                if (setResponse.ResponseStatus == ResponseStatus.Success)
                {
                    NotifyProgress(pProgressUpdateCallback, setResponse.ResponseType);
                }
                else
                {
                    return setResponse;
                }
            }

            {
                setResponse = MeterCommAdapter.SetGeometryMeasurement(pConfigurationDTO.GeometryDTO);
                if (setResponse.ResponseStatus == ResponseStatus.Success)
                {
                    NotifyProgress(pProgressUpdateCallback, setResponse.ResponseType);
                }
                else
                {
                    return setResponse;
                }
            }

            {
                setResponse = MeterCommAdapter.SetSystemTicks(pConfigurationDTO.SystemTicksDTO);
                if (setResponse.ResponseStatus == ResponseStatus.Success)
                {
                    NotifyProgress(pProgressUpdateCallback, setResponse.ResponseType);
                }
                else
                {
                    return setResponse;
                }
            }

            {
                setResponse = MeterCommAdapter.SetAlarmConfig(pConfigurationDTO.AlarmConfigDTO);
                if (setResponse.ResponseStatus == ResponseStatus.Success)
                {
                    NotifyProgress(pProgressUpdateCallback, setResponse.ResponseType);
                }
                else
                {
                    return setResponse;
                }
            }

            {
                setResponse = MeterCommAdapter.SetFlowAlarmDuration(pConfigurationDTO.FlowAlarmDurationDTO);
                if (setResponse.ResponseStatus == ResponseStatus.Success)
                {
                    NotifyProgress(pProgressUpdateCallback, setResponse.ResponseType);
                }
                else
                {
                    return setResponse;
                }
            }

            {
                setResponse = MeterCommAdapter.SetLogParamConfig(pConfigurationDTO.LogParamConfigDTO);
                if (setResponse.ResponseStatus == ResponseStatus.Success)
                {
                    NotifyProgress(pProgressUpdateCallback, setResponse.ResponseType);
                }
                else
                {
                    return setResponse;
                }
            }

            {
                setResponse = MeterCommAdapter.SetCommMode(pConfigurationDTO.CommunicationModeDTO);
                if (setResponse.ResponseStatus == ResponseStatus.Success)
                {
                    NotifyProgress(pProgressUpdateCallback, setResponse.ResponseType);
                }
                else
                {
                    return setResponse;
                }
            }
            // Non-Allegro meters write the encoder, pulse and over-pulse parts that LoadConfigData
            // reads for them.
            if (isAllegro == false)
            {
                {
                    setResponse = MeterCommAdapter.SetEncoderInterface(pConfigurationDTO.EncoderInterfaceDTO);
                    if (setResponse.ResponseStatus == ResponseStatus.Success)
                    {
                        NotifyProgress(pProgressUpdateCallback, setResponse.ResponseType);
                    }
                    else
                    {
                        return setResponse;
                    }

                    // The extended encoder part is written only when present. LoadConfigData fills
                    // it only for Octave meters and Sonata 5.1 or later.
                    if (pConfigurationDTO.EncoderExtInterfaceDTO != null)
                    {
                        setResponse = MeterCommAdapter.SetEncoderExtInterface(pConfigurationDTO.EncoderExtInterfaceDTO);
                        if (setResponse.ResponseStatus == ResponseStatus.Success)
                        {
                            NotifyProgress(pProgressUpdateCallback, setResponse.ResponseType);
                        }
                        else
                        {
                            return setResponse;
                        }
                    }
                }

                {
                    setResponse = MeterCommAdapter.SetPulseParameters(pConfigurationDTO.PulseParametersDTO);
                    if (setResponse.ResponseStatus == ResponseStatus.Success)
                    {
                        NotifyProgress(pProgressUpdateCallback, setResponse.ResponseType);
                    }
                    else
                    {
                        return setResponse;
                    }
                }

                {
                    setResponse = MeterCommAdapter.SetPulseParametersAdv(pConfigurationDTO.PulseParAdvDTO);
                    if (setResponse.ResponseStatus == ResponseStatus.Success)
                    {
                        NotifyProgress(pProgressUpdateCallback, setResponse.ResponseType);
                    }
                    else
                    {
                        return setResponse;
                    }
                }

                {
                    setResponse = MeterCommAdapter.SetAlarmOverPulse(pConfigurationDTO.AlarmOverPulseDTO);
                    if (setResponse.ResponseStatus == ResponseStatus.Success)
                    {
                        NotifyProgress(pProgressUpdateCallback, setResponse.ResponseType);
                    }
                    else
                    {
                        return setResponse;
                    }
                }
            }
            // For Octave meters these writes mirror the Octave-only reads in LoadConfigData, in
            // the same order. None of them is skipped when its DTO is null.
            if (isSonata == false && isAllegro == false)
            {

                setResponse = MeterCommAdapter.SetDFlowParameters(pConfigurationDTO.AsicConfigurationSetDTO);
                if (setResponse.ResponseStatus == ResponseStatus.Success)
                {
                    NotifyProgress(pProgressUpdateCallback, setResponse.ResponseType);
                }
                else
                {
                    return setResponse;
                }

                setResponse = MeterCommAdapter.SetAsicHighLowSetup(pConfigurationDTO.AsicHighLowSetupDTO);
                if (setResponse.ResponseStatus == ResponseStatus.Success)
                {
                    NotifyProgress(pProgressUpdateCallback, setResponse.ResponseType);
                }
                else
                {
                    return setResponse;
                }

                setResponse = MeterCommAdapter.SetDFlowStageTime(pConfigurationDTO.FlowStageTimeDTO);
                if (setResponse.ResponseStatus == ResponseStatus.Success)
                {
                    NotifyProgress(pProgressUpdateCallback, setResponse.ResponseType);
                }
                else
                {
                    return setResponse;
                }

                setResponse = MeterCommAdapter.Set420MParameters(pConfigurationDTO.Q420ParametersDTO);
                if (setResponse.ResponseStatus == ResponseStatus.Success)
                {
                    NotifyProgress(pProgressUpdateCallback, setResponse.ResponseType);
                }
                else
                {
                    return setResponse;
                }

                setResponse = MeterCommAdapter.SetModbusInterface(pConfigurationDTO.ModbusInterfaceDTO);
                if (setResponse.ResponseStatus == ResponseStatus.Success)
                {
                    NotifyProgress(pProgressUpdateCallback, setResponse.ResponseType);
                }
                else
                {
                    return setResponse;
                }

                setResponse = MeterCommAdapter.SetMbusInterface(pConfigurationDTO.MbusInterfaceDTO);
                if (setResponse.ResponseStatus == ResponseStatus.Success)
                {
                    NotifyProgress(pProgressUpdateCallback, setResponse.ResponseType);
                }
                else
                {
                    return setResponse;
                }

                setResponse = MeterCommAdapter.SetMbusAdvancedConfig(pConfigurationDTO.MbusAdvancedCnfgDTO);
                if (setResponse.ResponseStatus == ResponseStatus.Success)
                {
                    NotifyProgress(pProgressUpdateCallback, setResponse.ResponseType);
                }
                else
                {
                    return setResponse;
                }

                setResponse = MeterCommAdapter.SetMbusAlarmOverPulse(pConfigurationDTO.MbusPulseAlarmDTO);
                if (setResponse.ResponseStatus == ResponseStatus.Success)
                {
                    NotifyProgress(pProgressUpdateCallback, setResponse.ResponseType);
                }
                else
                {
                    return setResponse;
                }

                setResponse = MeterCommAdapter.SetDisplayFactor(pConfigurationDTO.DisplayFactorDTO);
                if (setResponse.ResponseStatus == ResponseStatus.Success)
                {
                    NotifyProgress(pProgressUpdateCallback, setResponse.ResponseType);
                }
                else
                {
                    return setResponse;
                }

                setResponse = MeterCommAdapter.SetFlowDisplayFilter(pConfigurationDTO.FlowDisplayFilterDTO);
                if (setResponse.ResponseStatus == ResponseStatus.Success)
                {
                    NotifyProgress(pProgressUpdateCallback, setResponse.ResponseType);
                }
                else
                {
                    return setResponse;
                }

                setResponse = MeterCommAdapter.SetCzBaseConfig(pConfigurationDTO.CzBaseConfigDTO);
                if (setResponse.ResponseStatus == ResponseStatus.Success)
                {
                    NotifyProgress(pProgressUpdateCallback, setResponse.ResponseType);
                }
                else
                {
                    return setResponse;
                }
                setResponse = MeterCommAdapter.SetCzConfig(pConfigurationDTO.CzConfigDTO);
                if (setResponse.ResponseStatus == ResponseStatus.Success)
                {
                    NotifyProgress(pProgressUpdateCallback, setResponse.ResponseType);
                }
                else
                {
                    return setResponse;
                }
                setResponse = MeterCommAdapter.SetPressureConfiguration(pConfigurationDTO.PressureSensorCfgDTO);
                if (setResponse.ResponseStatus == ResponseStatus.Success)
                {
                    NotifyProgress(pProgressUpdateCallback, setResponse.ResponseType);
                }
                else
                {
                    return setResponse;
                }
                setResponse = MeterCommAdapter.SetPulseAndQ420Type(pConfigurationDTO.PulseAnd4_20TypeDTO);
                if (setResponse.ResponseStatus == ResponseStatus.Success)
                {
                    NotifyProgress(pProgressUpdateCallback, setResponse.ResponseType);
                }
                else
                {
                    return setResponse;
                }
                // For an Octave meter with a non-null extended encoder DTO, this is the second
                // write of it, since the encoder block above already wrote it.
                setResponse = MeterCommAdapter.SetEncoderExtInterface(pConfigurationDTO.EncoderExtInterfaceDTO);
                if (setResponse.ResponseStatus == ResponseStatus.Success)
                {
                    NotifyProgress(pProgressUpdateCallback, setResponse.ResponseType);
                }
                else
                {
                    return setResponse;
                }
                setResponse = MeterCommAdapter.SetPipeStandardType(pConfigurationDTO.PipeStandardTypeDTO);
                if (setResponse.ResponseStatus == ResponseStatus.Success)
                {
                    NotifyProgress(pProgressUpdateCallback, setResponse.ResponseType);
                }
                else
                {
                    return setResponse;
                }
            }
            else
            {

                // Sonata and Allegro meters write only the parts that are present, so parts that
                // were never loaded are skipped instead of being sent as null.
                if (pConfigurationDTO.A3GConfigurationDTO != null)
                {
                    setResponse = MeterCommAdapter.Set3GConfiguration(pConfigurationDTO.A3GConfigurationDTO);
                    if (setResponse.ResponseStatus == ResponseStatus.Success)
                    {
                        NotifyProgress(pProgressUpdateCallback, setResponse.ResponseType);
                    }
                    else
                    {
                        return setResponse;
                    }
                }

                if (pConfigurationDTO.A3GAdvCfgDTO != null)
                {
                    setResponse = MeterCommAdapter.Set3GAdvConfiguration(pConfigurationDTO.A3GAdvCfgDTO);
                    if (setResponse.ResponseStatus == ResponseStatus.Success)
                    {
                        NotifyProgress(pProgressUpdateCallback, setResponse.ResponseType);
                    }
                    else
                    {
                        return setResponse;
                    }
                }

                if (pConfigurationDTO.A3GAdv2CfgDTO != null)
                {
                    setResponse = MeterCommAdapter.Set3GAdv2Configuration(pConfigurationDTO.A3GAdv2CfgDTO);
                    if (setResponse.ResponseStatus == ResponseStatus.Success)
                    {
                        NotifyProgress(pProgressUpdateCallback, setResponse.ResponseType);
                    }
                    else
                    {
                        return setResponse;
                    }
                }

                if (pConfigurationDTO.A3GDsParametersDTO != null)
                {
                    setResponse = MeterCommAdapter.Set3GDsParameters(pConfigurationDTO.A3GDsParametersDTO);
                    if (setResponse.ResponseStatus == ResponseStatus.Success)
                    {
                        NotifyProgress(pProgressUpdateCallback, setResponse.ResponseType);
                    }
                    else
                    {
                        return setResponse;
                    }
                }

                // Uses the ASIC type loaded from the meter. ACAM writes registers and advanced
                // config, and DFLOW writes DFlow parameters.
                if (pConfigurationDTO.AsicTypeDTO != null)
                {
                    if (pConfigurationDTO.AsicTypeDTO.Type == AsicType.ACAM)
                    {
                        setResponse = MeterCommAdapter.SetAcamRegisters(pConfigurationDTO.AcamRegistersDTO);
                        if (setResponse.ResponseStatus == ResponseStatus.Success)
                        {
                            NotifyProgress(pProgressUpdateCallback, setResponse.ResponseType);
                        }
                        else
                        {
                            return setResponse;
                        }

                        setResponse = MeterCommAdapter.SetAcamAdvancedConfiguration(pConfigurationDTO.AcamAdvCnfgDTO);
                        if (setResponse.ResponseStatus == ResponseStatus.Success)
                        {
                            NotifyProgress(pProgressUpdateCallback, setResponse.ResponseType);
                        }
                        else
                        {
                            return setResponse;
                        }

                    }
                    else if (pConfigurationDTO.AsicTypeDTO.Type == AsicType.DFLOW)
                    {
                        setResponse = MeterCommAdapter.SetDFlowParameters(pConfigurationDTO.AsicConfigurationSetDTO);
                        if (setResponse.ResponseStatus == ResponseStatus.Success)
                        {
                            NotifyProgress(pProgressUpdateCallback, setResponse.ResponseType);
                        }
                        else
                        {
                            return setResponse;
                        }
                    }
                }

                // LoadConfigData fills this only for Sonata firmware 5.1.58 or later, so older
                // meters skip this write.
                if (pConfigurationDTO.MainHostConfigDTO != null)
                {
                    setResponse = MeterCommAdapter.SetMainHostConfig(pConfigurationDTO.MainHostConfigDTO);
                    if (setResponse.ResponseStatus == ResponseStatus.Success)
                    {
                        NotifyProgress(pProgressUpdateCallback, setResponse.ResponseType);
                    }
                    else
                    {
                        return setResponse;
                    }
                }
            }

            // Allegro configuration is written last, after a three second pause. A failure here is
            // returned like the others.
            if (isAllegro)
            {
                // Blocks this thread for 3 seconds before the Allegro write. This adds to the time
                // the SetMeterData task takes.
                Thread.Sleep(3000);
                setResponse = MeterCommAdapter.SetAllegroConfiguration(pConfigurationDTO.AllegroConfigDTO);
                if (setResponse.ResponseStatus == ResponseStatus.Success)
                {
                    NotifyProgress(pProgressUpdateCallback, setResponse.ResponseType);
                }
                else
                {
                    return setResponse;
                }
            }

            // This returns the Sonata family check response. That check already passed, so a
            // method that reaches here after every write succeeded reports Success.
            return response;
        }

        /// <summary>
        /// Executes the callback.
        /// </summary>
        /// <param name="pProgressUpdateDelegate">The callback to execute</param>
        /// <param name="response">The response status code.</param>
        private void NotifyProgress(ProgressUpdateDelegate pProgressUpdateDelegate, MeterCommandType response)
        {
            // Every progress report goes through here, so a null delegate simply means no reports.
            if (pProgressUpdateDelegate != null)
            {
                pProgressUpdateDelegate.Invoke(response);
            }
        }

        /// <summary>
        /// Turns on or off Events Mode
        /// </summary>
        /// <param name="pEventModeOn">if set to <c>true</c> turn on Event Mode otherwise off</param>
        /// <param name="force">if set to <c>true</c> force switch mode</param>
        /// <returns>
        /// The communication response
        /// </returns>
        private GeneralResponse ToggleEventMode(bool pEventModeOn, bool force)
        {
            // Starts as Success, so a request that needs no command returns Success without
            // contacting the meter.
            GeneralResponse response = new GeneralResponse(MeterCommandType.SetEventsMode, ResponseStatus.Success);
            // Force sends the command whatever the stored state. Otherwise a command is sent only
            // when the request differs from m_eventModeOn. Example: stored on and request on sends
            // nothing. Stored on and request off sends the off command.
            if (force)
            {
                response = MeterCommAdapter.SetEventsMode(pEventModeOn);
            }
            else
            {
                // State change needed? 

                if (!m_eventModeOn && !pEventModeOn)
                {
                    // currently off and keep being off, do nothing

                }
                else if (m_eventModeOn && pEventModeOn)
                {
                    // currently on and keep being on, do nothing

                }
                else if (m_eventModeOn)
                {
                    // currently on, switch to off

                    response = MeterCommAdapter.SetEventsMode(pEventModeOn);
                }
                else if (!m_eventModeOn)
                {
                    // currently off, switch to on

                    response = MeterCommAdapter.SetEventsMode(pEventModeOn);
                }
            }

            // Successful state change?

            if (response.ResponseStatus == ResponseStatus.Success)
            {
                // Save state

                m_eventModeOn = pEventModeOn;
                // The stored state and timer change only on Success, so a rejected command leaves
                // both as they were.
                m_lcdUpdateTimer.Enabled = m_eventModeOn;
            }

            return response;
        }

        /// <summary>
        /// Turns on or off MSIMode
        /// </summary>
        /// <param name="pMSIModeOn">if set to <c>true</c> turn on MSI Mode otherwise off</param>
        /// <returns>
        /// The communication response
        /// </returns>
        public MeterResponseBase ToggleMSIMode(bool pMSIModeOn)
        {
            // Public, and it returns a response instead of throwing. This lets the rollback paths
            // call it without guarding against exceptions.
            try
            {
                return pMSIModeOn ? MeterCommAdapter.StartMSIMode() : MeterCommAdapter.StopMSIMode();
            }
            catch (Exception ex)
            {
                OnException(ex);
                // On an exception the response type names the command that was attempted, either
                // StartMSIMode or StopMSIMode.
                return new GeneralResponse(pMSIModeOn ? MeterCommandType.StartMSIMode : MeterCommandType.StopMSIMode, ResponseStatus.Failure);
            }
        }

        /// <summary>
        /// Defines the connection.
        /// </summary>
        /// <param name="pConnectionConfiguration"></param>
        /// <returns>The generalResponse status</returns>
        private GeneralResponse DefineConnection(ConnectionConfiguration pConnectionConfiguration)
        {
            // A COM port protocol uses port, retries and baud rate. Any other protocol value is
            // treated as NFC and uses the serial number. Both pass the configuration's mode.
            if (pConnectionConfiguration.Protocol == ProtocolType.COMPort)
            {
                return MeterCommAdapter.DefineConnection(pConnectionConfiguration.Port, pConnectionConfiguration.Retries, pConnectionConfiguration.Baudrate, pConnectionConfiguration.Mode);
            }
            else
            {
                return MeterCommAdapter.DefineNFCConnection(pConnectionConfiguration.NFCSerialNumber, pConnectionConfiguration.Mode);
            }
        }
        /// <summary>
        /// Unlike most public operations, this runs synchronously on the caller's thread, with no
        /// exception handling. Adapter exceptions reach the caller.
        /// </summary>
        public GeneralResponse SetTestMode(byte state)
        {
            return MeterCommAdapter.SetTestMode(new TestModeDTO() { State = state });
        }

        /// <summary>
        /// Returns the adapter's typed response directly on the caller's thread.
        /// </summary>
        public GetTestModeResponse GetTestMode()
        {
            return MeterCommAdapter.GetTestMode();
        }
        #endregion Helper Methods
    }
}

using System.Collections.Generic;
using System.Threading;
using Octave.Communication.Configuration;
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.Communication.Service.DataObjects;
using Octave.Communication.Service.Delegates;
using Octave.Communication.Service.Operations;
using Octave.Communication.Service.Operations.Delegates;
using OctaveCommAdapter = Octave.Communication.OctaveComm.Adapter;


namespace Octave.Communication.Service {
    /// <summary>
    /// Provides meter communication services to the application 
    /// </summary>
    public interface IMeterCommService {
        /// <summary>
        /// Executes testUser authentication
        /// </summary>
        /// <param name="roles">Required user privilege</param>
        /// <param name="pConnectionConfiguration">Connection configuration detail</param>
        /// <param name="pOperationCompletionDelegate">Completion callback</param>
        /// <remarks>Intended for single operation authentications, don't use as part on a longer operation e.g. meter load, firmware update, etc.</remarks>
        void AuthenticateTestUser(List<string> roles, ConnectionConfiguration pConnectionConfiguration, AuthenticateUserDelegate pOperationCompletionDelegate);

        /// <summary>
        /// Executes user authentication
        /// </summary>
        /// <param name="roles">Required user privilege</param>
        /// <param name="pConnectionConfiguration">Connection configuration detail</param>
        /// <param name="pOperationCompletionDelegate">Completion callback</param>
        /// <param name="autoDisconnect">should we do automatic disconnecton after the operation is completed</param>
        /// <remarks>Intended for single operation authentications, don't use as part on a longer operation e.g. meter load, firmware update, etc.</remarks>
        void AuthenticateUser(List<string> roles, ConnectionConfiguration pConnectionConfiguration, AuthenticateUserDelegate pOperationCompletionDelegate, bool autoDisconnect = true);

        /// <summary>
        /// Connects to the meter and reads meter data
        /// </summary>
        /// <param name="pConnectionConfiguration">Connection configuration detail</param>
        /// <param name="pProgressUpdateCallback">A callback that is called in progress update</param>
        /// <param name="pLoadMeterDataCompletionCallback">A callback to execute at load completion</param>
        /// <param name="pReceivedEventCallbackDelegate">A callback that executes when meter event is received</param>
        void ConnectAndAcquireMeterData(ConnectionConfiguration pConnectionConfiguration, ProgressUpdateDelegate pProgressUpdateCallback, LoadMeterDataCompletionDelegate pLoadMeterDataCompletionCallback, OctaveCommAdapter.Delegates.ReceivedEventCallbackDelegate pReceivedEventCallbackDelegate);

        /// <summary>
        /// Sets requested date on meter
        /// </summary>
        /// <param name="pConfigurationDTO">Configuration data transfer object</param>
        /// <param name="pFunctionsDTO">Functions data transfer object</param>
        /// <param name="pProgressUpdateCallback">A callback that is executed during progress</param>
        /// <param name="pGeneralOperationCompletionDelegate">A callback to execute at load completion</param>
        void SetMeterData(ConfigurationDTO pConfigurationDTO, FunctionsDTO pFunctionsDTO, ProgressUpdateDelegate pProgressUpdateCallback, GeneralOperationCompletionDelegate pGeneralOperationCompletionDelegate);

        /// <summary>
        /// Disconnects from the meter
        /// </summary>
        /// <param name="pOperationCompletionDelegate">A callback that is executed when the disconnect procedure completed</param>
        void Disconnect(GeneralOperationCompletionDelegate pOperationCompletionDelegate);

        /// <summary>
        /// Checks if currentlyu connected
        /// </summary>
        /// <returns>if connected returns true. False otherwise</returns>
        bool IsConnected();

        /// <summary>
        /// Retrieves the volume totalizer
        /// </summary>
        /// <param name="pSingleOperationCompletedDelegate"></param>
        void GetVolumeTotalizer(SingleOperationCompletedDelegate pSingleOperationCompletedDelegate);

        /// <summary>
        /// Retrieves the volume totalizer backup
        /// </summary>
        /// <param name="pSingleOperationCompletedDelegate"></param>
        void GetVolumeTotalizerBackup(SingleOperationCompletedDelegate pSingleOperationCompletedDelegate);

        /// <summary>
        /// Resets the volume of the meter
        /// </summary>
        /// <param name="pCompletedDelegate">A delegate to call after operation was completed</param>
        void ResetVolume(SingleOperationCompletedDelegate pCompletedDelegate);

        /// <summary>
        /// Resets the accumulator counter of the meter
        /// </summary>
        /// <param name="pCompletedDelegate">A delegate to call after operation was completed</param>
        void ResetAccumulatorCounter(SingleOperationCompletedDelegate pCompletedDelegate);

        /// <summary>
        /// Restores factory settings
        /// </summary>
        /// <param name="pProgressUpdateCallback">a callback for progress</param>
        /// <param name="pLoadMeterDataCompletionCallback">a callback for final reading</param>
        void RestoreFactorySettings(ProgressUpdateDelegate pProgressUpdateCallback, LoadMeterDataCompletionDelegate pLoadMeterDataCompletionCallback);

        /// <summary>
        /// Saves factory settings
        /// </summary>
        /// <param name="pCompletedDelegate">a callback for completion</param>
        void SaveFactorySettings(SingleOperationCompletedDelegate pCompletedDelegate);

        /// <summary>
        /// Restores distributer config file
        /// </summary>
        /// <param name="pProgressUpdateCallback"></param>
        /// <param name="pLoadMeterDataCompletionCallback"></param>
        void RestoreDistributor(ProgressUpdateDelegate pProgressUpdateCallback, LoadMeterDataCompletionDelegate pLoadMeterDataCompletionCallback);

        /// <summary>
        /// Saves distributer config file
        /// </summary>
        /// <param name="pCompletedDelegate">a callback for completion</param>
        void SaveDistributor(SingleOperationCompletedDelegate pCompletedDelegate);

        /// <summary>
        /// Sets LCD workmode
        /// </summary>
        /// <param name="pLCDWorkModeDTO">LCD data transfer object</param>
        /// <param name="pCompletedDelegate">a callback for completion</param>
        void SetLCDWorkMode(LCDWorkModeDTO pLCDWorkModeDTO, SingleOperationCompletedDelegate pCompletedDelegate);

        /// <summary>
        /// Sets events mode workmode
        /// </summary>
        /// <param name="pModeDTO">Events mode data transfer object</param>
        /// <param name="pCompletedDelegate">a callback for completion</param>
        void SetEventsMode(EventsOnOffDTO pModeDTO, SingleOperationCompletedDelegate pCompletedDelegate);

        /// <summary>
        /// Clears meter stored logs
        /// </summary>
        /// <param name="pCompletedDelegate">a callback for completion</param>
        void ClearMeterLogs(SingleOperationCompletedDelegate pCompletedDelegate);

        /// <summary>
        /// Performs accelerometer calibration
        /// </summary>
        /// <param name="pCompletedDelegate">a callback for completion</param>
        void DoAccelerometerCalibration(SingleOperationCompletedDelegate pCompletedDelegate);

        /// <summary>
        /// Retrieves accelerometer parameters
        /// </summary>
        /// <param name="pCompletedDelegate">a callback for completion</param>
        void GetAccelerometerParameters(SingleOperationCompletedDelegate pCompletedDelegate);

        /// <summary>
        /// Resets all active alarms
        /// </summary>
        /// <param name="pCompletionDelegate">A callback for completion</param>
        void ResetAlarms(SingleOperationCompletedDelegate pCompletionDelegate);

        /// <summary>
        /// Resets specified alarm
        /// </summary>
        /// <param name="pResetParams">A data transfer object to describe the specific alarms that are required to reset</param>
        /// <param name="pCompletionDelegate">A callback for completion</param>
        void ResetSpecificAlarms(ResetSpecificAlarmDTO pResetParams, SingleOperationCompletedDelegate pCompletionDelegate);

        /// <summary>
        /// Gets Octave Lcd Update
        /// </summary>
        /// <param name="pCompletionDelegate">A callback for completion</param>
        void GetOctaveLCDUpdate(SingleOperationCompletedDelegate pCompletionDelegate);

        /// <summary>
        /// Gets Sonata Lcd Update
        /// </summary>
        /// <param name="pCompletionDelegate">A callback for completion</param>
        void GetSonataLCDUpdate(SingleOperationCompletedDelegate pCompletionDelegate);
        /// <summary>
        /// Gets Pressure Value
        /// </summary>
        /// <param name="pCompletionDelegate">A callback for completion</param>
        void GetPressureValue(SingleOperationCompletedDelegate pCompletionDelegate);

        /// <summary>
        /// Performs stage 2 calibration
        /// </summary>
        /// <param name="pCompletionDelegate">A callback for completion</param>
        void Stage2Calibration(SingleOperationCompletedDelegate pCompletionDelegate);

        /// <summary>
        /// Sets Dflow stage time for sonata xl
        /// </summary>
        /// <param name="dflowStageTime"></param>
        /// <param name="pCompletionDelegate">A callback for completion</param>
        void SetDflowStageTime(ushort dflowStageTime, SingleOperationCompletedDelegate pCompletionDelegate);

        /// <summary>
        /// Gets Acam Register
        /// </summary>
        /// <param name="pAcamTestRegsDTO">AcamTestRegs data transfer object</param>
        /// <param name="pCompletionDelegate">A callback for completion</param>
        void GetAcamRegister(AcamTestRegsDTO pAcamTestRegsDTO, SingleOperationCompletedDelegate pCompletionDelegate);

        /// <summary>
        /// Sets Acam Register
        /// </summary>
        /// <param name="pAcamTestRegsDTO">AcamTestRegs data transfer object</param>
        /// <param name="pCompletionDelegate">A callback for completion</param>
        void SetAcamRegister(AcamTestRegsDTO pAcamTestRegsDTO, SingleOperationCompletedDelegate pCompletionDelegate);

        /// <summary>
        /// Connects to the meter in service mode and reads meter debug data
        /// </summary>
        /// <param name="pConnectionConfiguration">Connection configuration detail</param>
        /// <param name="pProgressUpdateCallback">A callback that is called in progress update</param>
        /// <param name="pCompletedDelegate">A callback for completion</param>
        void ReadDebugParameters(ConnectionConfiguration pConnectionConfiguration, ProgressUpdateDelegate pProgressUpdateCallback, ReadDebugParamsCompletionDelegate pCompletedDelegate);

        /// <summary>
        /// Connects to the meter and reads meter backup data
        /// </summary>
        /// <param name="pConnectionConfiguration">Connection configuration detail</param>
        /// <param name="pProgressUpdateCallback">A callback that is called in progress update</param>
        /// <param name="pLoadMeterDataCompletionCallback">A callback for completed</param>
        /// <param name="cancelToken">A cancel token</param>
        void ReadBackupParameters(ConnectionConfiguration pConnectionConfiguration, ProgressUpdateDelegate pProgressUpdateCallback, LoadMeterDataCompletionDelegate pLoadMeterDataCompletionCallback,CancellationToken cancelToken);

        /// <summary>
        /// Executes a specified operation asynchronously
        /// </summary>
        /// <param name="pOperation">Operation context</param>
        /// <param name="pOperationCompletionDelegate">Completion Callback</param>
        void ExecuteOperationAsync(OperationBase pOperation, OperationCompletionDelegate pOperationCompletionDelegate = null);

        /// <summary>
        /// Sets Test Mode on meter
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        GeneralResponse SetTestMode(byte state);


        /// <summary>
        /// Get test mode on meter
        /// </summary>
        /// <returns></returns>
        GetTestModeResponse GetTestMode();

        /// <summary>
        /// Toggles MSI mode
        /// </summary>
        /// <param name="pMSIModeOn"></param>
        /// <returns>meter response</returns>
        MeterResponseBase ToggleMSIMode(bool pMSIModeOn);
    }
}

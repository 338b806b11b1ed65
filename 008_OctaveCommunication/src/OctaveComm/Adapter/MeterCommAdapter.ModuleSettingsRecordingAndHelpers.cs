/*
 * Exposes the meter adapter's setter, recording and helper operations, each one a lock-guarded
 * call into Wrapper.OctaveCommWrapper for the device held in m_deviceId. Setters convert the
 * caller's DTO with ToStruct and pass that struct by ref to the wrapper. They then record the
 * command through LogDeviceCommand and return the integer result, mapped by ConvertResponseStatus,
 * in a GeneralResponse tagged with a MeterCommandType. The one getter runs the same path in
 * reverse, turning the filled struct back into a DTO, while recording calls pass plain values and
 * skip command logging. Any exception is logged by OnException and becomes a Failure response
 * instead of propagating.
 */
using System;
using System.Reflection;
using ZendeBex.Log;
using log4net;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.DataTypes.Sonata;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.Infra;

namespace Octave.Communication.OctaveComm.Adapter
{
    internal partial class MeterCommAdapter
    {
        /// <summary>
        /// Logger named after the declaring type found through reflection; being static, one logger
        /// serves every instance of the class.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Static, so this lock is shared by all MeterCommAdapter instances: device calls from
        /// every adapter in the process run one at a time, not just calls on the same instance.
        /// </summary>
        private static readonly object SyncObject = new object();

        /// <summary>
        /// Device handle passed to every wrapper call in this file; it starts at -1 and nothing in
        /// this file assigns it.
        /// </summary>
        private int m_deviceId = -1;

        #region Set

        /// <summary>
        /// Sends the 3G Adv2 configuration and reports the mapped wrapper status tagged
        /// A3GAdv2Configuration.
        /// </summary>
        public GeneralResponse Set3GAdv2Configuration(A3GAdv2CfgDTO pA3GAdv2CfgDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    // Conversion sits inside the try, so a failure while building the struct also
                    // ends as a Failure response.
                    var param = pA3GAdv2CfgDTO.ToStruct();

                    // Passed by ref so the wrapper works on this struct itself; logging comes
                    // after the call and so records the struct as it stands once the wrapper
                    // returns.
                    var responseCode = Wrapper.OctaveCommWrapper.Set3GAdv2ConfigParams(m_deviceId, ref param);

                    // ConvertResponseStatus is pure, so calling it here and again for the response
                    // gives the same value; e.g. a code not defined in ResponseStatus is both
                    // logged and returned as Failure.
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SET_3G_ADV2_PARAM, pA3GAdv2CfgDTO, param, ConvertResponseStatus(responseCode).ToString());

                    return new GeneralResponse(MeterCommandType.A3GAdv2Configuration, ConvertResponseStatus(responseCode));
                }
                catch (Exception exception)
                {
                    // OnException only logs and does not rethrow, so the caller receives a
                    // response object rather than an exception.
                    OnException(exception);
                    return BuildGeneralFailedResponse(MeterCommandType.A3GAdv2Configuration);
                }
            }
        }
        
        /// <summary>
        /// Same convert, call, log and wrap sequence for the 3G DS parameters, using
        /// Set3GDSConfigParams and tagged A3GDsParameters.
        /// </summary>
        public GeneralResponse Set3GDsParameters(A3GDsParametersDTO pA3GDsParametersDTO)

        {
            lock (SyncObject)
            {
                try
                {
                    var param = pA3GDsParametersDTO.ToStruct();

                    var responseCode = Wrapper.OctaveCommWrapper.Set3GDSConfigParams(m_deviceId, ref param);

                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SET_DS_CONFIG, pA3GDsParametersDTO, param, ConvertResponseStatus(responseCode).ToString());

                    return new GeneralResponse(MeterCommandType.A3GDsParameters, ConvertResponseStatus(responseCode));
                }
                catch (Exception exception)
                {
                    OnException(exception);
                    return BuildGeneralFailedResponse(MeterCommandType.A3GDsParameters);
                }
            }
        }

        /// <summary>
        /// Sets the Sonata LCD type through SetSonataLcdType; the status comes back tagged
        /// SonataLCDType, or as Failure if anything throws.
        /// </summary>
        public GeneralResponse SetSonataLCDType(LCDTypeDTO pLCDTypeDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    var param = pLCDTypeDTO.ToStruct();

                    var responseCode = Wrapper.OctaveCommWrapper.SetSonataLcdType(m_deviceId, ref param);

                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SET_LCD_TYPE, pLCDTypeDTO, param, ConvertResponseStatus(responseCode).ToString());

                    return new GeneralResponse(MeterCommandType.SonataLCDType, ConvertResponseStatus(responseCode));
                }
                catch (Exception exception)
                {
                    OnException(exception);
                    return BuildGeneralFailedResponse(MeterCommandType.SonataLCDType);
                }
            }
        }

        /// <summary>
        /// Writes the ASIC high/low setup; the struct is logged under MSI_ASIC_SET_HIGH_LOW_SETUP
        /// after the wrapper has had it by ref.
        /// </summary>
        public GeneralResponse SetAsicHighLowSetup(AsicHighLowSetupDTO pHighLowSetup)
        {
            lock (SyncObject)
            {
                try
                {
                    var param = pHighLowSetup.ToStruct();

                    var responseCode = Wrapper.OctaveCommWrapper.SetAsicHighLowSetup(m_deviceId, ref param);

                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_ASIC_SET_HIGH_LOW_SETUP, pHighLowSetup, param, ConvertResponseStatus(responseCode).ToString());

                    return new GeneralResponse(MeterCommandType.AsicHighLowSetup, ConvertResponseStatus(responseCode));
                }
                catch (Exception exception)
                {
                    OnException(exception);
                    return BuildGeneralFailedResponse(MeterCommandType.AsicHighLowSetup);
                }
            }
        }

        /// <summary>
        /// Applies the flow display filter; the returned GeneralResponse carries FlowDisplayFilter
        /// so callers can match it to the request.
        /// </summary>
        public GeneralResponse SetFlowDisplayFilter(FlowDisplayFilterDTO pFlowDisplayFilter)
        {
            lock (SyncObject)
            {
                try
                {
                    var param = pFlowDisplayFilter.ToStruct();

                    var responseCode = Wrapper.OctaveCommWrapper.SetFlowDisplayFilter(m_deviceId, ref param);

                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SET_FLOW_DISP_FILTER, pFlowDisplayFilter, param, ConvertResponseStatus(responseCode).ToString());

                    return new GeneralResponse(MeterCommandType.FlowDisplayFilter, ConvertResponseStatus(responseCode));
                }
                catch (Exception exception)
                {
                    OnException(exception);
                    return BuildGeneralFailedResponse(MeterCommandType.FlowDisplayFilter);
                }
            }
        }

        /// <summary>
        /// Pushes the pressure sensor configuration via SetPressureSensorConfig; the response type
        /// is PressureSensorCfg, which differs from the method name.
        /// </summary>
        public GeneralResponse SetPressureConfiguration(PressureSensorCfgDTO pPressureSensorCfgDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    var param = pPressureSensorCfgDTO.ToStruct();

                    var responseCode = Wrapper.OctaveCommWrapper.SetPressureSensorConfig(m_deviceId, ref param);

                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SET_PRESSURE_CONFIG, pPressureSensorCfgDTO, param, ConvertResponseStatus(responseCode).ToString());

                    return new GeneralResponse(MeterCommandType.PressureSensorCfg, ConvertResponseStatus(responseCode));
                }
                catch (Exception exception)
                {
                    OnException(exception);
                    return BuildGeneralFailedResponse(MeterCommandType.PressureSensorCfg);
                }
            }
        }

        /// <summary>
        /// Sends the Wmbus configuration through SetWMbusConfig and logs it under
        /// MSI_WMBUS_SET_CONFIG; the result is tagged WmbusConfig.
        /// </summary>
        public GeneralResponse SetWmbusConfiguration(WmbusCfgDTO pWmbusCfgDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    var param = pWmbusCfgDTO.ToStruct();
                    var responseCode = Wrapper.OctaveCommWrapper.SetWMbusConfig(m_deviceId, ref param);

                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_WMBUS_SET_CONFIG, pWmbusCfgDTO, param, ConvertResponseStatus(responseCode).ToString());

                    return new GeneralResponse(MeterCommandType.WmbusConfig, ConvertResponseStatus(responseCode));
                }
                catch (Exception exception)
                {
                    OnException(exception);
                    return BuildGeneralFailedResponse(MeterCommandType.WmbusConfig);
                }
            }
        }

        /// <summary>
        /// Sets test mode; the code the wrapper returns passes through ConvertResponseStatus before
        /// being tagged TestMode.
        /// </summary>
        public GeneralResponse SetTestMode(TestModeDTO pTestModeDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    var param = pTestModeDTO.ToStruct();
                    var responseCode = Wrapper.OctaveCommWrapper.SetTestMode(m_deviceId, ref param);

                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SET_TEST_MODE, pTestModeDTO, param, ConvertResponseStatus(responseCode).ToString());

                    return new GeneralResponse(MeterCommandType.TestMode, ConvertResponseStatus(responseCode));
                }
                catch (Exception exception)
                {
                    OnException(exception);
                    return BuildGeneralFailedResponse(MeterCommandType.TestMode);
                }
            }
        }
        
        /// <summary>
        /// Sends advanced pulse parameters via SetPulseAdvancedParameters, logged as
        /// MSI_SETPULSEPAR_ADV and tagged PulseParametersAdv.
        /// </summary>
        public GeneralResponse SetPulseParametersAdv(PulseParAdvDTO pPulseParAdvDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    var param = pPulseParAdvDTO.ToStruct();
                    var responseCode = Wrapper.OctaveCommWrapper.SetPulseAdvancedParameters(m_deviceId, ref param);

                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SETPULSEPAR_ADV, pPulseParAdvDTO, param, ConvertResponseStatus(responseCode).ToString());
                    return new GeneralResponse(MeterCommandType.PulseParametersAdv, ConvertResponseStatus(responseCode));
                }
                catch (Exception exception)
                {
                    OnException(exception);
                    return BuildGeneralFailedResponse(MeterCommandType.PulseParametersAdv);
                }
            }
        }
        
        /// <summary>
        /// Sets the ACAM register block via SetACAMRegisters with an AcamRegistersDTO; compare
        /// SetAcamRegister below, which goes through WriteACAMRegister with an AcamTestRegsDTO
        /// instead.
        /// </summary>
        public GeneralResponse SetAcamRegisters(AcamRegistersDTO pAcamRegistersDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    var param = pAcamRegistersDTO.ToStruct();
                    var responseCode = Wrapper.OctaveCommWrapper.SetACAMRegisters(m_deviceId, ref param);

                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SET_ACAM_REGISTERS, pAcamRegistersDTO, param, ConvertResponseStatus(responseCode).ToString());

                    return new GeneralResponse(MeterCommandType.AcamRegisters, ConvertResponseStatus(responseCode));
                }
                catch (Exception exception)
                {
                    OnException(exception);
                    return BuildGeneralFailedResponse(MeterCommandType.AcamRegisters);
                }
            }
        }

        /// <summary>
        /// Sends the ACAM advanced configuration through SetACAMAdvanceConfig; the response is
        /// tagged AcamAdvConfig, the same type GetAcamAdvConfigResponse reports.
        /// </summary>
        public GeneralResponse SetAcamAdvancedConfiguration(AcamAdvCnfgDTO pAcamAdvDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    var param = pAcamAdvDTO.ToStruct();
                    var responseCode = Wrapper.OctaveCommWrapper.SetACAMAdvanceConfig(m_deviceId, ref param);

                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SET_ACAM_ADV_CNG, pAcamAdvDTO, param, ConvertResponseStatus(responseCode).ToString());

                    return new GeneralResponse(MeterCommandType.AcamAdvConfig, ConvertResponseStatus(responseCode));
                }
                catch (Exception exception)
                {
                    OnException(exception);
                    return BuildGeneralFailedResponse(MeterCommandType.AcamAdvConfig);
                }
            }
        }

        /// <summary>
        /// Although its name is close to SetAcamRegisters, this uses WriteACAMRegister and an
        /// AcamTestRegsDTO, and its response is tagged AcamTestRegister.
        /// </summary>
        public GeneralResponse SetAcamRegister(AcamTestRegsDTO pAcamTestRegsDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    var param = pAcamTestRegsDTO.ToStruct();
                    var responseCode = Wrapper.OctaveCommWrapper.WriteACAMRegister(m_deviceId, ref param);

                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_ACAM_WRITE_SPECIFIC_REGISTER, pAcamTestRegsDTO, param, ConvertResponseStatus(responseCode).ToString());

                    return new GeneralResponse(MeterCommandType.AcamTestRegister, ConvertResponseStatus(responseCode));
                }
                catch (Exception exception)
                {
                    OnException(exception);
                    return BuildGeneralFailedResponse(MeterCommandType.AcamTestRegister);
                }
            }
        }

        /// <summary>
        /// The method name, log id and response tag spell this setting differently:
        /// SetPulseAndQ420Type, MSI_PULSE_AND_4_20mA_SET_DATA and PulseAndQ420M.
        /// </summary>
        public GeneralResponse SetPulseAndQ420Type(PulseAnd4_20TypeDTO pPulseAnd4_20TypeDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    var param = pPulseAnd4_20TypeDTO.ToStruct();
                    var responseCode = Wrapper.OctaveCommWrapper.SetPulseAnd4_20Type(m_deviceId, ref param);

                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_PULSE_AND_4_20mA_SET_DATA, pPulseAnd4_20TypeDTO, param, ConvertResponseStatus(responseCode).ToString());

                    return new GeneralResponse(MeterCommandType.PulseAndQ420M, ConvertResponseStatus(responseCode));
                }
                catch (Exception exception)
                {
                    OnException(exception);
                    return BuildGeneralFailedResponse(MeterCommandType.PulseAndQ420M);
                }
            }
        }

        /// <summary>
        /// Sets the extended encoder interface via SetExtendedEncoderInterface, logged under
        /// MSI_SET_GUI_NEW_ENCODER_INTERFACE and tagged EncoderExtConfig.
        /// </summary>
        public GeneralResponse SetEncoderExtInterface(EncoderExtInterfaceDTO pEncoderExtInterfaceDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    var param = pEncoderExtInterfaceDTO.ToStruct();
                    var responseCode = Wrapper.OctaveCommWrapper.SetExtendedEncoderInterface(m_deviceId, ref param);

                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SET_GUI_NEW_ENCODER_INTERFACE, pEncoderExtInterfaceDTO, param, ConvertResponseStatus(responseCode).ToString());
                    
                    return new GeneralResponse(MeterCommandType.EncoderExtConfig, ConvertResponseStatus(responseCode));
                }
                catch (Exception exception)
                {
                    OnException(exception);
                    return BuildGeneralFailedResponse(MeterCommandType.EncoderExtConfig);
                }
            }
        }

        /// <summary>
        /// Sets the pipe standard type; as with every setter here, a thrown exception yields
        /// PipeStandardType with Failure rather than reaching the caller.
        /// </summary>
        public GeneralResponse SetPipeStandardType(PipeStandardTypeDTO pPipeStandardTypeDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    var param = pPipeStandardTypeDTO.ToStruct();
                    var responseCode = Wrapper.OctaveCommWrapper.SetPipeStandardType(m_deviceId, ref param);

                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SET_GUI_PIPE_STD_TYPE, pPipeStandardTypeDTO, param, ConvertResponseStatus(responseCode).ToString());

                    return new GeneralResponse(MeterCommandType.PipeStandardType, ConvertResponseStatus(responseCode));
                }
                catch (Exception exception)
                {
                    OnException(exception);
                    return BuildGeneralFailedResponse(MeterCommandType.PipeStandardType);
                }
            }
        }

        /// <summary>
        /// Sends the Allegro configuration through SetAllegroConfig; the result is tagged
        /// AllegroConfig, the same type GetAllegroConfigResponse reports.
        /// </summary>
        public GeneralResponse SetAllegroConfiguration(AllegroConfigDTO allegroConfigDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    var param = allegroConfigDTO.ToStruct();
                    var responseCode = Wrapper.OctaveCommWrapper.SetAllegroConfig(m_deviceId, ref param);

                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_ALLEGRO_SET_DATA, allegroConfigDTO, param, ConvertResponseStatus(responseCode).ToString());

                    return new GeneralResponse(MeterCommandType.AllegroConfig, ConvertResponseStatus(responseCode));
                }
                catch (Exception exception)
                {
                    OnException(exception);
                    return BuildGeneralFailedResponse(MeterCommandType.AllegroConfig);
                }
            }
        }

        /// <summary>
        /// Sets the main host configuration via SetMainHostConfig and returns the mapped status
        /// tagged MainHostConfig.
        /// </summary>
        public GeneralResponse SetMainHostConfig(MainHostConfigDTO pMainHostConfigDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    var param = pMainHostConfigDTO.ToStruct();
                    var responseCode = Wrapper.OctaveCommWrapper.SetMainHostConfig(m_deviceId, ref param);

                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SET_MAIN_HOST_CONFIG, pMainHostConfigDTO, param, ConvertResponseStatus(responseCode).ToString());

                    return new GeneralResponse(MeterCommandType.MainHostConfig, ConvertResponseStatus(responseCode));
                }
                catch (Exception exception)
                {
                    OnException(exception);
                    return BuildGeneralFailedResponse(MeterCommandType.MainHostConfig);
                }
            }
        }


        /// <summary>
        /// Reads the display flow timing: a default FLOW_DISPLAY_TIMING is handed by ref to the
        /// wrapper to fill, then converted back with FlowDisplayTimingDTO.From.
        /// </summary>
        public GetDisplayFlowTimingParamResponse GetDisplayFlowTimingParam()
        {
            lock (SyncObject)
            {
                try
                {
                    // Starts as the struct's default value; any field the wrapper does not write
                    // stays at that default.
                    Wrapper.Structs.FLOW_DISPLAY_TIMING param = new Wrapper.Structs.FLOW_DISPLAY_TIMING();

                    var responseCode = Wrapper.OctaveCommWrapper.GetDisplayFlowTimingParam(m_deviceId, ref param);
                  
                    var responseStatus = ConvertResponseStatus(responseCode);

                    // Built whatever the status, so on a non-success code the DTO reflects the
                    // struct's contents after the call, and callers should check ResponseStatus
                    // first.
                    var flowDisplayTiming = FlowDisplayTimingDTO.From(param);

                    // Logged in the read direction: the raw struct first, then the DTO made from
                    // it.
                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_GET_DISPLAY_FLOW_TIMING_PARAM, param, flowDisplayTiming, ConvertResponseStatus(responseCode).ToString());

                    return new GetDisplayFlowTimingParamResponse()
                    {
                        FlowDisplayTimingDTO = flowDisplayTiming,
                        ResponseStatus = responseStatus
                    };
                }
                catch (Exception exception)
                {
                    // On an exception only ResponseStatus is set, to Failure; FlowDisplayTimingDTO
                    // keeps its default value.
                    OnException(exception);
                    return new GetDisplayFlowTimingParamResponse()
                    {
                        ResponseStatus = ResponseStatus.Failure
                    };
                }
            }
        }

        /// <summary>
        /// Writes the display flow timing; unlike the other setters, the log call receives the
        /// struct and status but not the DTO.
        /// </summary>
        public GeneralResponse SetDisplayFlowTimingParam(FlowDisplayTimingDTO pFlowDisplayTimingDTO)
        {
            lock (SyncObject)
            {
                try
                {
                    var param = pFlowDisplayTimingDTO.ToStruct();

                    var responseCode = Wrapper.OctaveCommWrapper.SetDisplayFlowTimingParam(m_deviceId, ref param);

                    LogDeviceCommand(OCTAVE_COMMANDS.MSI_SET_DISPLAY_FLOW_TIMING_PARAM, param, ConvertResponseStatus(responseCode).ToString());

                    return new GeneralResponse(MeterCommandType.FlowTimingParam, ConvertResponseStatus(responseCode));
                }
                catch (Exception exception)
                {
                    OnException(exception);
                    return BuildGeneralFailedResponse(MeterCommandType.FlowTimingParam);
                }
            }
        }

        /// <summary>
        /// Starts recording with a mask and an interval, both passed straight to the wrapper with
        /// no range checks here; no command log entry is written.
        /// </summary>
        public GeneralResponse StartRecording(UInt32 pDwMask, int pInterval)
        {
            lock (SyncObject)
            {
                try
                {
                    var responseCode = Wrapper.OctaveCommWrapper.StartRecording(m_deviceId, pDwMask, pInterval);

                    return new GeneralResponse(MeterCommandType.Recording, ConvertResponseStatus(responseCode));
                }
                catch (Exception exception)
                {
                    OnException(exception);
                    return BuildGeneralFailedResponse(MeterCommandType.Recording);
                }
            }
        }

        /// <summary>
        /// Stops recording on the current device; like all recording calls it reports
        /// MeterCommandType.Recording, so the response type alone does not say which recording call
        /// produced it.
        /// </summary>
        public GeneralResponse StopRecording()
        {
            lock (SyncObject)
            {
                try
                {
                    var responseCode = Wrapper.OctaveCommWrapper.StopRecording(m_deviceId);

                    return new GeneralResponse(MeterCommandType.Recording, ConvertResponseStatus(responseCode));
                }
                catch (Exception exception)
                {
                    OnException(exception);
                    return BuildGeneralFailedResponse(MeterCommandType.Recording);
                }
            }
        }

        /// <summary>
        /// Sets recording file and folder sizes; both ints go to the wrapper unchanged, with no
        /// validation in this method.
        /// </summary>
        public GeneralResponse SetRecordingStoreSizes(int pFileSize, int pFolderSize)
        {
            lock (SyncObject)
            {
                try
                {
                    var responseCode = Wrapper.OctaveCommWrapper.SetRecordingStoreSizes(m_deviceId, pFileSize, pFolderSize);

                    return new GeneralResponse(MeterCommandType.Recording, ConvertResponseStatus(responseCode));
                }
                catch (Exception exception)
                {
                    OnException(exception);
                    return BuildGeneralFailedResponse(MeterCommandType.Recording);
                }
            }
        }

        /// <summary>
        /// Sets the folder for recordings; the path string, null included, is forwarded as given.
        /// </summary>
        public GeneralResponse SetRecordingFolder(String pFolderPath)
        {
            lock (SyncObject)
            {
                try
                {
                    var responseCode = Wrapper.OctaveCommWrapper.SetRecordingFolder(m_deviceId, pFolderPath);

                    return new GeneralResponse(MeterCommandType.Recording, ConvertResponseStatus(responseCode));
                }
                catch (Exception exception)
                {
                    OnException(exception);
                    return BuildGeneralFailedResponse(MeterCommandType.Recording);
                }
            }
        }

        /// <summary>
        /// Sets the recording base file name; the string is forwarded without checks.
        /// </summary>
        public GeneralResponse SetRecordingBaseName(string pBaseName)
        {
            lock (SyncObject)
            {
                try
                {
                    var responseCode = Wrapper.OctaveCommWrapper.SetRecordingBaseFileName(m_deviceId, pBaseName);

                    return new GeneralResponse(MeterCommandType.Recording, ConvertResponseStatus(responseCode));
                }
                catch (Exception exception)
                {
                    OnException(exception);
                    return BuildGeneralFailedResponse(MeterCommandType.Recording);
                }
            }
        }

        /// <summary>
        /// Sets the recording event interval, forwarded unchanged; the result is tagged Recording
        /// like the other recording calls.
        /// </summary>
        public GeneralResponse SetRecordingEventInterval(int pInterval)
        {
            lock (SyncObject)
            {
                try
                {
                    var responseCode = Wrapper.OctaveCommWrapper.SetRecordingEventInterval(m_deviceId, pInterval);

                    return new GeneralResponse(MeterCommandType.Recording, ConvertResponseStatus(responseCode));
                }
                catch (Exception exception)
                {
                    OnException(exception);
                    return BuildGeneralFailedResponse(MeterCommandType.Recording);
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds the response returned from every catch block; each caller in this file passes its
        /// own command type, so the General default applies only when none is given.
        /// </summary>
        private GeneralResponse BuildGeneralFailedResponse(MeterCommandType type = MeterCommandType.General)
        {
            return new GeneralResponse(type, ResponseStatus.Failure);
        }

        /// <summary>
        /// Writes the exception message and the exception itself at error level; it does not
        /// rethrow, which is what lets each caller return a failure response.
        /// </summary>
        private void OnException(Exception pException, [System.Runtime.CompilerServices.CallerMemberName] string commandName = "")
        {
            Log.Error(pException.Message, pException);
        }

        /// <summary>
        /// Valid only when the id is strictly below DeviceIdMaxValue; an id equal to that value is
        /// rejected.
        /// </summary>
        private bool CheckIfDeviceIDValid(int pDeviceId)
        {
            return pDeviceId < DeviceIdMaxValue;
        }

        #endregion

        #region Static Convertors
        
        /// <summary>
        /// Maps a raw wrapper code to ResponseStatus: a defined value is cast straight through, and
        /// anything else becomes Failure.
        /// </summary>
        public static ResponseStatus ConvertResponseStatus(int pResponse)
        {
            // e.g. if the wrapper returns a code with no matching ResponseStatus member, IsDefined
            // is false and the method returns Failure instead of an unnamed enum value.
            if (!Enum.IsDefined(typeof(ResponseStatus), pResponse))
            {
                return ResponseStatus.Failure;
            }

            return (ResponseStatus)pResponse;
        }
        #endregion
    }
}

/*
 * Exposes the native meter-communication library to .NET as one static class of P/Invoke
 * declarations, plus a hex-parsing helper and a few process-wide values. A caller first defines or
 * opens a connection. It then passes an integer device number to get/set calls that move
 * fixed-layout structs through ref parameters, and it may register a delegate that native code
 * calls back. Every extern returns the library's raw int straight to the caller with no check or
 * translation. Keeping the callback delegate alive and sizing any raw buffers are left to callers.
 * The static properties at the end hold shared state that none of the native calls here read.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Diagnostics;
using Octave.Communication.OctaveComm.Wrapper.Structs;
using Octave.Communication.OctaveComm.Wrapper.Structs.Sonata;

namespace Octave.Communication.OctaveComm.Wrapper
{
    /// <summary>
    /// The class holds no instance state, because every member is static. Each declaration is a
    /// direct entry into the native library. The only data kept on the managed side is in the
    /// auto-properties at the end, and the whole process shares them. Calls may come from any
    /// thread, and nothing in this class serializes them, so whether two calls for the same device
    /// may overlap is for the native library to decide.
    /// </summary>
    public static class OctaveCommWrapper
    {

        /// <summary>
        /// Every DllImport below names this constant, so renaming the library file means changing
        /// only this value. It has to stay a const because attribute arguments must be compile-time
        /// constants. The runtime resolves the file lazily, on the first call to any extern. A
        /// missing DLL therefore shows up as DllNotFoundException at that call rather than at
        /// startup. An export absent from the DLL raises EntryPointNotFoundException only when that
        /// particular method is first called, so one missing entry does not stop the others from
        /// working.
        /// </summary>
        public const string OctaveCommDLLName = "OctaveComm.dll";
        /// <summary>
        /// This constant has the same name as the enum type. Inside this class the simple name
        /// CallingConvention binds to this member, which is why its own initializer and the
        /// delegate attribute spell out the full namespace. In each DllImport, CallingConvention =
        /// CallingConvention sets the attribute's named field from this constant. Cdecl means the
        /// caller pops the arguments, and it must match how the library exports its functions. On
        /// 32-bit x86 a mismatch unbalances the stack after each call; 64-bit Windows has a single
        /// convention, so there the value makes no difference.
        /// </summary>
        public const CallingConvention CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl;

        /// <summary>
        /// This is the signature native code uses to report notifications; the attribute makes the
        /// function pointer made for it use cdecl, matching the imports. When the delegate is
        /// passed to SetCallbackNotify, the runtime builds a native thunk for it. That thunk stays
        /// valid only while the delegate object is reachable, so the caller must hold a reference,
        /// for example in a static field, for as long as the library may call back. The callback
        /// can run on a thread the library owns rather than the caller's thread. pVData arrives as
        /// a raw pointer that is passed on unchanged.
        /// </summary>
        [UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public delegate void DelegateNotify(UInt32 pDeviceId, int pNotifyCode, IntPtr pVData);


        /// <summary>
        /// Each extern from here on maps one-to-one onto an export of the same name. The managed
        /// side adds nothing but marshaling, and the int it returns is whatever status or value the
        /// library produced, passed back unchecked. DefineConnection takes four integers by value:
        /// port, baud rate, retry count and mode. What the mode values mean is decided inside the
        /// library, not by anything in this class.
        /// </summary>
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int DefineConnection(int pIPort, int pIBaudRate, int pIRetries, int pIMode);

        /// <summary>
        /// The reader serial is marshaled as LPStr, a null-terminated single-byte string in the
        /// system ANSI code page. The marshaler builds this buffer for the call and frees it after
        /// the call returns, so native code must not keep the pointer. Characters the code page
        /// cannot represent are best-fit mapped or replaced with '?', so a serial should keep to
        /// plain ASCII to arrive unchanged. A null string reaches native code as a null pointer.
        /// </summary>
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int DefineNFCConnection([MarshalAs(UnmanagedType.LPStr)] string psReaderSerial, int pIMode);

        /// <summary>
        /// This has the same argument list as DefineConnection, but it is a separate export.
        /// Choosing one or the other changes which native routine runs, even though the arguments
        /// are marshaled the same way.
        /// </summary>
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int OpenConnection(int pIPort, int pIBaudRate, int pIRetries, int pIMode);

        /// <summary>
        /// From here on most calls take pIDevice, an int that selects a device inside the library;
        /// the wrapper neither validates nor tracks it. The callback reports a device as UInt32,
        /// and the DeviceId property below is ulong. Moving a value between these types therefore
        /// needs an explicit cast. C# performs that cast unchecked by default, so it can truncate
        /// or wrap without an error.
        /// </summary>
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int CloseConnection(int pIDevice);

        /// <summary>
        /// The result is the library's int rather than a bool, so callers must compare it
        /// themselves. No conversion happens for an int return, so any nonzero or negative meaning
        /// comes straight from native code.
        /// </summary>
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int IsConnected(int pIDevice);

        /// <summary>
        /// This takes only the device number, like the other commands here that carry no struct,
        /// and returns the raw status.
        /// </summary>
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int ResetAccumulatorCounter(int pIDevice);

        /// <summary>
        /// This is the only import declared void, so no status comes back to managed code and a
        /// failed registration cannot be detected from this call. The delegate is marshaled as a
        /// function pointer; the lifetime rule under DelegateNotify applies. pBStrFormat is passed
        /// through as an int flag whose meaning is set by the library.
        /// </summary>
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern void SetCallbackNotify(int pIDevice, [MarshalAs(UnmanagedType.FunctionPtr)] DelegateNotify pFunc, int pBStrFormat);

        //
        // ********** Basic Parameters ************
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int IsSonataMeter(int pIDevice, ref int pSon);

        /// <summary>
        /// This shows the ref int pattern the meter-type queries use. C# requires pSon to be
        /// definitely assigned before the call, and native code can see that initial value.
        /// Whatever the library writes is what the caller sees afterwards. Setting the variable to
        /// 0 first leaves a known value in place if the call returns without writing to it.
        /// </summary>
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int IsSonataSprintMeter(int pIDevice, ref int pSon);

        /// <summary>
        /// This query has the same shape as the two above but is a separate export. Each query
        /// answers through its own pSon, so several can be made against one device by using a
        /// separate variable for each.
        /// </summary>
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int IsAllegroMeter(int pIDevice, ref int pSon);
        //
        // Start MSI mode
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int VELMERA_StartMSIMode(int pIDevice);
        //
        //Stop MSI mode
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int VELMERA_StopMSIMode(int pIDevice);
        //
        // Get MSU Version & Model number
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int VELMERA_GetMSUVersion(int pIDevice, ref FW_VERSION_PARAM pVer);
        //
        // Get Asic Version
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
       public static extern int VELMERA_GetAsicVersion(int pIDevice, ref DEV_VER pVer);
        //
        // Get Meter serial number
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int VELMERA_GetMeterIDInfo(int pIDevice, ref DEV_ID pMeterInfo);
        //
        //Set Meter serial number
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int VELMERA_SetMeterIDInfo(int pIDevice, ref DEV_ID pMeterInfo);
        //
        //Get Flow threseholds
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int VELMERA_GetFlowLimits(int pIDevice, ref FLOW_LIMIT pFlowLimit);
        //
        //Set Flow threseholds
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int VELMERA_SetFlowLimits(int pIDevice, ref FLOW_LIMIT pFlowLimit);
        //
        //Get Flow alarms
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int VELMERA_GetFlowAlarms(int pIDevice, ref FLOW_ALARM pFlowAlarm);
        //
        //Set Flow alarms
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int VELMERA_SetFlowAlarms(int pIDevice, ref FLOW_ALARM pFlowAlarm);
        //
        //Get Minutely, hourly, daily, monthyl sub-tics
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int VELMERA_GetSystemTick(int pIDevice, ref SYS_TICKS pSysTick);
        //
        //Set Minutely, hourly, daily, monthyl sub-tics
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int VELMERA_SetSystemTick(int pIDevice, ref SYS_TICKS pSysTick);
        //
        //Get LCD Display seting
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int VELMERA_GetDisplayProperties(int pIDevice, ref DISPL_PROP pDispProp);
        //
        //Set LCD Display seting
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int VELMERA_SetDisplayProperties(int pIDevice, ref DISPL_PROP pDispProp);
        //
        //Get Communication set time out
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int VELMERA_GetCommTimeOut(int pIDevice, ref COMM_TIMEOUT pCommTimeOut);
        //
        //Set Communication set time out
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int VELMERA_SetCommTimeOut(int pIDevice, ref COMM_TIMEOUT pCommTimeOut);
        //
        //Get Event mode
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int VELMERA_EventsMode(int pIDevice, ref EVT_ONOFF pEvMode);
        //
        //Reset gosh and resets alarms
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int VELMERA_ResetAll(int pIDevice);
        //
        //Reset to Factory Setting
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int VELMERA_RestoreFactorySettings(int pIDevice);
        //
        // Save Flush Calibtration in EEPROM as default setting
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int VELMERA_SaveFactorySettings(int pIDevice);
        //
        //Get Geometry mesurement
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int VELMERA_GetGeometryMeasurement(int pIDevice, ref GEOMETRY pGeoMes);
        //
        //Set Geometry mesurement
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int VELMERA_SetGeometryMeasurement(int pIDevice, ref GEOMETRY pGeoMes);
        //
        //Reset Volume Totalizer
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int VELMERA_ResetVolume(int pIDevice);
        //
        // Read Debug Parameterres
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int VELMERA_ReadDebugParameters(int pIDevice, ref DEBUG_PARAMS pdata);
        //
        // Read Extended Debug Parameterres
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int VELMERA_ReadExtDebugParameters(int pIDevice, ref DEBUG_EXT_PARAMS pdata);
        //
        // Backup Parameters - Read
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int VELMERA_ReadBackupParameters(int iDevice, int iOffset, IntPtr pbData, int iSize);
        // Backup Parameters - Write
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int VELMERA_WriteBackupParameters(int iDevice, int iOffset, IntPtr pbData, int iSize);
        //
        // Gets DFLOW configuration settings
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetDFlowParameters(int pIDevice, ref ASIC_CONFIG_SET pCgf);
        //
        // Sets DFLOW configuration settings
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetDFlowParameters(int pIDevice, ref ASIC_CONFIG_SET pCgf);
        //
        // Gets Calibration parameters
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetCalibParameters(int pIDevice, ref CALIB_PARAM_MCU pAr);
        //
        // Sets Calibration parameters
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetCalibParameters(int pIDevice, ref CALIB_PARAM_MCU pAr);
        //
        // Gets Table3 basic parameters
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetTable3Params(int pIDevice, ref TABLE3_PARAM pTable3);
        //
        // Sets Table3 basic parameters
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetTable3Params(int pIDevice, ref TABLE3_PARAM pTable3);
        //
        // Gets Table3 extended parameters
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetTable3ExtendedParams(int pIDevice, ref TABLE3_EX_PARAM pTable3);
        //
        // Sets Table3 extended parameters
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetTable3EExtendedParams(int pIDevice, ref TABLE3_EX_PARAM pTable3);
        //
        // Gets Table3 up to 32 points
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetTable3Point(int pIDevice, ref TABLE3_POINT pOint3);
        //
        // Sets Table3 up to 32 points
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetTable3Point(int pIDevice, ref TABLE3_POINT pOint3);
        //
        // Gets Table3 up to 300 points
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetTable3ExtendedPoint(int pIDevice, ref TABLE3_EXTENDED_POINT pOint3);
        //
        // Sets Table3 up to 300 points
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetTable3ExtendedPoint(int pIDevice, ref TABLE3_EXTENDED_POINT pOint3);
        //
        // Gets  RTC parameters
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetRTCDataTime(int pIDevice, ref RTC_DATE_TIME pTime);
        //
        // Sets  RTC parameters
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetRTCDataTime(int pIDevice, ref RTC_DATE_TIME pTime);
        //
        // Gets communication mode settings
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetCommMode(int pIDevice, ref COMM_MODE pMode);
        //
        // Sets communication mode settings
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetCommMode(int pIDevice, ref COMM_MODE pMode);
        //
        // Gets pulse parameters
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetPulseParameters(int pIDevice, ref PULSE_PAR pAr);
        //
        // Sets pulse parameters
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetPulseParameters(int pIDevice, ref PULSE_PAR pAr);
        //
        // Gets 4-20ma  parameters
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int Get4_20mParams(int pIDevice, ref Q4_20_PARAM pAr);
        //
        // Sets 4-20ma parameters
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int Set4_20mParams(int pIDevice, ref Q4_20_PARAM pAr);
        //
        // Gets encoder mode setting
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetEncoderMode(int pIDevice, ref ENCODER_MODE pAr);
        //
        // Sets encoder mode setting
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetEncoderMode(int pIDevice, ref ENCODER_MODE pAr);
        //
        // Gets encoder  parameters
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetEncoderConfig(int pIDevice, ref ENCODER_CONFIG pAr);
        //
        // Sets encoder parameters
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetEncoderConfig(int pIDevice, ref ENCODER_CONFIG pAr);
        //
        // Gets encoder  parameters
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetEncoderParams(int pIDevice, ref ENCODER_PARAM pAr);
        //
        // Sets encoder parameters
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetEncoderParams(int pIDevice, ref ENCODER_PARAM pAr);
        //
        // Gets encoder pulses setting
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetEncoderPulses(int pIDevice, ref ENCODER_PULSES pAr);
        //
        // Sets encoder pulses setting
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetEncoderPulses(int pIDevice, ref ENCODER_PULSES pAr);
        //
        // Gets encoder interface
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetEncoderInterface(int pIDevice, ref ENCODER_INTERFACE pAr);
        //
        // Sets encoder interface
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetEncoderInterface(int pIDevice, ref ENCODER_INTERFACE pAr);
        //
        // Gets Simulation  parameters
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetSimulationParams(int pIDevice, ref SIMULATOR_PARAM pAr);
        //
        // Sets Simulation parameters
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetSimulationParams(int pIDevice, ref SIMULATOR_PARAM pAr);
        //
        // Sets LCd presentation mode
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetLCDWorkMode(int pIDevice, ref LCD_WORK_MODE pLcdMode);
        //
        // Gets event type
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetEventType(int pIDevice, ref OCTAVE_EVENT_TYPE pEvnentType);
        //
        // Sets event type
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetEventType(int pIDevice, ref OCTAVE_EVENT_TYPE pEvnentType);
        //
        // Gets holidays
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetHoliday(int pIDevice, ref E_HOLIDAY pHol);
        //
        // Sets holidays
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetHoliday(int pIDevice, ref E_HOLIDAY pHol);
        //
        // Gets the volume totalizetr
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetVolumeTotalizer(int pIDevice, ref VOLUME_TOTALIZER pVolTot);
        //
        // Gets the ligthning battery level
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetBatteryADC(int pIDevice, ref BATTERY_ADC pBatAdc);
        //
        // Gets the HW security configuration 
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetSecurityConfig(int pIDevice, ref SECURITY_CONFIG pCfg);
        //
        // Sets the HW security configuration 
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetSecurityConfig(int pIDevice, ref SECURITY_CONFIG pCfg);
        // 
        // Gets HW security passwords
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetSecurityPasswords(int pIDevice, ref SECURITY_PASSWORDS pSec);
        //
        // Sets HW security passwords
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetSecurityPasswords(int pIDevice, ref SECURITY_PASSWORDS pSec);
        //
        // Gets HW Security level
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetSecurityLevel(int pIDevice, ref SECURITY_LEVEL pLvl);
        //
        // Saves distributor for stock
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SaveDistributor(int pIDevice);
        //
        // Disables distributor calibration for stock
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int RestoreDistributor(int pIDevice);
        //
        // Gets DFlow ASIC memory
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetDFlowAsicMemory(int pIDevice, ref DFLOW_ASIC_MEM pDfAsic);
        //
        // Sets DFlow ASIC memory
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetDFlowAsicMemory(int pIDevice, ref DFLOW_ASIC_MEM pDfAsic);
        //
        // Gets DFlow register access
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetDFlowAsicRegister(int pIDevice, ref DFLOW_ASIC_REG pDfAsic);
        //
        // Sets DFlow register access
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetDFlowAsicRegister(int pIDevice, ref DFLOW_ASIC_REG pDfAsic);
        //
        // Handling password
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int CheckPassword(int pIDevice, ref CHECK_EXTENDED_PASSWORD pSw);
        //
        // Gets Volume totalizer value from backup parameters
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetVolumeTotalizerBackup(int pIDevice, ref ACC_PARAM_TO_SAV pAcc);
        //
        // Gets MODBUS interface parameters
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetModbusInterface(int pIDevice, ref MODBUS_MBUS_INTERFACE pModbusCfg);
        //
        // Sets MODBUS interface parameters
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetModbusInterface(int pIDevice, ref MODBUS_MBUS_INTERFACE pModbusCfg);
        //
        // Gets MBUS interface parameters
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetMbusInterface(int pIDevice, ref MODBUS_MBUS_INTERFACE pMbusCfg);
        //
        // Sets MBUS interface parameters
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetMbusInterface(int pIDevice, ref MODBUS_MBUS_INTERFACE pMbusCfg);
        //
        // Gets MBUS alarm over pulse setting
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetMbusAlarmOverPulse(int pIDevice, ref ALARM_PULSE_CNFG pAlarm);
        //
        // Sets MBOS alarm over pulse setting
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetMbusAlarmOverPulse(int pIDevice, ref ALARM_PULSE_CNFG pAlarm);
        //
        // Start automatic delay calibration
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int StartAutoCalibrationDelayMode(int pIDevice, ushort pNCyclesNum, float pFTtemperature);
        //
        // Sets new delay calculated according to new speed sound and zero flow values.
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetSpeedSoundDelay(int pIDevice, float pSpeed);
        //
        // Sets new delay calculated according to new speed sound and zero flow values.
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetZeroFlowDelay(int pIDevice, float pZeroFlow);
        //
        // Gets alarm over pulse
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetAlarmOverPulse(int pIDevice, ref ALARM_OVER_PULSE pAlarmOverPulse);
        //
        // Sets alarm over pulse
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetAlarmOverPulse(int pIDevice, ref ALARM_OVER_PULSE pAlarmOverPulse);
        //
        // Gets the Configuration of the Display Factor
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetDisplayFactor(int pIDevice, ref DISPL_FACTOR pFactor);
        //
        // Sets the Configuration of the Display Factor
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetDisplayFactor(int pIDevice, ref DISPL_FACTOR pFactor);
        //
        // Gets temperature configuration
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetTemperatureConfig(int pIDevice, ref TEMP_MODE_CNFG pMode);
        //
        // Sets temperature configuration
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetTemperatureConfig(int pIDevice, ref TEMP_MODE_CNFG pMode);

        /// <summary>
        /// Read counterpart of SetBellanorBaseConfig, filling the same CZ_BASE_CONFIG struct.
        /// </summary>
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetBellanorBaseConfig(int pIDevice, ref CZ_BASE_CONFIG pContBase);

        //
        // Sets Bellanor configuration
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetBellanorBaseConfig(int pIDevice, ref CZ_BASE_CONFIG pContBase);

        /// <summary>
        /// Read counterpart of SetBellanorConfig, filling the same CZ_CONFIG struct.
        /// </summary>
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetBellanorConfig(int pIDevice, ref CZ_CONFIG pContBase);

        //
        // Sets Bellanor configuration
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetBellanorConfig(int pIDevice, ref CZ_CONFIG pContBase);
        //
        // Gets alarm parameters configuration
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetAlarmParamsConfig(int pIDevice, ref ALARM_ADV_CNFG pAlCfg);
        //
        // Sets alarm parameters configuration
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetAlarmParamsConfig(int pIDevice, ref ALARM_ADV_CNFG pAlCfg);
        //
        // Reset alarms
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int ResetAlarms(int pIDevice);
        //
        // Reset specific alarms
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int ResetSpecificAlarms(int pIDevice, ref RESET_SPECIFIC_ALARM pReset);
        //
        // Gets flow alarm duration configuration
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetFlowAlarmDuration(int pIDevice, ref FLOW_ALARM_DURATION pFlowAlarm);
        //
        // Sets flow alarm duration configuration
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetFlowAlarmDuration(int pIDevice, ref FLOW_ALARM_DURATION pFlowAlarm);
        //
        // Gets log parameter configuration
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetLogParamConfig(int pIDevice, ref LOG_PARAM_CNFG pLogCfg);
        //
        // Sets log parameter configuration
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetLogParamConfig(int pIDevice, ref LOG_PARAM_CNFG pLogCfg);
        //
        // Gets log parameter configuration
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetLogParamConfig2(int pIDevice, ref LOG_PARAM_CNFG2 pLogCfg);
        //
        // Sets log parameter configuration
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetLogParamConfig2(int pIDevice, ref LOG_PARAM_CNFG2 pLogCfg);

        /// <summary>
        /// The count is returned through pMax, with the same definite-assignment rule as the other
        /// ref int queries. The log readers that follow take the destination as an IntPtr and no
        /// length argument. The memory behind pDataLog must therefore be allocated and sized by the
        /// caller for the iStart..iEnd range it requests, for example with Marshal.AllocHGlobal.
        /// The caller must free it afterwards. The marshaler does not know the size of that memory,
        /// so it cannot limit how much native code writes.
        /// </summary>
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetMaxLogsInOneCommand(int pIDevice, ref int pMax);

        //
        // Gets number of logs
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetDataLogCount(int pIDevice, int iTipe, ref int pCount);
        //
        // Gets log package
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetDataLog(int pIDevice, int iType, int iStart, int iEnd, IntPtr pDataLog, ref  RTC_DATE_TIME pTime, ref ushort nDuration);
        //
        // Gets  Pressure log package
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetPressureDataLog(int pIDevice, int iType, int iStart, int iEnd, IntPtr pDataLog, ref RTC_DATE_TIME pTime, ref ushort nDuration);
        //
        // Gets  event log package
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetDataEventLog(int pIDevice, int iType, int iStart, int iEnd, IntPtr pDataLog);
        //
        // Clears all log memory
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int ClearDataLog(int pIDevice);

        /// <summary>
        /// This takes only the device number, like ClearDataLog above, and returns the raw status
        /// from the export of the same name.
        /// </summary>
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int ClearPressureDataLog(int pIDevice);
        //
        // Starts cristal frequency calibration
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int Stage2Calibration(int pIDevice);
        //
        // Starts accelerometer calibration
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int DoAccelerometerCalibration(int pIDevice);
        //
        // Gets accelerometer parameters valures
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetAccelerometerParameters(int pIDevice, ref ACCM_CURRENT_DATA pAccData);
        //
        // Gets sleep mode configuration
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetSleepModeConfig(int pIDevice, ref SLEEP_MODE_CFG pSleep);
        //
        // Sets sleep mode configuration
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetSleepModeConfig(int pIDevice, ref SLEEP_MODE_CFG pSleep);
        //
        // Gets 3G configuration params
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int Get3GConfigParams(int pIDevice, ref A3G_CONFIGURATION p3GConfig);
        //
        // Sets 3G configuration params
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int Set3GConfigParams(int pIDevice, ref A3G_CONFIGURATION p3GConfig);

        /// <summary>
        /// This passes an A3G_DS_PARAMETERS struct by reference, a different type from the
        /// A3G_CONFIGURATION that Get3GConfigParams uses. The two calls are not interchangeable
        /// even though their names are close, because the layout sent and received comes entirely
        /// from the struct type.
        /// </summary>
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int Get3GDSConfigParams(int pIDevice, ref A3G_DS_PARAMETERS p3GConfig);
        //
        // Sets 3G configuration params
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int Set3GDSConfigParams(int pIDevice, ref A3G_DS_PARAMETERS p3GConfig);
        //
        // Gets 3G  configuration advanced params
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int Get3GAdvConfigParams(int pIDevice, ref A3G_ADV_CNFG p3GAdvConfig);
        //
        // Sets 3G  configuration advanced params
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int Set3GAdvConfigParams(int pIDevice, ref A3G_ADV_CNFG p3GAdvConfig);
        //
        // Gets advansed 2 3G configuration params
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int Get3GAdv2ConfigParams(int iDevice, ref A3G_ADV2_CNFG p3GAdv2Config);
        //
        // Sets advansed 2 3G configuration params
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int Set3GAdv2ConfigParams(int iDevice, ref A3G_ADV2_CNFG p3GAdv2Config);
        //
        // Gets Sonata LCD type selector
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetSonataLcdType(int pIDevice, ref LCD_TYPE pLcdType);
        //
        // Sets Sonata LCD type selector
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetSonataLcdType(int pIDevice, ref LCD_TYPE pLcdType);
        //
        // Gets the high and low setup of asic
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetAsicHighLowSetup(int pIDevice, ref DFLOW_HIGH_LOW_SETUP pHighLow);
        //
        // Sets the high and low setup of asic
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetAsicHighLowSetup(int pIDevice, ref DFLOW_HIGH_LOW_SETUP pHighLow);
        //
        // Gets sigfox parameters
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetSigfoxParameters(int pIDevice, ref SIGFOX_PARAMETERS pSigfox);
        //
        // Sets sigfox parameters
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetSigfoxParameters(int pIDevice, ref SIGFOX_PARAMETERS pSigfox);
        //
        // Gets the pressure read value
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetPressureValue(int pIDevice, ref PRESSURE_VALUE pPressure);
        //
        // Gets MBUS advanced configuration params
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetMbusAdvancedConfig(int pIDevice, ref MBUS_ADVANCE_CNFG pMbusAdv);
        //
        // Sets MBUS advanced configuration params
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetMbusAdvancedConfig(int pIDevice, ref MBUS_ADVANCE_CNFG pMbusAdv);
        //
        // Gets flow display filter
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetFlowDisplayFilter(int pIDevice, ref FLOW_DISP_FILTER pFilter);
        //
        // Sets flow display filter
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetFlowDisplayFilter(int pIDevice, ref FLOW_DISP_FILTER pFilter);
        //
        // Gets pressure sensor configuration params
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetPressureSensorConfig(int pIDevice, ref PRESSURE_SENSOR_CONFIG pPress);
        //
        // Sets pressure sensor configuration params
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetPressureSensorConfig(int pIDevice, ref PRESSURE_SENSOR_CONFIG pPress);
        //
        // Gets W-Mbus configuration parameters
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetWMbusConfig(int pIDevice, ref WMBUS_CONFIGURATION pWmbus);
        //
        // Sets W-Mbus configuration parameters
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetWMbusConfig(int pIDevice, ref WMBUS_CONFIGURATION pWmbus);
        //
        // Gets W-Mbus information
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetWMbusInfo(int pIDevice, ref WMBUS_INFO pWmbus);
        //
        // Gets test mode
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetTestMode(int pIDevice, ref TEST_MODE pMode);
        //
        // Sets test mode
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetTestMode(int pIDevice, ref TEST_MODE pMode);
        //
        // Gets pulse advanced parameters
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetPulseAdvancedParameters(int pIDevice, ref PULSE_PAR_ADV par);
        //
        // Sets pulse advanced parameters
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetPulseAdvancedParameters(int pIDevice, ref PULSE_PAR_ADV par);
        //
        // Gets ASIC type parameters
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetASICType(int pIDevice, ref ASIC_TYPE pAsicType);
        //
        // Sets ASIC type parameters
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetASICType(int pIDevice, ref ASIC_TYPE pAsicType);
        //
        // Gets ACAM registers
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetACAMRegisters(int pIDevice, ref ACAM_REGS pAcamReg);
        //
        // Sets ACAM registers
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetACAMRegisters(int pIDevice, ref ACAM_REGS pAcamReg);
        //
        // Enables ACAM calibration
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int EnableACAMCalibtration(int pIDevice, ref ACAM_CALIB_MODE pAcamCalib);
        //
        // Gets ACAM advanced configuration
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetACAMAdvanceConfig(int pIDevice, ref ACAM_ADV_CNG pAcamAdv);
        //
        // Sets ACAM advanced configuration
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetACAMAdvanceConfig(int pIDevice, ref ACAM_ADV_CNG pAcamAdv);
        //
        // Reads ACAM registers
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int ReadACAMRegister(int pIDevice, ref ACAM_TEST_REGS pAcamReg);
        //
        // Writes ACAM registers
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int WriteACAMRegister(int pIDevice, ref ACAM_TEST_REGS pAcamReg);
        //
        // Gets pulse and 4-20mA handler type
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetPulseAnd4_20Type(int pIDevice, ref PULSE_AND_4_20mA_Handler_Type pType);
        //
        // Sets pulse and 4-20mA handler type
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetPulseAnd4_20Type(int pIDevice, ref PULSE_AND_4_20mA_Handler_Type pType);
        //
        // Gets extended encoder interface
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetExtendedEncoderInterface(int pIDevice, ref NEW_ENCODER_INTERFACE pExtEnc);
        //
        // Sets extended encoder interface
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetExtendedEncoderInterface(int pIDevice, ref NEW_ENCODER_INTERFACE pExtEnc);
        //
        // Gets pipe standard type
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetPipeStandardType(int pIDevice, ref PIPE_STANDARD_Type pType);
        //
        // Sets pipe standard type
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetPipeStandardType(int pIDevice, ref PIPE_STANDARD_Type pType);
        
        // Gets Allegro merter config parameters
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetAllegroConfig(int pIDevice, ref ALLEGRO_CONFIG pContBase);

        // Sets Allegro meter config parameters
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetAllegroConfig(int pIDevice, ref ALLEGRO_CONFIG pContBase);

        /// <summary>
        /// ref passes the struct by address. Its field layout, fixed by the struct's own
        /// declaration, must match what the library expects byte for byte, because nothing on this
        /// side checks the size. Any change to IMAGE_HEADER_STORE fields or packing changes what
        /// this call sends.
        /// </summary>
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetFotaSize(int pIDevice, ref IMAGE_HEADER_STORE pImageHeaderStore);

        /// <summary>
        /// The parameter name repeats the one in SetFotaSize, but the type is IMAGE_PCK_DATA_NFC.
        /// Only the type decides which bytes the library receives; parameter names have no effect
        /// on interop.
        /// </summary>
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetFotaBlock(int pIDevice, ref IMAGE_PCK_DATA_NFC pImageHeaderStore);

        // Gets display flow mode
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetDisplayFlowMode(int pIDevice, ref DISP_FLOW_MODE pDispFlowMode);

        // Sets display flow mode
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetDisplayFlowMode(int pIDevice, ref DISP_FLOW_MODE pDispFlowMode);

        // Gets LoRa DevEUI
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetLoraDeveUi(int pIDevice, ref LORA_DEVEUI pLoraDeveUi);

        // Gets display flow timing parameters        
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetDisplayFlowTimingParam(int pIDevice, ref FLOW_DISPLAY_TIMING pFlowDisplayTiming);

        // Sets display flow timing parameters
        //
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetDisplayFlowTimingParam(int pIDevice, ref FLOW_DISPLAY_TIMING pFlowDisplayTiming);

        /// <summary>
        /// Stage time is a ushort passed by value, so it can only carry 0 to 65535. A C# int has to
        /// be cast to fit, and an unchecked cast keeps only the low 16 bits. For example,
        /// (ushort)70000 arrives as 4464, because 70000 - 65536 = 4464, and -1 arrives as 65535.
        /// </summary>
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetDflowStageTime(int pIDevice, ushort stageTime);

        /// <summary>
        /// ref ushort lets the library write a 16-bit value into the caller's variable. C# requires
        /// that variable to be assigned before the call, so start it at a known value.
        /// </summary>
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetDflowStageTime(int pIDevice, ref ushort stageTime);
        //*************************** Recording Class ***************************
        //
        // Start RECORD
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int StartRecording(int pIDevice, UInt32 pDwMask, int pIIntreval);

        // Stop RECORD   
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int StopRecording(int pIDevice);

        // Check RECORDING Progress
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int IsRecording(int pIDevice);

        // Set Recording store sizes
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetRecordingStoreSizes(int pIDevice, int pIFileSize, int pIFolderSize);

        // Set Recording folder path
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetRecordingFolder(int pIDevice, [MarshalAs(UnmanagedType.LPStr)] string pLpsFolder);

        // Set Recording base file name
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetRecordingBaseFileName(int pIDevice, [MarshalAs(UnmanagedType.LPStr)] string pLpsName);

        // Set Recording event interval
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetRecordingEventInterval(int pIDevice, int pInterval);

        /// <summary>
        /// The path is marshaled as LPStr, so it passes through the ANSI code page. A file or
        /// folder name with characters outside that page may reach the library altered and fail to
        /// resolve. A null path reaches native code as a null pointer, and the marshaled copy lives
        /// only for the duration of the call.
        /// </summary>
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SaveConfigFromFile(int pIDevice, [MarshalAs(UnmanagedType.LPStr)] string sPath);

        // Gets external flash status
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetExternalFlashStatus(int pIDevice);

        /// <summary>
        /// Get and Set share the MAIN_HOST_CONFIGURATION type, so one variable can be filled by
        /// this call, edited field by field and passed to SetMainHostConfig.
        /// </summary>
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetMainHostConfig(int pIDevice, ref MAIN_HOST_CONFIGURATION pMainHostConifuration);

        /// <summary>
        /// This uses the same struct type as GetMainHostConfig, so the variable that call fills can
        /// be handed here unchanged.
        /// </summary>
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetMainHostConfig(int pIDevice, ref MAIN_HOST_CONFIGURATION pMainHostConifuration);

        /// <summary>
        /// The tunnel pairs move a MODULE_TUNNEL_t by reference. The extended pair below uses
        /// MODULE_EXTENDED_TUNNEL_t instead, a different type, so a struct used with one pair
        /// cannot be passed to the other without converting between the two.
        /// </summary>
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetTunnelFromModule(int pIDevice, ref MODULE_TUNNEL_t pModuleTunnel);

        /// <summary>
        /// This uses the same MODULE_TUNNEL_t type as GetTunnelFromModule.
        /// </summary>
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetTunnelToModule(int pIDevice, ref MODULE_TUNNEL_t pModuleTunnel);

        /// <summary>
        /// This is the extended counterpart of GetTunnelFromModule and uses its own struct type,
        /// MODULE_EXTENDED_TUNNEL_t.
        /// </summary>
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetExtendedTunnelFromModule(int pIDevice, ref MODULE_EXTENDED_TUNNEL_t pModuleExtendedTunnel);

        /// <summary>
        /// This uses the same MODULE_EXTENDED_TUNNEL_t type as GetExtendedTunnelFromModule.
        /// </summary>
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetExtendedTunnelToModule(int pIDevice, ref MODULE_EXTENDED_TUNNEL_t pModuleExtendedTunnel);

        /// <summary>
        /// Set is declared before Get here, unlike most pairs above. Declaration order has no
        /// effect, because each extern is bound by name to its export when it is first called.
        /// </summary>
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int SetPwrMinMax(int pIDevice, ref PWR_MIN_MAX pPwtMinMax);
        /// <summary>
        /// This uses the same PWR_MIN_MAX type as SetPwrMinMax.
        /// </summary>
        [DllImport(OctaveCommDLLName, CallingConvention = CallingConvention)]
        public static extern int GetPwrMinMax(int pIDevice, ref PWR_MIN_MAX pPwtMinMax);



        /// <summary>
        /// Parses a hexadecimal string into an unsigned 64-bit value and turns every failure into 0
        /// instead of throwing. NumberStyles.HexNumber accepts hex digits in either case plus
        /// leading and trailing white space: no sign, no 0x prefix, no separators. Examples: "1A"
        /// gives 26, " ff " gives 255 and "FFFFFFFFFFFFFFFF" gives 18446744073709551615. "0x1A" and
        /// "12G" fail and give 0. A genuine "0" also returns 0, so the result alone cannot tell
        /// zero from bad input.
        /// </summary>
        public static UInt64 HexStringToULong(string hexString)
        {

            // The whole body sits in one try block, so no parsing error escapes to the caller.
            try
            {

                // Null and the empty string are turned away before parsing, where UInt64.Parse
                // would raise ArgumentNullException or FormatException. A string of only spaces is
                // not caught here; it goes on to Parse, fails with FormatException and still
                // yields 0.
                if (String.IsNullOrEmpty(hexString))
                {
                    // Missing input gives the same result as a failed parse.
                    return 0;
                }


                // HexNumber reads the string as raw bits with no sign, so "8000000000000000" gives
                // 9223372036854775808 rather than a negative number. Sixteen hex digits fill all
                // 64 bits.
                return UInt64.Parse(hexString, System.Globalization.NumberStyles.HexNumber);

            }
            catch (OverflowException)
            {
                // Seventeen digits such as "10000000000000000", which is 16 to the 16th or 2 to
                // the 64th, exceed UInt64.MaxValue and end up here.
                return 0;
            }
            catch (FormatException)
            {
                // This catches characters outside the hex set, a 0x prefix, a sign, spaces between
                // digits, or a string made only of white space.
                return 0;
            }
            catch (Exception)
            {
                // Any other exception type also becomes 0, so the method returns a number for
                // every input rather than throwing.
                return 0;
            }

        }


        /// <summary>
        /// Static auto-property: the whole process shares one value, which starts as null until
        /// something assigns it. Setting it from any thread changes what every other reader sees.
        /// None of the native calls above read it.
        /// </summary>
        public static string UserName
        {
            get;
            set;
        }

        /// <summary>
        /// Another process-wide string that starts as null. It is independent of UserName, and
        /// nothing in this class keeps the two consistent.
        /// </summary>
        public static String Userid
        {
            get;
            set;
        }


        /// <summary>
        /// Process-wide string that starts as null. Whatever is stored stays in memory as an
        /// ordinary string until it is overwritten, and no member of this class reads it or sends
        /// it anywhere.
        /// </summary>
        public static String Token
        {
            get;
            set;
        }


        /// <summary>
        /// Static ulong that starts at 0, the same type HexStringToULong returns, so a parsed value
        /// can be stored without a cast. A stored 0 therefore looks the same as a failed parse. The
        /// native calls take an int device number instead. Converting needs an explicit cast, and
        /// an unchecked (int) cast keeps only the low 32 bits: 0x100000005 becomes 5.
        /// </summary>
        public static ulong DeviceId
        {

            get;
            set;
        }

        /// <summary>
        /// Process-wide string that starts as null. The class keeps it only as stored text and puts
        /// no check on its value.
        /// </summary>
        public static string Role
        {

            get;
            set;
        }
    }
}

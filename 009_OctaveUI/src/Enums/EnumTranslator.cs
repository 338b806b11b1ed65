/*
 * Maps values of many meter, communication and UI enum types to display strings, kept in a
 * two-level table whose outer key is the enum's runtime type and whose inner key is the boxed
 * value. The static constructor fills the table once, before the class is first used. For each
 * type it calls CreateDictionary first and then AddTranslation for that type's values. Most texts
 * come from Resources, and some are fixed English literals or strings joined from several resource
 * texts. Callers read a text through the TranslateEnum extension method, which throws
 * NotImplementedException when the type or the value was never registered. AddTranslation and
 * RemoveTranslation can still change the table after start-up.
 */
using System;
using System.Collections.Generic;
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.UI.Properties;
using Octave.UI.SystemNotifications;
using Octave.WaterMeter.MeterLogic.DataObjects;
using Octave.WaterMeter.Recording;

namespace Octave.UI.Enums
{
    /// <summary>
    /// Static class, so TranslateEnum can be an extension method, as in someValue.TranslateEnum(),
    /// and the single table is shared by the whole process.
    /// </summary>
    public static class EnumTranslator
    {
        /// <summary>
        /// Outer key is the concrete enum type returned by GetType() on the boxed value, and inner
        /// key is the boxed value itself. Boxed enums compare by type and underlying value, so a
        /// newly boxed FlowUnit.M3H finds the entry that was stored for FlowUnit.M3H. Values of
        /// different enum types with equal numbers never collide because they sit in separate inner
        /// dictionaries.
        /// </summary>
        private static readonly Dictionary<Type, Dictionary<Enum, string>> TranslationsDictionary;

        /// <summary>
        /// The runtime calls this once, before the first member of the class is reached. If
        /// anything here throws, the class stays unusable and later calls fail with
        /// TypeInitializationException. Within each block, CreateDictionary must come before the
        /// AddTranslation calls for that type, because AddTranslation throws when the type has no
        /// dictionary yet.
        /// </summary>
        static EnumTranslator()
        {
            // The table is created here rather than where the field is declared. Assigning it as
            // the first statement guarantees it exists before any CreateDictionary or
            // AddTranslation call below.
            TranslationsDictionary = new Dictionary<Type, Dictionary<Enum, string>>();

            // Several commands share one text, for example SecurityConfig and GetSecurityLevel.
            // The text therefore cannot be used to recover the command.
            CreateDictionary(typeof(MeterCommandType));
            // A literal instead of a resource, so this text is the same whatever Resources
            // returns. It lives only in the MeterCommandType dictionary, so the equal "General"
            // texts in ResponseStatus do not interfere with it.
            AddTranslation(MeterCommandType.General, "General");
            // Each Resources property is read once, at this moment, and the resulting string is
            // stored. The table keeps whatever text Resources returned when the constructor ran,
            // even if Resources later returns something else.
            AddTranslation(MeterCommandType.SimulationParameters, Resources.SimulationParameters);
            AddTranslation(MeterCommandType.EventType, Resources.EventType);
            AddTranslation(MeterCommandType.Holiday, Resources.Holiday);
            AddTranslation(MeterCommandType.SecurityConfig, Resources.SecuritySettings);
            AddTranslation(MeterCommandType.SecurityPasswords, Resources.Passwords);
            AddTranslation(MeterCommandType.GetSecurityLevel, Resources.SecuritySettings);
            AddTranslation(MeterCommandType.TemperatureConfig, Resources.Temperature);
            AddTranslation(MeterCommandType.SleepModeConfig, Resources.SleepMode);
            AddTranslation(MeterCommandType.PulseParameters, Resources.Pulses);
            AddTranslation(MeterCommandType.CalibrationParameters, Resources.Calibration);
            AddTranslation(MeterCommandType.Q420MParameters, Resources.MA420);
            AddTranslation(MeterCommandType.EncoderInterface, Resources.EncoderConfiguration);
            AddTranslation(MeterCommandType.DFlowParameters, Resources.DFlow);
            AddTranslation(MeterCommandType.CommMode, Resources.CommunicationMode);
            AddTranslation(MeterCommandType.RTCDataTime, Resources.RTCDateTime);
            AddTranslation(MeterCommandType.Table3Params, Resources.Table3);
            // Table3Params and Table3Point share the Table3 text, so the two commands look
            // identical when shown.
            AddTranslation(MeterCommandType.Table3Point, Resources.Table3);
            AddTranslation(MeterCommandType.DisplayProperties, Resources.DisplaySettings);
            AddTranslation(MeterCommandType.CommTimeout, Resources.CommunicationTimeout);
            AddTranslation(MeterCommandType.MeterIDInfo, Resources.MeterID);
            AddTranslation(MeterCommandType.GetFWVersion, Resources.FWVer);
            AddTranslation(MeterCommandType.GetAsicVersion, Resources.AsicVersion);
            // FlowAlarms and FlowLimits read different resources, FlowRateAlarm and
            // FlowRateCutoff, even though both names refer to flow rate.
            AddTranslation(MeterCommandType.FlowAlarms, Resources.FlowRateAlarm);
            AddTranslation(MeterCommandType.FlowLimits, Resources.FlowRateCutoff);
            AddTranslation(MeterCommandType.GeometryMeasurement, Resources.Pipe);
            AddTranslation(MeterCommandType.SystemTicks, Resources.Ticks);
            AddTranslation(MeterCommandType.ModbusInterface, Resources.ModbusConfiguration);
            AddTranslation(MeterCommandType.MbusInterface, Resources.MbusConfiguration);
            AddTranslation(MeterCommandType.AlarmOverPulse, Resources.PulsesAlarms);
            // AlarmOverPulse and MbusPulseAlarm both show the PulsesAlarms text.
            AddTranslation(MeterCommandType.MbusPulseAlarm, Resources.PulsesAlarms);
            AddTranslation(MeterCommandType.DisplayFactor, Resources.DisplayFactor);
            AddTranslation(MeterCommandType.CzBaseConfig, Resources.BellanorBaseConfiguration);
            AddTranslation(MeterCommandType.CzConfig, Resources.BellanorConfiguration);
            AddTranslation(MeterCommandType.AlarmConfig, Resources.Alarms);
            AddTranslation(MeterCommandType.FlowAlarmDuration, Resources.FlowAlarmDuration);
            AddTranslation(MeterCommandType.LogAlarmConfig, Resources.LogAlarm);
            AddTranslation(MeterCommandType.A3GConfiguration, Resources.A3GConfiguration);
            AddTranslation(MeterCommandType.A3GAdvConfiguration, Resources.A3GAdvConfiguration);
            // A3GAdv2Configuration reuses the A3GAdvConfiguration text, so it shows the same label
            // as the command on the line above.
            AddTranslation(MeterCommandType.A3GAdv2Configuration, Resources.A3GAdvConfiguration);
            AddTranslation(MeterCommandType.A3GDsParameters, Resources.A3GDsParameters);
            AddTranslation(MeterCommandType.SonataLCDType, Resources.ScreenType);
            // DFlowAsicMemory, DFlowAsicRegister and DFlowParameters all map to Resources.DFlow.
            AddTranslation(MeterCommandType.DFlowAsicMemory, Resources.DFlow);
            AddTranslation(MeterCommandType.DFlowAsicRegister, Resources.DFlow);
            AddTranslation(MeterCommandType.GetGetPressureValue, Resources.PressureValue);
            AddTranslation(MeterCommandType.MbusAdvConfiguration, Resources.MbusAdvConfiguration);
            AddTranslation(MeterCommandType.FlowDisplayFilter, Resources.FlowDisplayFilter);
            AddTranslation(MeterCommandType.PressureSensorCfg, Resources.PressureSensorConfig);
            // LogAlarmConfig2 shares the LogAlarm text with LogAlarmConfig.
            AddTranslation(MeterCommandType.LogAlarmConfig2, Resources.LogAlarm);
            AddTranslation(MeterCommandType.WmbusConfig, Resources.WmbusConfiguration);
            AddTranslation(MeterCommandType.GetWmbusInfo, Resources.WmbusInfo);
            AddTranslation(MeterCommandType.TestMode, Resources.TestMode);
            // PulseParametersAdv shows the same Pulses text as PulseParameters.
            AddTranslation(MeterCommandType.PulseParametersAdv, Resources.Pulses);
            AddTranslation(MeterCommandType.ResetAccumulation, Resources.ResetAccumulation);
            AddTranslation(MeterCommandType.SaveFactorySettings, Resources.SavingFactorySettings);
            AddTranslation(MeterCommandType.RestoreFactorySettings, Resources.RestoringFactorySettings);
            AddTranslation(MeterCommandType.SaveDistributorSettings, Resources.SavingDistributorSettings);
            AddTranslation(MeterCommandType.RestoreDistributorSettings, Resources.Restore);
            AddTranslation(MeterCommandType.SetLCDWorkMode, Resources.LCDTest);
            AddTranslation(MeterCommandType.AccelerometerCalibration, Resources.AccelerometerCalibration);
            AddTranslation(MeterCommandType.ResetAlarms, Resources.ResetAllAlarms);
            AddTranslation(MeterCommandType.ResetSpecificAlarms, Resources.ResetSpecificAlarms);
            AddTranslation(MeterCommandType.SetEventsMode, Resources.EventsMode);
            AddTranslation(MeterCommandType.Connection, Resources.Connection);
            AddTranslation(MeterCommandType.CloseConnection, Resources.CloseConnection);
            AddTranslation(MeterCommandType.StartMSIMode, Resources.StartMSIMode);
            AddTranslation(MeterCommandType.StopMSIMode, Resources.StopMSIMode);
            AddTranslation(MeterCommandType.CheckPassword, Resources.CheckPassword);
            AddTranslation(MeterCommandType.ClearDataLog, Resources.ClearLogs);
            AddTranslation(MeterCommandType.Recording, Resources.Recording);
            // The text comes from Resources.ZeroFlowCalibration, not from a resource named after
            // the command. Search for that resource name when changing what this command shows.
            AddTranslation(MeterCommandType.StartAutoCalibration, Resources.ZeroFlowCalibration);
            AddTranslation(MeterCommandType.AcamRegisters, Resources.AcamRegisters);
            AddTranslation(MeterCommandType.AsicType, Resources.AsicType);
            // Reported while the meter data loads, so the login's progress needs its text.
            AddTranslation(MeterCommandType.AsicHighLowSetup, "Asic High Low Setup");
            AddTranslation(MeterCommandType.Stage2Calibration, Resources.Stage2Calibration);
            AddTranslation(MeterCommandType.AcamAdvConfig, Resources.AcamAdvConfig);
            AddTranslation(MeterCommandType.EnableAcamCalibration, Resources.EnableAcamCalibration);
            AddTranslation(MeterCommandType.DebugParams, Resources.DebugParams);
            AddTranslation(MeterCommandType.DebugParams, Resources.DebugParams);
            AddTranslation(MeterCommandType.AcamTestRegister, Resources.AcamTestRegister);
            AddTranslation(MeterCommandType.PulseAndQ420M, Resources.PulseAndQ420);
            AddTranslation(MeterCommandType.EncoderExtConfig, Resources.ExtendedEncoder);
            AddTranslation(MeterCommandType.PipeStandardType, Resources.PipeStandard);
            // Shows the member name itself as a fixed literal, so it is not taken from Resources.
            AddTranslation(MeterCommandType.GetIsAllegroMeter, "GetIsAllegroMeter");
            AddTranslation(MeterCommandType.AllegroConfig, Resources.AllegroConfiguration);
            AddTranslation(MeterCommandType.Table3ExtendedParams, Resources.Table3Extended);
            AddTranslation(MeterCommandType.Table3ExtendedPoint, "Table3ExtendedPoint");
            AddTranslation(MeterCommandType.MainHostConfig, "Main Host Config");
            AddTranslation(MeterCommandType.FlowTimingParam, "Flow Timing Param");
            // Unlike the short labels around it, this maps to a full sentence, and TranslateEnum
            // returns the sentence exactly as written.
            AddTranslation(MeterCommandType.RoleNotDefined, "Please make sure that a role has been assigned to you.");
            AddTranslation(MeterCommandType.LoraParameters, "Lora Configuration");
            AddTranslation(MeterCommandType.LoraConfig, "Lora Config");
            AddTranslation(MeterCommandType.LoraRTC, "Lora RTC Date Time");
            AddTranslation(MeterCommandType.EncoderMode, "Encoder Mode");
            // EncoderConfig shows the same EncoderConfiguration text as EncoderInterface.
            AddTranslation(MeterCommandType.EncoderConfig, Resources.EncoderConfiguration);
            AddTranslation(MeterCommandType.EncoderParams, Resources.EncoderParameters);
            // Fixed English literals like this one do not come from Resources, so they stay the
            // same whatever Resources returns.
            AddTranslation(MeterCommandType.EncoderPulses, "Encoder Pulses");
            AddTranslation(MeterCommandType.GetVolumeTotalizer, Resources.VolumeTotalizer);
            AddTranslation(MeterCommandType.GetVolumeTotalizerBackup, Resources.VolumeTotalizerBackup);
            AddTranslation(MeterCommandType.GetBatteryADC, "Battery ADC");
            AddTranslation(MeterCommandType.GetMaxLogInOneCommand, "Max Logs In One Command");
            AddTranslation(MeterCommandType.GetDataLogCount, "Data Log Count");
            AddTranslation(MeterCommandType.GetDataLog, Resources.Logs);
            AddTranslation(MeterCommandType.GetDataEventLog, "Data Event Log");
            AddTranslation(MeterCommandType.GetAccelerometerParams, Resources.Accelerometer);
            AddTranslation(MeterCommandType.GetIsSonataMeter, "GetIsSonataMeter");
            AddTranslation(MeterCommandType.GetOctaveLCDUpdate, "Octave LCD Update");
            AddTranslation(MeterCommandType.GetSonataLCDUpdate, "Sonata LCD Update");
            AddTranslation(MeterCommandType.SigfoxParameters, Resources.SigfoxParameters);
            AddTranslation(MeterCommandType.BackupParameters, "Backup Parameters");
            // SetAllegroFotaSize and SetAllegroFotaBlock both show UpdatingFirmware, so the two
            // steps look like one operation when shown.
            AddTranslation(MeterCommandType.SetAllegroFotaSize, Resources.UpdatingFirmware);
            AddTranslation(MeterCommandType.SetAllegroFotaBlock, Resources.UpdatingFirmware);
            // ResetAccumulatorCounter shares the ResetAccumulation text with ResetAccumulation.
            AddTranslation(MeterCommandType.ResetAccumulatorCounter, Resources.ResetAccumulation);

            // Every status text in this block is a fixed English literal, with no Resources
            // lookup.
            CreateDictionary(typeof(ResponseStatus));
            AddTranslation(ResponseStatus.Success, "Success");
            AddTranslation(ResponseStatus.Failure, "Operation Fail");
            AddTranslation(ResponseStatus.IlegalInputPtr, "Illegal Input Pointer");
            AddTranslation(ResponseStatus.IlegalInputValue, "Illegal Input Value");
            AddTranslation(ResponseStatus.UnknownCommandId, "Unknown Command ID");
            AddTranslation(ResponseStatus.ParseResponseError, "Parse Response Fail");
            AddTranslation(ResponseStatus.InInActivityAction, "In Inactivity Action");
            AddTranslation(ResponseStatus.SetVerifyValues, "Verify Set Values");
            AddTranslation(ResponseStatus.CommandFail, "Command Fail");
            AddTranslation(ResponseStatus.AlreadyInit, "Already Init");
            AddTranslation(ResponseStatus.NotMSIMode, "Not in MSI Mode");
            AddTranslation(ResponseStatus.VERSION_NOT_SUPPORTED, "Version Not Supported");
            AddTranslation(ResponseStatus.InitPortFail, "Init Port Fail");
            AddTranslation(ResponseStatus.StartMonitorPort, "Start Port Monitor Fail");
            AddTranslation(ResponseStatus.ClosePortFail, "Close Porte Fail");
            AddTranslation(ResponseStatus.TimeOutResponse, "Time out Response");
            AddTranslation(ResponseStatus.SendFail, "Send Command to Meter");
            AddTranslation(ResponseStatus.SetupPortFail, "Setup Port");
            AddTranslation(ResponseStatus.PurgePortFail, "Purge Port");
            AddTranslation(ResponseStatus.BreakFail, "Break Port");
            AddTranslation(ResponseStatus.WrongPassword, "Invalid Password");
            // SecurityLock, SimInitFail and SimCommandServer all map to "General". As with the
            // shared command texts, the status cannot be recovered from the text.
            AddTranslation(ResponseStatus.SecurityLock, "General");
            AddTranslation(ResponseStatus.AlreadyRecording, "Already Recording");
            AddTranslation(ResponseStatus.CreateFolderFail, "Create Folder Fail");
            AddTranslation(ResponseStatus.UnknownEventFormat, "Unknown Event Format");
            AddTranslation(ResponseStatus.RestoreDefaultFail, "Restore Defaults Fail");
            AddTranslation(ResponseStatus.ModuleCommunicationTimeout, "Module Communication Timeout");
            AddTranslation(ResponseStatus.SimInitFail, "General");
            AddTranslation(ResponseStatus.SimCommandServer, "General");

            // The text is the step size as digits. The member names count the zeros after the
            // point: Point1 gives "0.1", Point1Zero1 gives "0.01", Point2Zero1 gives "0.001" and
            // Point3Zero1 gives "0.0001".
            CreateDictionary(typeof(Resolution));
            AddTranslation(Resolution.Hundred, "100");
            AddTranslation(Resolution.One, "1");
            AddTranslation(Resolution.Point1, "0.1");
            AddTranslation(Resolution.Point1Zero1, "0.01");
            AddTranslation(Resolution.Point2Zero1, "0.001");
            AddTranslation(Resolution.Point3Zero1, "0.0001");
            AddTranslation(Resolution.Ten, "10");
            AddTranslation(Resolution.Thousand, "1000");
            AddTranslation(Resolution.TenThousand, "10000");

            CreateDictionary(typeof(DisplayMode));
            // Four texts, one per DisplayMode value registered here. Any other DisplayMode value
            // makes TranslateEnum throw.
            AddTranslation(DisplayMode.Alternate, Resources.DisplayAlternate);
            AddTranslation(DisplayMode.Forward, Resources.DisplayForward);
            AddTranslation(DisplayMode.NetSigned, Resources.DisplayNetSigned);
            AddTranslation(DisplayMode.NetUnsigned, Resources.DiaplayNetUnsigned);

            // Each text is built from five resource strings in the pattern FlowRate, ": ", the
            // flow unit, " - ", Volume, ": ", the volume unit. For example, FlowRateLtSVolumem3
            // joins FlowRate, LiterSec, Volume and M3 into "<FlowRate>: <LiterSec> - <Volume>:
            // <M3>".
            CreateDictionary(typeof(DisplayUnit));
            AddTranslation(DisplayUnit.FlowRateM3HVolumem3, Resources.FlowRate + ": " + Resources.M3H + " - " + Resources.Volume + ": " + Resources.M3);
            AddTranslation(DisplayUnit.FlowRateltSVolumem3, Resources.FlowRate + ": " + Resources.LiterSec + " - " + Resources.Volume + ": " + Resources.M3);
            AddTranslation(DisplayUnit.FlowRateIGPMVolumeImpGal, Resources.FlowRate + ": " + Resources.IGPM + " - " + Resources.Volume + ": " + Resources.IGAL);
            AddTranslation(DisplayUnit.FlowRateGPMVolumeGal, Resources.FlowRate + ": " + Resources.GPM + " - " + Resources.Volume + ": " + Resources.GAL);
            AddTranslation(DisplayUnit.FlowRateGPMVolumeFT3, Resources.FlowRate + ": " + Resources.GPM + " - " + Resources.Volume + ": " + Resources.Ft3);
            AddTranslation(DisplayUnit.FlowRateBPMVolumeBarrel, Resources.FlowRate + ": " + Resources.BPM + " - " + Resources.Volume + ": " + Resources.Barrel);
            AddTranslation(DisplayUnit.FlowRateGPMVolumeAI, Resources.FlowRate + ": " + Resources.GPM + " - " + Resources.Volume + ": " + Resources.AI);
            AddTranslation(DisplayUnit.FlowRateGPMVolumeAF, Resources.FlowRate + ": " + Resources.GPM + " - " + Resources.Volume + ": " + Resources.AF);
            // FlowRateLtMVolumem3 and FlowRateLtHVolumem3 differ only in the flow unit resource,
            // LiterMin versus LiterHour. Both use M3 for volume.
            AddTranslation(DisplayUnit.FlowRateLtMVolumem3, Resources.FlowRate + ": " + Resources.LiterMin + " - " + Resources.Volume + ": " + Resources.M3);
            AddTranslation(DisplayUnit.FlowRateLtHVolumem3, Resources.FlowRate + ": " + Resources.LiterHour + " - " + Resources.Volume + ": " + Resources.M3);
            // These two entries use the Litters resource for volume, where the entries above use
            // M3, IGAL, GAL, Ft3, Barrel, AI or AF.
            AddTranslation(DisplayUnit.FlowRateLtHVolumeL, Resources.FlowRate + ": " + Resources.LiterHour + " - " + Resources.Volume + ": " + Resources.Litters);
            AddTranslation(DisplayUnit.FlowRateLtSVolumeL, Resources.FlowRate + ": " + Resources.LiterSec + " - " + Resources.Volume + ": " + Resources.Litters);

            // Two-state types like this one map onto the shared Disable and Enable resources, so
            // changing those resources changes many dictionaries at once.
            CreateDictionary(typeof(DisplayFactorMode));
            AddTranslation(DisplayFactorMode.Disable, Resources.Disable);
            AddTranslation(DisplayFactorMode.Enable, Resources.Enable);

            // CounterType uses NetSigned and NetUnsigned resources that are separate from the
            // DisplayNetSigned and DiaplayNetUnsigned ones used by DisplayMode.
            CreateDictionary(typeof(CounterType));
            AddTranslation(CounterType.Backward, Resources.Backward);
            AddTranslation(CounterType.Forward, Resources.Forward);
            AddTranslation(CounterType.NetSigned, Resources.NetSigned);
            AddTranslation(CounterType.NetUnsigned, Resources.NetUnsigned);

            CreateDictionary(typeof(EncoderModeType));
            AddTranslation(EncoderModeType.EncoderOnly, Resources.Encoder);
            // A combined text built as "<Encoder> + <Pulse>". It uses the singular Pulse resource,
            // while PulseOnly on the next line uses Pulses.
            AddTranslation(EncoderModeType.EncoderPulses, Resources.Encoder + " + " + Resources.Pulse);
            AddTranslation(EncoderModeType.PulseOnly, Resources.Pulses);

            // The unit resources here, M3, Ft3, GAL, IGAL, AF, AI, Barrel and Litters, are the
            // same strings used by PulseUnit, CzUnits and the DisplayUnit compositions. Editing
            // one resource changes the text in all of these tables.
            CreateDictionary(typeof(ModulVolumeUnit));
            AddTranslation(ModulVolumeUnit.M3, Resources.M3);
            AddTranslation(ModulVolumeUnit.Ft3, Resources.Ft3);
            AddTranslation(ModulVolumeUnit.USGallon, Resources.GAL);
            AddTranslation(ModulVolumeUnit.ImpGallon, Resources.IGAL);
            AddTranslation(ModulVolumeUnit.AcreFeet, Resources.AF);
            AddTranslation(ModulVolumeUnit.AcreInch, Resources.AI);
            AddTranslation(ModulVolumeUnit.Barrel, Resources.Barrel);
            AddTranslation(ModulVolumeUnit.Liters, Resources.Litters);

            // FlowUnit texts are the same resources that appear inside the DisplayUnit
            // compositions, so a FlowUnit label and the flow part of a DisplayUnit label stay in
            // step.
            CreateDictionary(typeof(FlowUnit));
            AddTranslation(FlowUnit.M3H, Resources.M3H);
            AddTranslation(FlowUnit.LtrsSec, Resources.LiterSec);
            AddTranslation(FlowUnit.GalMin, Resources.GPM);
            AddTranslation(FlowUnit.ImpGalMin, Resources.IGPM);
            AddTranslation(FlowUnit.LiterMin, Resources.LiterMin);
            AddTranslation(FlowUnit.BarrelMin, Resources.BPM);
            AddTranslation(FlowUnit.LiterHour, Resources.LiterHour);

            // PulseOneMode.None is shown with the Disable text, and NetForward with Net.
            CreateDictionary(typeof(PulseOneMode));
            AddTranslation(PulseOneMode.Forward, Resources.Forward);
            AddTranslation(PulseOneMode.NetForward, Resources.Net);
            AddTranslation(PulseOneMode.None, Resources.Disable);
            AddTranslation(PulseOneMode.Reverse, Resources.Reverse);
            AddTranslation(PulseOneMode.ForwardAndReverse, Resources.ForwardAndReverse);

            // Four PulseTwoMode values are registered here, with no ForwardAndReverse entry as in
            // PulseOneMode. TranslateEnum throws NotImplementedException for any PulseTwoMode
            // value outside these four.
            CreateDictionary(typeof(PulseTwoMode));
            AddTranslation(PulseTwoMode.Forward, Resources.Forward);
            AddTranslation(PulseTwoMode.NetForward, Resources.Net);
            AddTranslation(PulseTwoMode.None, Resources.Disable);
            AddTranslation(PulseTwoMode.Reverse, Resources.Reverse);

            // Seven units are registered for PulseUnit, with no Liters entry as in
            // ModulVolumeUnit.
            CreateDictionary(typeof(PulseUnit));
            AddTranslation(PulseUnit.AF, Resources.AF);
            AddTranslation(PulseUnit.AI, Resources.AI);
            AddTranslation(PulseUnit.ImpGal, Resources.IGAL);
            AddTranslation(PulseUnit.Barrel, Resources.Barrel);
            AddTranslation(PulseUnit.FT3, Resources.Ft3);
            AddTranslation(PulseUnit.Gal, Resources.GAL);
            AddTranslation(PulseUnit.M3, Resources.M3);

            // OutputType.Pulse uses the plural Pulses text, and PulseAndMA420 reuses the
            // PulseAndQ420 text that the PulseAndQ420M command also shows.
            CreateDictionary(typeof(OutputType));
            AddTranslation(OutputType.Encoder, Resources.Encoder);
            AddTranslation(OutputType.MA420, Resources.MA420);
            AddTranslation(OutputType.NoOutput, Resources.NoOutput);
            AddTranslation(OutputType.Pulse, Resources.Pulses);
            AddTranslation(OutputType.Modbus, Resources.Modbus);
            AddTranslation(OutputType.Contazara, Resources.CZModule);
            AddTranslation(OutputType.Mbus, Resources.Mbus);
            AddTranslation(OutputType.PulseAndMA420, Resources.PulseAndQ420);
            AddTranslation(OutputType.ExtendedEncoder, Resources.ExtendedEncoder);

            // Several texts are the same resources as in OutputType, for example Encoder,
            // NoOutput, Pulses, CZModule and ExtendedEncoder. The two enum types still have
            // separate dictionaries, so adding or removing an entry in one leaves the other
            // untouched.
            CreateDictionary(typeof(SonataOutputType));
            AddTranslation(SonataOutputType.Encoder, Resources.Encoder);
            AddTranslation(SonataOutputType.NoOutput, Resources.NoOutput);
            AddTranslation(SonataOutputType.A3gNB, Resources.A3G_NB);
            AddTranslation(SonataOutputType.A3gDS, Resources.A3G_DS);
            AddTranslation(SonataOutputType.Pulse, Resources.Pulses);
            AddTranslation(SonataOutputType.Contazara, Resources.CZModule);
            AddTranslation(SonataOutputType.ExtendedEncoder, Resources.ExtendedEncoder);
            AddTranslation(SonataOutputType.Allegro, Resources.Allegro);
            AddTranslation(SonataOutputType.CzNBIoT, Resources.CzNBIoT);
            AddTranslation(SonataOutputType.WtNBIoT, Resources.WtNBIoT);
            AddTranslation(SonataOutputType.LORA, Resources.LORA);

            // Shown as a switch: Measurement maps to the Off text and Simulator to the On text.
            CreateDictionary(typeof(SimulationMode));
            AddTranslation(SimulationMode.Measurement, Resources.Off);
            AddTranslation(SimulationMode.Simulator, Resources.On);

            CreateDictionary(typeof(ModbusModeType));
            AddTranslation(ModbusModeType.ModbusOnly, Resources.Modbus);
            // Same "<first> + <Pulse>" pattern as EncoderModeType.EncoderPulses, here joining the
            // Modbus resource text with " + " and the Pulse resource text.
            AddTranslation(ModbusModeType.ModbusPulses, Resources.Modbus + " + " + Resources.Pulse);

            CreateDictionary(typeof(ModbusProtocol));
            AddTranslation(ModbusProtocol.Rtu, Resources.RTU);
            AddTranslation(ModbusProtocol.Ascii, Resources.ASCII);

            // ModbusParity.None uses the shared None resource, also used by CzAlarmType,
            // PressureValueType and WmbusHeaderData.
            CreateDictionary(typeof(ModbusParity));
            AddTranslation(ModbusParity.Even, Resources.Even);
            AddTranslation(ModbusParity.Odd, Resources.Odd);
            AddTranslation(ModbusParity.None, Resources.None);

            // The text is the baud rate as digits, for example "9600" for BaudRate9600. It is for
            // display only, and the enum value itself goes to the meter.
            CreateDictionary(typeof(ModbusBaudRate));
            AddTranslation(ModbusBaudRate.BaudRate2400, "2400");
            AddTranslation(ModbusBaudRate.BaudRate4800, "4800");
            AddTranslation(ModbusBaudRate.BaudRate9600, "9600");

            // ModbusDataRepresentation uses the Long and Short resources, which EventType also
            // uses for its own Long and Short values.
            CreateDictionary(typeof(ModbusDataRepresentation));
            AddTranslation(ModbusDataRepresentation.Long, Resources.Long);
            AddTranslation(ModbusDataRepresentation.Short, Resources.Short);

            CreateDictionary(typeof(ModbusStopBit));
            AddTranslation(ModbusStopBit.StopBit1, Resources.StopBit1);
            AddTranslation(ModbusStopBit.StopBit2, Resources.StopBit2);

            // ModbusMbusWorkMode.ByRequest shares the ByRequest text with
            // PressureReadMode.ByRequest.
            CreateDictionary(typeof(ModbusMbusWorkMode));
            AddTranslation(ModbusMbusWorkMode.ByRequest, Resources.ByRequest);
            AddTranslation(ModbusMbusWorkMode.Polling, Resources.Polling);

            CreateDictionary(typeof(AlarmOverPulseMode));
            AddTranslation(AlarmOverPulseMode.Off, Resources.Off);
            AddTranslation(AlarmOverPulseMode.On, Resources.On);

            // DayLightMode has three registered states: Disable plus two zone texts.
            // LoraDayLightMode below has only Disable and Enable.
            CreateDictionary(typeof(DayLightMode));
            AddTranslation(DayLightMode.Disable, Resources.Disable);
            AddTranslation(DayLightMode.EuZone, Resources.EUZone);
            AddTranslation(DayLightMode.UsZone, Resources.USZone);

            CreateDictionary(typeof(LoraDayLightMode));
            AddTranslation(LoraDayLightMode.Disable, Resources.Disable);
            AddTranslation(LoraDayLightMode.Enable, Resources.Enable);

            // Six CzUnits values are registered. AcreInch and Barrel entries like those in
            // ModulVolumeUnit are not added here.
            CreateDictionary(typeof(CzUnits));
            AddTranslation(CzUnits.M3, Resources.M3);
            AddTranslation(CzUnits.AcreFeet, Resources.AF);
            AddTranslation(CzUnits.ImpGallon, Resources.IGAL);
            AddTranslation(CzUnits.USGallon, Resources.GAL);
            AddTranslation(CzUnits.Ft3, Resources.Ft3);
            AddTranslation(CzUnits.Liters, Resources.Litters);

            // Insertion order does not matter. Lookups go by key only, so Quarterly listed before
            // Monthly has no effect on the result.
            CreateDictionary(typeof(CzSavePeriod));
            AddTranslation(CzSavePeriod.Weekly, Resources.Weekly);
            AddTranslation(CzSavePeriod.Quarterly, Resources.Quarterly);
            AddTranslation(CzSavePeriod.Monthly, Resources.Monthly);
            AddTranslation(CzSavePeriod.Bimonthly, Resources.Bimonthly);

            // CzAlarmPeriod.ThenMinutes maps to the TenMinutes resource. Use the member name as it
            // stands when adding or looking up this entry.
            CreateDictionary(typeof(CzAlarmPeriod));
            AddTranslation(CzAlarmPeriod.Seconds, Resources.Seconds);
            AddTranslation(CzAlarmPeriod.Minutes, Resources.Minutes);
            AddTranslation(CzAlarmPeriod.ThenMinutes, Resources.TenMinutes);
            AddTranslation(CzAlarmPeriod.Hours, Resources.Hours);
            AddTranslation(CzAlarmPeriod.Weeks, Resources.Weeks);
            AddTranslation(CzAlarmPeriod.Days, Resources.Days);
            AddTranslation(CzAlarmPeriod.Months, Resources.Months);

            // CzAlarmType.None shows the shared None text, and the two alarm values read the
            // ACUUMALARM and AUTOSETALARM resources.
            CreateDictionary(typeof(CzAlarmType));
            AddTranslation(CzAlarmType.None, Resources.None);
            AddTranslation(CzAlarmType.AcuumAlarm, Resources.ACUUMALARM);
            AddTranslation(CzAlarmType.AutoSetAlarm, Resources.AUTOSETALARM);

            CreateDictionary(typeof(MbusModeType));
            AddTranslation(MbusModeType.MbusOnly, Resources.Mbus);
            AddTranslation(MbusModeType.MbusPulses, Resources.Mbus + " + " + Resources.Pulse);

            // Three of the DisplayUnit compositions, built the same way. The texts equal those of
            // the matching DisplayUnit values but are separate strings in a separate dictionary.
            CreateDictionary(typeof(MbusDisplayUnit));
            AddTranslation(MbusDisplayUnit.FlowRateM3HVolumem3, Resources.FlowRate + ": " + Resources.M3H + " - " + Resources.Volume + ": " + Resources.M3);
            AddTranslation(MbusDisplayUnit.FlowRateGPMVolumeGal, Resources.FlowRate + ": " + Resources.GPM + " - " + Resources.Volume + ": " + Resources.GAL);
            AddTranslation(MbusDisplayUnit.FlowRateGPMVolumeFT3, Resources.FlowRate + ": " + Resources.GPM + " - " + Resources.Volume + ": " + Resources.Ft3);
           
            // The text is the step size as digits.
            CreateDictionary(typeof(MbusFlowResolution));
            // Same digits as the matching Resolution entries, but only down to Point2Zero1
            // ("0.001"). Resolution also has Point3Zero1.
            AddTranslation(MbusFlowResolution.Hundred, "100");
            AddTranslation(MbusFlowResolution.One, "1");
            AddTranslation(MbusFlowResolution.Point1, "0.1");
            AddTranslation(MbusFlowResolution.Point1Zero1, "0.01");
            AddTranslation(MbusFlowResolution.Point2Zero1, "0.001");
            AddTranslation(MbusFlowResolution.Ten, "10");
            AddTranslation(MbusFlowResolution.Thousand, "1000");
            AddTranslation(MbusFlowResolution.TenThousand, "10000");

            // Baud rates are shown as plain digits, for example "300" for BaudRate300. Only these
            // three MbusBaudRate values are registered.
            CreateDictionary(typeof(MbusBaudRate));
            AddTranslation(MbusBaudRate.BaudRate300, "300");
            AddTranslation(MbusBaudRate.BaudRate2400, "2400");
            AddTranslation(MbusBaudRate.BaudRate9600, "9600");

            // HolidayMode.Off uses the shared Off resource. The other three values each read a
            // resource with the same name as the member.
            CreateDictionary(typeof(HolidayMode));
            AddTranslation(HolidayMode.Off, Resources.Off);
            AddTranslation(HolidayMode.Halperin, Resources.Halperin);
            AddTranslation(HolidayMode.Glat, Resources.Glat);
            AddTranslation(HolidayMode.Zomet, Resources.Zomet);

            // EventType.ExtendedLong uses its own resource, while Short and Long reuse the texts
            // shown for ModbusDataRepresentation.
            CreateDictionary(typeof(EventType));
            AddTranslation(EventType.Short, Resources.Short);
            AddTranslation(EventType.Long, Resources.Long);
            AddTranslation(EventType.ExtendedLong, Resources.ExtendedLong);

            // TemperatureMode.Off shares the Off text, and the other two values read resources
            // named after the member, including the spelling Celcius.
            CreateDictionary(typeof(TemperatureMode));
            AddTranslation(TemperatureMode.Off, Resources.Off);
            AddTranslation(TemperatureMode.Celcius, Resources.Celcius);
            AddTranslation(TemperatureMode.Fahrenheit, Resources.Fahrenheit);

            CreateDictionary(typeof(LogMode));
            AddTranslation(LogMode.Disable, Resources.Disable);
            AddTranslation(LogMode.Enable, Resources.Enable);

            // UpdateMode maps Once, Period and Twice to resources of the same names.
            CreateDictionary(typeof(UpdateMode));
            AddTranslation(UpdateMode.Once, Resources.Once);
            AddTranslation(UpdateMode.Period, Resources.Period);
            AddTranslation(UpdateMode.Twice, Resources.Twice);

            // ModulePulseMode uses Disable for its off state, like PulseOneMode.None and
            // PulseTwoMode.None.
            CreateDictionary(typeof(ModulePulseMode));
            AddTranslation(ModulePulseMode.Disable, Resources.Disable);
            AddTranslation(ModulePulseMode.Forward, Resources.Forward);
            AddTranslation(ModulePulseMode.Net, Resources.Net);
            AddTranslation(ModulePulseMode.Reverse, Resources.Reverse);

            // The Format enum has two entries, Back and Variable, each read from a resource of the
            // same name.
            CreateDictionary(typeof(Format));
            AddTranslation(Format.Back, Resources.Back);
            AddTranslation(Format.Variable, Resources.Variable);

            // Manufacturer texts come from resources named after each member.
            CreateDictionary(typeof(Manufacturer));
            AddTranslation(Manufacturer.Velmera, Resources.Velmera);
            AddTranslation(Manufacturer.Sensus, Resources.Sensus);
            AddTranslation(Manufacturer.MasterMeter, Resources.MasterMeter);

            // FlowType maps Current, Maximum and Minimum to resources of the same names.
            CreateDictionary(typeof(FlowType));
            AddTranslation(FlowType.Current, Resources.Current);
            AddTranslation(FlowType.Maximum, Resources.Maximum);
            AddTranslation(FlowType.Minimum, Resources.Minimum);

            CreateDictionary(typeof(ExternalPower));
            AddTranslation(ExternalPower.Disable, Resources.Disable);
            AddTranslation(ExternalPower.Enable, Resources.Enable);

            // SleepModeEnable is an on/off pair using the shared Off and On resources.
            CreateDictionary(typeof(SleepModeEnable));
            AddTranslation(SleepModeEnable.Off, Resources.Off);
            AddTranslation(SleepModeEnable.On, Resources.On);

            // RecordingMode maps Auto and Manual to resources of the same names.
            CreateDictionary(typeof(RecordingMode));
            AddTranslation(RecordingMode.Auto, Resources.Auto);
            AddTranslation(RecordingMode.Manual, Resources.Manual);

            CreateDictionary(typeof(A3GTxMode));
            AddTranslation(A3GTxMode.Disable, Resources.Disable);
            AddTranslation(A3GTxMode.Enable, Resources.Enable);

            // A3GResolutionDisplay spans "0.01" (Point1Zero1) up to "100000" (HundredThousand). It
            // has no entries below 0.01, unlike Resolution.
            CreateDictionary(typeof(A3GResolutionDisplay));
            AddTranslation(A3GResolutionDisplay.Hundred, "100");
            AddTranslation(A3GResolutionDisplay.One, "1");
            AddTranslation(A3GResolutionDisplay.Point1, "0.1");
            AddTranslation(A3GResolutionDisplay.Point1Zero1, "0.01");
            AddTranslation(A3GResolutionDisplay.Ten, "10");
            AddTranslation(A3GResolutionDisplay.Thousand, "1000");
            AddTranslation(A3GResolutionDisplay.TenThousand, "10000");
            AddTranslation(A3GResolutionDisplay.HundredThousand, "100000");

            // Each text writes the digits in the member name, with the P as a decimal point. For
            // example, Fq912P681 gives "912.681" and Fq923P54625 gives "923.54625".
            CreateDictionary(typeof(A3GDsFrequency));
            AddTranslation(A3GDsFrequency.Fq905P4375, "905.4375");
            AddTranslation(A3GDsFrequency.Fq909P05925, "909.05925");
            AddTranslation(A3GDsFrequency.Fq912P681, "912.681");
            AddTranslation(A3GDsFrequency.Fq916P302, "916.302");
            AddTranslation(A3GDsFrequency.Fq919P9245, "919.9245");
            AddTranslation(A3GDsFrequency.Fq923P54625, "923.54625");

            CreateDictionary(typeof(A3GSelfActiveMode));
            AddTranslation(A3GSelfActiveMode.Off, Resources.Off);
            AddTranslation(A3GSelfActiveMode.On, Resources.On);

            CreateDictionary(typeof(A3GAutoResetAlarmMode));
            AddTranslation(A3GAutoResetAlarmMode.Disable, Resources.Disable);
            AddTranslation(A3GAutoResetAlarmMode.Enable, Resources.Enable);

            // A3GBeaconType texts come from resources named after each member, including TBR and
            // TBRSwitched.
            CreateDictionary(typeof(A3GBeaconType));
            AddTranslation(A3GBeaconType.ReadCurrent, Resources.ReadCurrent);
            AddTranslation(A3GBeaconType.TBR, Resources.TBR);
            AddTranslation(A3GBeaconType.TBRSwitched, Resources.TBRSwitched);

            CreateDictionary(typeof(A3GReadTimeMode));
            AddTranslation(A3GReadTimeMode.Disable, Resources.Disable);
            AddTranslation(A3GReadTimeMode.Enable, Resources.Enable);

            // Another Disable and Enable pair reading the same shared resources as the other A3G
            // switches above.
            CreateDictionary(typeof(A3GCcwUpdateMode));
            AddTranslation(A3GCcwUpdateMode.Disable, Resources.Disable);
            AddTranslation(A3GCcwUpdateMode.Enable, Resources.Enable);

            CreateDictionary(typeof(FlowDisplayFilterMode));
            AddTranslation(FlowDisplayFilterMode.Off, Resources.Off);
            AddTranslation(FlowDisplayFilterMode.On, Resources.On);

            // PressureReadMode adds Periodically and ByTime to the ByRequest text shared with
            // ModbusMbusWorkMode.
            CreateDictionary(typeof(PressureReadMode));
            AddTranslation(PressureReadMode.ByRequest, Resources.ByRequest);
            AddTranslation(PressureReadMode.Periodically, Resources.Periodically);
            AddTranslation(PressureReadMode.ByTime, Resources.ByTime);

            // The sensor types read the s20Bar and s50Bar resources. The resource names start with
            // a letter because a C# identifier cannot begin with a digit.
            CreateDictionary(typeof(PressureSensorType));
            AddTranslation(PressureSensorType.Type20Bar, Resources.s20Bar);
            AddTranslation(PressureSensorType.Type50Bar, Resources.s50Bar);

            // PressureValueType.None uses the shared None text, while BAR and PSI read resources
            // of the same names.
            CreateDictionary(typeof(PressureValueType));
            AddTranslation(PressureValueType.BAR, Resources.BAR);
            AddTranslation(PressureValueType.PSI, Resources.PSI);
            AddTranslation(PressureValueType.None, Resources.None);

            // Enable is registered before Disable here, the reverse of the other pairs. That order
            // has no effect on lookups.
            CreateDictionary(typeof(PressureSensorReadTimeMode));
            AddTranslation(PressureSensorReadTimeMode.Enable, Resources.Enable);
            AddTranslation(PressureSensorReadTimeMode.Disable, Resources.Disable);

            // LCDType.Raw is shown with the RestOfTheWorld text. Alpha and USA read the
            // AlphaVersion and USAVersion resources.
            CreateDictionary(typeof(LCDType));
            AddTranslation(LCDType.Alpha, Resources.AlphaVersion);
            AddTranslation(LCDType.USA, Resources.USAVersion);
            AddTranslation(LCDType.Raw, Resources.RestOfTheWorld);

            // Fixed literals equal to the member names, so these texts do not change with
            // Resources.
            CreateDictionary(typeof(WmbusMode));
            AddTranslation(WmbusMode.C1, "C1");
            AddTranslation(WmbusMode.S1, "S1");
            AddTranslation(WmbusMode.T1, "T1");

            CreateDictionary(typeof(WmbusHeaderData));
            AddTranslation(WmbusHeaderData.None, Resources.None);
            AddTranslation(WmbusHeaderData.Short, Resources.Short);

            // Same digits as MbusFlowResolution, from "0.001" up to "10000".
            CreateDictionary(typeof(WmbusResolution));
            AddTranslation(WmbusResolution.Hundred, "100");
            AddTranslation(WmbusResolution.One, "1");
            AddTranslation(WmbusResolution.Point1, "0.1");
            AddTranslation(WmbusResolution.Point1Zero1, "0.01");
            AddTranslation(WmbusResolution.Point2Zero1, "0.001");
            AddTranslation(WmbusResolution.Ten, "10");
            AddTranslation(WmbusResolution.Thousand, "1000");
            AddTranslation(WmbusResolution.TenThousand, "10000");

            CreateDictionary(typeof(WmbusTxEnableMode));
            AddTranslation(WmbusTxEnableMode.Disable, Resources.Disable);
            AddTranslation(WmbusTxEnableMode.Enable, Resources.Enable);

            CreateDictionary(typeof(WmbusSelfActiveMode));
            AddTranslation(WmbusSelfActiveMode.Off, Resources.Off);
            AddTranslation(WmbusSelfActiveMode.On, Resources.On);

            // TestModeState is an on/off pair built from the shared Off and On resources.
            CreateDictionary(typeof(TestModeState));
            AddTranslation(TestModeState.Off, Resources.Off);
            AddTranslation(TestModeState.On, Resources.On);

            // SystemNotificationType.Question is shown with the PleaseConfirm text rather than a
            // resource named Question.
            CreateDictionary(typeof(SystemNotificationType));
            AddTranslation(SystemNotificationType.Error, Resources.Error);
            AddTranslation(SystemNotificationType.Information, Resources.Information);
            AddTranslation(SystemNotificationType.Question, Resources.PleaseConfirm);
            AddTranslation(SystemNotificationType.Warning, Resources.Warning);

            // PulseAndQ420mA reuses the PulseAndQ420 text, and Q420mAOnly reads the I4_20mA
            // resource.
            CreateDictionary(typeof(PulseAndQ420Type));
            AddTranslation(PulseAndQ420Type.PulseAndQ420mA, Resources.PulseAndQ420);
            AddTranslation(PulseAndQ420Type.Q420mAOnly, Resources.I4_20mA);

            CreateDictionary(typeof(EncoderExtMessageType));
            AddTranslation(EncoderExtMessageType.Standard, Resources.Standard);
            AddTranslation(EncoderExtMessageType.Extended, Resources.Extended);
            // ExtendedMM is a fixed literal, while Standard and Extended come from Resources.
            AddTranslation(EncoderExtMessageType.ExtendedMM, "Extended MM");

            // Each digit count is shown as a single digit, for example "4" for ExtNumDigits_4.
            // TranslateEnum throws for any EncoderExtNumDigits value not listed here.
            CreateDictionary(typeof(EncoderExtNumDigits));
            AddTranslation(EncoderExtNumDigits.ExtNumDigits_1, "1");
            AddTranslation(EncoderExtNumDigits.ExtNumDigits_2, "2");
            AddTranslation(EncoderExtNumDigits.ExtNumDigits_3, "3");
            AddTranslation(EncoderExtNumDigits.ExtNumDigits_4, "4");
            AddTranslation(EncoderExtNumDigits.ExtNumDigits_5, "5");
            AddTranslation(EncoderExtNumDigits.ExtNumDigits_6, "6");
            AddTranslation(EncoderExtNumDigits.ExtNumDigits_7, "7");
            AddTranslation(EncoderExtNumDigits.ExtNumDigits_9, "9");

            CreateDictionary(typeof(AlarmLeakageStop));
            // Like the pipe-burst tables below, these texts are minute counts without a unit, for
            // example "15" for Minutes_15.
            AddTranslation(AlarmLeakageStop.Minutes_15, "15");
            AddTranslation(AlarmLeakageStop.Minutes_30, "30");
            AddTranslation(AlarmLeakageStop.Minutes_45, "45");
            AddTranslation(AlarmLeakageStop.Minutes_60, "60");

            // Bare minute counts without a unit, for example "2" for Minutes_2.
            CreateDictionary(typeof(AlarmPipeBurstStop));
            AddTranslation(AlarmPipeBurstStop.Minutes_2, "2");
            AddTranslation(AlarmPipeBurstStop.Minutes_4, "4");
            AddTranslation(AlarmPipeBurstStop.Minutes_6, "6");
            AddTranslation(AlarmPipeBurstStop.Minutes_8, "8");
            AddTranslation(AlarmPipeBurstStop.Minutes_10, "10");

            // AlarmPipeBurstStart and AlarmPipeBurstStop both have a Minutes_10 member shown as
            // "10". They are still separate keys because each type has its own dictionary.
            CreateDictionary(typeof(AlarmPipeBurstStart));
            AddTranslation(AlarmPipeBurstStart.Minutes_10, "10");
            AddTranslation(AlarmPipeBurstStart.Minutes_12, "12");
            AddTranslation(AlarmPipeBurstStart.Minutes_14, "14");
            AddTranslation(AlarmPipeBurstStart.Minutes_16, "16");
            AddTranslation(AlarmPipeBurstStart.Minutes_18, "18");
            AddTranslation(AlarmPipeBurstStart.Minutes_20, "20");
            AddTranslation(AlarmPipeBurstStart.Minutes_30, "30");
            AddTranslation(AlarmPipeBurstStart.Minutes_40, "40");
            AddTranslation(AlarmPipeBurstStart.Minutes_50, "50");
            AddTranslation(AlarmPipeBurstStart.Minutes_60, "60");

            // The same step-size digits as Resolution, from "0.0001" for Point3Zero1 up to
            // "10000".
            CreateDictionary(typeof(AllegroResolutionDisplay));
            AddTranslation(AllegroResolutionDisplay.Point3Zero1, "0.0001");
            AddTranslation(AllegroResolutionDisplay.Point2Zero1, "0.001");
            AddTranslation(AllegroResolutionDisplay.Point1Zero1, "0.01");
            AddTranslation(AllegroResolutionDisplay.Point1, "0.1");
            AddTranslation(AllegroResolutionDisplay.One, "1");
            AddTranslation(AllegroResolutionDisplay.Ten, "10");
            AddTranslation(AllegroResolutionDisplay.Hundred, "100");
            AddTranslation(AllegroResolutionDisplay.Thousand, "1000");
            AddTranslation(AllegroResolutionDisplay.TenThousand, "10000");

            CreateDictionary(typeof(LoraResolutionDisplay));
            // Point4Zero1 continues the zero-count pattern one step further than the other tables
            // and gives "0.00001". At the top end, the member hundredThousand, lowercase as
            // declared, gives "100000".
            AddTranslation(LoraResolutionDisplay.Point4Zero1, "0.00001");
            AddTranslation(LoraResolutionDisplay.Point3Zero1, "0.0001");
            AddTranslation(LoraResolutionDisplay.Point2Zero1, "0.001");
            AddTranslation(LoraResolutionDisplay.Point1Zero1, "0.01");
            AddTranslation(LoraResolutionDisplay.Point1, "0.1");
            AddTranslation(LoraResolutionDisplay.One, "1");
            AddTranslation(LoraResolutionDisplay.Ten, "10");
            AddTranslation(LoraResolutionDisplay.Hundred, "100");
            AddTranslation(LoraResolutionDisplay.Thousand, "1000");
            AddTranslation(LoraResolutionDisplay.TenThousand, "10000");
            AddTranslation(LoraResolutionDisplay.hundredThousand, "100000");

            // RadioModuleStatus texts are fixed English literals, with spaces added where the
            // member name is two words, for example ActiveFix becomes "Active Fix".
            CreateDictionary(typeof(RadioModuleStatus));
            AddTranslation(RadioModuleStatus.Storage, "Storage");
            AddTranslation(RadioModuleStatus.Production, "Production");
            AddTranslation(RadioModuleStatus.QA, "QA");
            AddTranslation(RadioModuleStatus.ActiveFix, "Active Fix");
            AddTranslation(RadioModuleStatus.DriveBy, "Drive By");
        }

        /// <summary>
        /// Lets callers drop a text at run time. After removal, TranslateEnum throws for that value
        /// until AddTranslation is called for it again. To replace a text, call this first, because
        /// AddTranslation keeps an existing entry.
        /// </summary>
        public static void RemoveTranslation(Enum pEnum)
        {
            // An unregistered enum type is ignored, and a null argument fails here with
            // NullReferenceException, before any lookup.
            if (TranslationsDictionary.TryGetValue(pEnum.GetType(), out var dictionary))
            {
                // Dictionary.Remove returns false and changes nothing when the value was never
                // added, so removing twice is harmless.
                dictionary.Remove(pEnum);
            }
        }

        /// <summary>
        /// Stores pTranslation under pEnum in that enum type's dictionary. The dictionary must
        /// already exist, which for every type listed in the static constructor it does. For a
        /// value that is already present, the existing text stays and the new one is dropped
        /// silently.
        /// </summary>
        public static void AddTranslation(Enum pEnum, string pTranslation)
        {
            // The lookup uses the runtime type of the boxed value. A null pEnum throws
            // NullReferenceException here, outside the try block.
            if (TranslationsDictionary.TryGetValue(pEnum.GetType(), out var dictionary))
            {
                try
                {
                    // Dictionary.Add throws ArgumentException on a duplicate key. The catch below
                    // catches every exception type, so the first text added for a value wins.
                    dictionary.Add(pEnum, pTranslation);
                }
                catch (Exception)
                {
                    //Was added Already
                }
            }
            else
            {
                // Types are only created in the static constructor, so calling this for an enum
                // type not set up there always ends here.
                throw new NotImplementedException($"Enum {pEnum} does not have a translation dictionary");
            }
        }

        /// <summary>
        /// Only the static constructor calls this, so the set of enum types is fixed after
        /// start-up. Adding the same type twice would throw ArgumentException from Dictionary.Add
        /// and leave the class uninitialised.
        /// </summary>
        private static void CreateDictionary(Type pType)
        {
            TranslationsDictionary.Add(pType, new Dictionary<Enum, string>());
        }

        /// <summary>
        /// Extension method on any enum value that returns the stored text. It never falls back to
        /// ToString(): a missing type or value throws NotImplementedException. For example, an
        /// integer cast to FlowUnit that matches none of the seven registered values throws.
        /// </summary>
        public static string TranslateEnum(this Enum pEnum)
        {
            // A nullable enum with a value boxes to its underlying enum, so GetType() finds the
            // right dictionary. A null receiver throws NullReferenceException here.
            if (TranslationsDictionary.TryGetValue(pEnum.GetType(), out var dictionary))
            {
                // Boxed enum equality compares the underlying value, so a value read from the
                // meter matches the entry added in the constructor.
                if (dictionary.TryGetValue(pEnum, out var str))
                {
                    return str;
                }

                // The type is known but this value has no entry, either because it was never added
                // or because RemoveTranslation dropped it.
                throw new NotImplementedException($"Enum {pEnum} has not translation");
            }

            // No CreateDictionary call was made for this enum type, so none of its values can be
            // translated.
            throw new NotImplementedException($"Enum {pEnum} does not have a translation dictionary");
        }
    }
}

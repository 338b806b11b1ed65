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
    public static class EnumTranslator
    {
        /// <summary>
        /// Outer key is the enum's runtime type and inner key is the boxed value. Lookups only
        /// match when the value keeps its own enum type; the same number cast to another enum finds
        /// a different table or none.
        /// </summary>
        private static readonly Dictionary<Type, Dictionary<Enum, string>> TranslationsDictionary;

        /// <summary>
        /// Runs once, on first use of the class. Every Resources value is read here and stored as a
        /// plain string. Text therefore follows the UI culture in effect at that moment, and a
        /// later culture change does not update it. Literal strings are not localized at all.
        /// </summary>
        static EnumTranslator()
        {
            // Must be built before any CreateDictionary or AddTranslation call below, since both
            // use it directly.
            TranslationsDictionary = new Dictionary<Type, Dictionary<Enum, string>>();

            // Several commands share one text, for example SecuritySettings and SecurityStatus.
            // The text therefore cannot be used to recover the command.
            CreateDictionary(typeof(MeterCommandType));
            // Literal text, unlike most entries, so it does not change with the UI culture.
            AddTranslation(MeterCommandType.Verbose, "General");
            AddTranslation(MeterCommandType.SimulationParameters, Resources.SimulationParameters);
            AddTranslation(MeterCommandType.EventDataLog, Resources.EventType);
            AddTranslation(MeterCommandType.Holiday, Resources.Holiday);
            AddTranslation(MeterCommandType.SecuritySettings, Resources.SecuritySettings);
            AddTranslation(MeterCommandType.Password, Resources.Passwords);
            AddTranslation(MeterCommandType.SecurityStatus, Resources.SecuritySettings);
            AddTranslation(MeterCommandType.Temperature, Resources.Temperature);
            AddTranslation(MeterCommandType.SleepMode, Resources.SleepMode);
            AddTranslation(MeterCommandType.Pulses, Resources.Pulses);
            AddTranslation(MeterCommandType.DataLog, Resources.Calibration);
            AddTranslation(MeterCommandType.A420, Resources.MA420);
            AddTranslation(MeterCommandType.Encoder, Resources.EncoderConfiguration);
            AddTranslation(MeterCommandType.DFlow, Resources.DFlow);
            AddTranslation(MeterCommandType.GeneralStatus, Resources.CommunicationMode);
            AddTranslation(MeterCommandType.RTCDateTime, Resources.RTCDateTime);
            AddTranslation(MeterCommandType.Table3, Resources.Table3);
            AddTranslation(MeterCommandType.Table3Point, Resources.Table3);
            AddTranslation(MeterCommandType.DisplaySettings, Resources.DisplaySettings);
            AddTranslation(MeterCommandType.Communication, Resources.CommunicationTimeout);
            AddTranslation(MeterCommandType.MeterID, Resources.MeterID);
            AddTranslation(MeterCommandType.FWVer, Resources.FWVer);
            AddTranslation(MeterCommandType.ASICVer, Resources.AsicVersion);
            AddTranslation(MeterCommandType.FlowRateAlarm, Resources.FlowRateAlarm);
            AddTranslation(MeterCommandType.FlowRateCutoff, Resources.FlowRateCutoff);
            AddTranslation(MeterCommandType.Pipe, Resources.Pipe);
            AddTranslation(MeterCommandType.TicksCount, Resources.Ticks);
            AddTranslation(MeterCommandType.ModbusConfiguration, Resources.ModbusConfiguration);
            AddTranslation(MeterCommandType.MbusConfiguration, Resources.MbusConfiguration);
            AddTranslation(MeterCommandType.PulsesAlarms, Resources.PulsesAlarms);
            AddTranslation(MeterCommandType.MbusPulsesAlarms, Resources.PulsesAlarms);
            AddTranslation(MeterCommandType.DisplayFactor, Resources.DisplayFactor);
            AddTranslation(MeterCommandType.CzBaseConfiguration, Resources.BellanorBaseConfiguration);
            AddTranslation(MeterCommandType.CzConfiguration, Resources.BellanorConfiguration);
            AddTranslation(MeterCommandType.Alarms, Resources.Alarms);
            AddTranslation(MeterCommandType.FlowAlarmDuration, Resources.FlowAlarmDuration);
            AddTranslation(MeterCommandType.LogAlarm, Resources.LogAlarm);
            AddTranslation(MeterCommandType.A3GConfiguration, Resources.A3GConfiguration);
            AddTranslation(MeterCommandType.A3GAdvConfiguration, Resources.A3GAdvConfiguration);
            AddTranslation(MeterCommandType.A3GAdvConfigurationWrite, Resources.A3GAdvConfiguration);
            AddTranslation(MeterCommandType.A3GDsParameters, Resources.A3GDsParameters);
            AddTranslation(MeterCommandType.ScreenType, Resources.ScreenType);
            AddTranslation(MeterCommandType.FlowSamples, Resources.DFlow);
            AddTranslation(MeterCommandType.FlowSamplesPoint, Resources.DFlow);
            AddTranslation(MeterCommandType.PressureValue, Resources.PressureValue);
            AddTranslation(MeterCommandType.MbusAdvConfiguration, Resources.MbusAdvConfiguration);
            AddTranslation(MeterCommandType.FlowFilter, Resources.FlowDisplayFilter);
            AddTranslation(MeterCommandType.PressureSensorConfig, Resources.PressureSensorConfig);
            AddTranslation(MeterCommandType.LeakageThresholdOutput, Resources.LogAlarm);
            AddTranslation(MeterCommandType.WmbusConfiguration, Resources.WmbusConfiguration);
            AddTranslation(MeterCommandType.WmbusInformation, Resources.WmbusInfo);
            AddTranslation(MeterCommandType.TestMode, Resources.TestMode);
            AddTranslation(MeterCommandType.CloseThresholdPulse, Resources.Pulses);
            AddTranslation(MeterCommandType.ResetAccumulation, Resources.ResetAccumulation);
            AddTranslation(MeterCommandType.SaveFactorySettings, Resources.SavingFactorySettings);
            AddTranslation(MeterCommandType.RestoreFactorySettings, Resources.RestoringFactorySettings);
            AddTranslation(MeterCommandType.SaveDistributorySettings, Resources.SavingDistributorSettings);
            AddTranslation(MeterCommandType.RestoreBackup, Resources.Restore);
            AddTranslation(MeterCommandType.LCDTest, Resources.LCDTest);
            AddTranslation(MeterCommandType.AccelerometerCalibration, Resources.AccelerometerCalibration);
            AddTranslation(MeterCommandType.ResetAllAlarms, Resources.ResetAllAlarms);
            AddTranslation(MeterCommandType.ResetSpecificAlarms, Resources.ResetSpecificAlarms);
            AddTranslation(MeterCommandType.EventsMode, Resources.EventsMode);
            AddTranslation(MeterCommandType.CreateConnection, Resources.Connection);
            AddTranslation(MeterCommandType.CloseConnection, Resources.CloseConnection);
            AddTranslation(MeterCommandType.StartMSIMode, Resources.StartMSIMode);
            AddTranslation(MeterCommandType.StopMSIMode, Resources.StopMSIMode);
            AddTranslation(MeterCommandType.CheckPassword, Resources.CheckPassword);
            AddTranslation(MeterCommandType.ClearLogs, Resources.ClearLogs);
            AddTranslation(MeterCommandType.StartRecording, Resources.Recording);
            AddTranslation(MeterCommandType.TestThreshold, Resources.ZeroFlowCalibration);
            AddTranslation(MeterCommandType.Reads, Resources.AcamRegisters);
            AddTranslation(MeterCommandType.ReadData, Resources.AsicType);
            AddTranslation(MeterCommandType.S2Calibration, Resources.Stage2Calibration);
            AddTranslation(MeterCommandType.BlockConfiguration, Resources.AcamAdvConfig);
            AddTranslation(MeterCommandType.EnableCalibration, Resources.EnableAcamCalibration);
            AddTranslation(MeterCommandType.DebugParamsWrite, Resources.DebugParams);
            AddTranslation(MeterCommandType.DebugParamsRead, Resources.DebugParams);
            AddTranslation(MeterCommandType.WriteRegisters, Resources.AcamTestRegister);
            AddTranslation(MeterCommandType.PulseAndQ420, Resources.PulseAndQ420);
            AddTranslation(MeterCommandType.ExtendedEncoder, Resources.ExtendedEncoder);
            AddTranslation(MeterCommandType.PipeStandard, Resources.PipeStandard);
            // Literal text, shown the same in every culture.
            AddTranslation(MeterCommandType.GetIsAllegroMeter, "GetIsAllegroMeter");
            AddTranslation(MeterCommandType.AllegroConfiguration, Resources.AllegroConfiguration);
            AddTranslation(MeterCommandType.Table3Extended, Resources.Table3Extended);
            AddTranslation(MeterCommandType.Table3ExtendedPoint, "Table3ExtendedPoint");
            AddTranslation(MeterCommandType.MainHostConfig, "Main Host Config");
            AddTranslation(MeterCommandType.FlowTimingParam, "Flow Timing Param");
            // This value maps to a full user message rather than a command name. Whatever shows
            // command text will show this sentence.
            AddTranslation(MeterCommandType.NotOctaveUser, "Please make sure that a role has been assigned to you.");
            AddTranslation(MeterCommandType.LoraConfiguration, "Lora Configuration");
            AddTranslation(MeterCommandType.LoraConfig, "Lora Config");
            AddTranslation(MeterCommandType.LoraRtcDateTime, "Lora RTC Date Time");

            // Several statuses share "General", so the text alone cannot tell which status was
            // returned.
            CreateDictionary(typeof(ResponseStatus));
            AddTranslation(ResponseStatus.Success, "Success");
            AddTranslation(ResponseStatus.OperationFail, "Operation Fail");
            AddTranslation(ResponseStatus.IllegalInputPointer, "Illegal Input Pointer");
            AddTranslation(ResponseStatus.IllegalInputValue, "Illegal Input Value");
            AddTranslation(ResponseStatus.UnknowCommandID, "Unknown Command ID");
            AddTranslation(ResponseStatus.ParseRespFail, "Parse Response Fail");
            AddTranslation(ResponseStatus.InManualAction, "In Inactivity Action");
            AddTranslation(ResponseStatus.VerifySetValues, "Verify Set Values");
            AddTranslation(ResponseStatus.CommandFail, "Command Fail");
            AddTranslation(ResponseStatus.AlreadyInit, "Already Init");
            AddTranslation(ResponseStatus.NotInMSIMode, "Not in MSI Mode");
            AddTranslation(ResponseStatus.InitPortFail, "Init Port Fail");
            AddTranslation(ResponseStatus.StartPortMonitorFail, "Start Port Monitor Fail");
            AddTranslation(ResponseStatus.ClosePortFail, "Close Porte Fail");
            AddTranslation(ResponseStatus.TimeoutResp, "Time out Response");
            AddTranslation(ResponseStatus.SendingCmdToMeter, "Send Command to Meter");
            AddTranslation(ResponseStatus.SetUpPort, "Setup Port");
            AddTranslation(ResponseStatus.PurgePort, "Purge Port");
            AddTranslation(ResponseStatus.BreakPort, "Break Port");
            AddTranslation(ResponseStatus.InvalidPassword, "Invalid Password");
            AddTranslation(ResponseStatus.BiddingSessionIssue, "General");
            AddTranslation(ResponseStatus.AlreadyRecording, "Already Recording");
            AddTranslation(ResponseStatus.CreateFolderFail, "Create Folder Fail");
            AddTranslation(ResponseStatus.UnknownEventFormat, "Unknown Event Format");
            AddTranslation(ResponseStatus.RestoreDefaultsFail, "Restore Defaults Fail");
            AddTranslation(ResponseStatus.ModuleCommTimeout, "Module Communication Timeout");
            AddTranslation(ResponseStatus.GeneralError, "General");
            AddTranslation(ResponseStatus.BrokenOperationTimeout, "General");

            // Registration order does not matter, since lookups go by key and the table is never
            // enumerated. Each text is the step size written out, for example "0.01" for High.
            CreateDictionary(typeof(Resolution));
            AddTranslation(Resolution.ThaoudSandExtraLarge, "100");
            AddTranslation(Resolution.Low, "1");
            AddTranslation(Resolution.Medium, "0.1");
            AddTranslation(Resolution.High, "0.01");
            AddTranslation(Resolution.VeryHigh, "0.001");
            AddTranslation(Resolution.Ultra, "0.0001");
            AddTranslation(Resolution.ThaoudSandLarge, "10");
            AddTranslation(Resolution.ThaoudSandMedium, "1000");
            AddTranslation(Resolution.ThaoudSandSmall, "10000");

            CreateDictionary(typeof(DisplayMode));
            AddTranslation(DisplayMode.Alternate, Resources.DisplayAlternate);
            AddTranslation(DisplayMode.Forward, Resources.DisplayForward);
            AddTranslation(DisplayMode.Net, Resources.DisplayNetSigned);
            AddTranslation(DisplayMode.ABS, Resources.DiaplayNetUnsigned);

            CreateDictionary(typeof(DisplayUnit));
            // Each entry is built as flow-rate label, unit, " - ", volume label, unit.
            // DisplayUnit1 reads like "<FlowRate>: <M3H> - <Volume>: <M3>", with each part taken
            // from the current culture's resources.
            AddTranslation(DisplayUnit.DisplayUnit1, Resources.FlowRate + ": " + Resources.M3H + " - " + Resources.Volume + ": " + Resources.M3);
            AddTranslation(DisplayUnit.DisplayUnit2, Resources.FlowRate + ": " + Resources.LiterSec + " - " + Resources.Volume + ": " + Resources.M3);
            AddTranslation(DisplayUnit.DisplayUnit6, Resources.FlowRate + ": " + Resources.IGPM + " - " + Resources.Volume + ": " + Resources.IGAL);
            AddTranslation(DisplayUnit.DisplayUnit3, Resources.FlowRate + ": " + Resources.GPM + " - " + Resources.Volume + ": " + Resources.GAL);
            AddTranslation(DisplayUnit.DisplayUnit4, Resources.FlowRate + ": " + Resources.GPM + " - " + Resources.Volume + ": " + Resources.Ft3);
            AddTranslation(DisplayUnit.DisplayUnit8, Resources.FlowRate + ": " + Resources.BPM + " - " + Resources.Volume + ": " + Resources.Barrel);
            AddTranslation(DisplayUnit.DisplayUnit7, Resources.FlowRate + ": " + Resources.GPM + " - " + Resources.Volume + ": " + Resources.AI);
            AddTranslation(DisplayUnit.DisplayUnit5, Resources.FlowRate + ": " + Resources.GPM + " - " + Resources.Volume + ": " + Resources.AF);
            AddTranslation(DisplayUnit.DisplayUnit9, Resources.FlowRate + ": " + Resources.LiterMin + " - " + Resources.Volume + ": " + Resources.M3);
            AddTranslation(DisplayUnit.DisplayUnit10, Resources.FlowRate + ": " + Resources.LiterHour + " - " + Resources.Volume + ": " + Resources.M3);
            AddTranslation(DisplayUnit.DisplayUnit12, Resources.FlowRate + ": " + Resources.LiterHour + " - " + Resources.Volume + ": " + Resources.Litters);
            AddTranslation(DisplayUnit.DisplayUnit13, Resources.FlowRate + ": " + Resources.LiterSec + " - " + Resources.Volume + ": " + Resources.Litters);

            CreateDictionary(typeof(DisplayFactorMode));
            AddTranslation(DisplayFactorMode.Disabled, Resources.Disable);
            AddTranslation(DisplayFactorMode.Enabled, Resources.Enable);

            CreateDictionary(typeof(CounterType));
            AddTranslation(CounterType.Backward, Resources.Backward);
            AddTranslation(CounterType.Forward, Resources.Forward);
            AddTranslation(CounterType.SignedNet, Resources.NetSigned);
            AddTranslation(CounterType.UnsignedNet, Resources.NetUnsigned);

            CreateDictionary(typeof(EncoderModeType));
            AddTranslation(EncoderModeType.Encoders, Resources.Encoder);
            // Combined modes join two resource texts with " + ". The result depends on both
            // strings at start-up.
            AddTranslation(EncoderModeType.EncodersAndPulse, Resources.Encoder + " + " + Resources.Pulse);
            AddTranslation(EncoderModeType.Pulses, Resources.Pulses);

            CreateDictionary(typeof(ModulVolumeUnit));
            AddTranslation(ModulVolumeUnit.m3, Resources.M3);
            AddTranslation(ModulVolumeUnit.CFt3, Resources.Ft3);
            AddTranslation(ModulVolumeUnit.Gal, Resources.GAL);
            AddTranslation(ModulVolumeUnit.IGal, Resources.IGAL);
            AddTranslation(ModulVolumeUnit.Af, Resources.AF);
            AddTranslation(ModulVolumeUnit.Ai, Resources.AI);
            AddTranslation(ModulVolumeUnit.Barrel, Resources.Barrel);
            AddTranslation(ModulVolumeUnit.Litters, Resources.Litters);

            CreateDictionary(typeof(FlowUnit));
            AddTranslation(FlowUnit.M3PerHour, Resources.M3H);
            AddTranslation(FlowUnit.LiterPerSec, Resources.LiterSec);
            AddTranslation(FlowUnit.GallonPerMinute, Resources.GPM);
            AddTranslation(FlowUnit.ImpGallonPerMinute, Resources.IGPM);
            AddTranslation(FlowUnit.LiterPerMinute, Resources.LiterMin);
            AddTranslation(FlowUnit.BarrelPerMinute, Resources.BPM);
            AddTranslation(FlowUnit.LiterPerHour, Resources.LiterHour);

            CreateDictionary(typeof(PulseOneMode));
            AddTranslation(PulseOneMode.Forward, Resources.Forward);
            AddTranslation(PulseOneMode.Net, Resources.Net);
            AddTranslation(PulseOneMode.Disabled, Resources.Disable);
            AddTranslation(PulseOneMode.Reverse, Resources.Reverse);
            AddTranslation(PulseOneMode.ForwardAndReverse, Resources.ForwardAndReverse);

            CreateDictionary(typeof(PulseTwoMode));
            AddTranslation(PulseTwoMode.Forward, Resources.Forward);
            AddTranslation(PulseTwoMode.Net, Resources.Net);
            AddTranslation(PulseTwoMode.Disabled, Resources.Disable);
            AddTranslation(PulseTwoMode.Reverse, Resources.Reverse);

            CreateDictionary(typeof(PulseUnit));
            AddTranslation(PulseUnit.Af, Resources.AF);
            AddTranslation(PulseUnit.Ai, Resources.AI);
            AddTranslation(PulseUnit.IGal, Resources.IGAL);
            AddTranslation(PulseUnit.Barrel, Resources.Barrel);
            AddTranslation(PulseUnit.CFt3, Resources.Ft3);
            AddTranslation(PulseUnit.Gal, Resources.GAL);
            AddTranslation(PulseUnit.M3, Resources.M3);

            CreateDictionary(typeof(OutputType));
            AddTranslation(OutputType.Encoder, Resources.Encoder);
            AddTranslation(OutputType.A420, Resources.MA420);
            AddTranslation(OutputType.NoOutput, Resources.NoOutput);
            AddTranslation(OutputType.Pulses, Resources.Pulses);
            AddTranslation(OutputType.Modbus, Resources.Modbus);
            AddTranslation(OutputType.CZModule, Resources.CZModule);
            AddTranslation(OutputType.Mbus, Resources.Mbus);
            AddTranslation(OutputType.PulseAndQ420, Resources.PulseAndQ420);
            AddTranslation(OutputType.ExtendedEncoder, Resources.ExtendedEncoder);

            CreateDictionary(typeof(SonataOutputType));
            AddTranslation(SonataOutputType.Encoder, Resources.Encoder);
            AddTranslation(SonataOutputType.NoOutput, Resources.NoOutput);
            AddTranslation(SonataOutputType.A3G_NB, Resources.A3G_NB);
            AddTranslation(SonataOutputType.A3G_DS, Resources.A3G_DS);
            AddTranslation(SonataOutputType.Pulses, Resources.Pulses);
            AddTranslation(SonataOutputType.CZModule, Resources.CZModule);
            AddTranslation(SonataOutputType.ExtendedEncoder, Resources.ExtendedEncoder);
            AddTranslation(SonataOutputType.Allegro, Resources.Allegro);
            AddTranslation(SonataOutputType.CZ_NB_IoT, Resources.CzNBIoT);
            AddTranslation(SonataOutputType.WT_NB_IoT, Resources.WtNBIoT);
            AddTranslation(SonataOutputType.Lora, Resources.LORA);

            CreateDictionary(typeof(SimulationMode));
            AddTranslation(SimulationMode.Off, Resources.Off);
            AddTranslation(SimulationMode.On, Resources.On);

            CreateDictionary(typeof(ModbusModeType));
            AddTranslation(ModbusModeType.Modbus, Resources.Modbus);
            AddTranslation(ModbusModeType.ModbusAndPulse, Resources.Modbus + " + " + Resources.Pulse);

            CreateDictionary(typeof(ModbusProtocol));
            AddTranslation(ModbusProtocol.Rtu, Resources.RTU);
            AddTranslation(ModbusProtocol.Ascii, Resources.ASCII);

            CreateDictionary(typeof(ModbusParity));
            AddTranslation(ModbusParity.Even, Resources.Even);
            AddTranslation(ModbusParity.Odd, Resources.Odd);
            AddTranslation(ModbusParity.None, Resources.None);

            // The text is the baud rate as digits, for example "9600" for BR9600. It is for
            // display only, and the enum value itself goes to the meter.
            CreateDictionary(typeof(ModbusBaudRate));
            AddTranslation(ModbusBaudRate.BR2400, "2400");
            AddTranslation(ModbusBaudRate.BR4800, "4800");
            AddTranslation(ModbusBaudRate.BR9600, "9600");

            CreateDictionary(typeof(ModbusDataRepresentation));
            AddTranslation(ModbusDataRepresentation.Long, Resources.Long);
            AddTranslation(ModbusDataRepresentation.Short, Resources.Short);

            CreateDictionary(typeof(ModbusStopBit));
            AddTranslation(ModbusStopBit.StopBits1, Resources.StopBit1);
            AddTranslation(ModbusStopBit.StopBits2, Resources.StopBit2);

            CreateDictionary(typeof(ModbusMbusWorkMode));
            AddTranslation(ModbusMbusWorkMode.ByRequest, Resources.ByRequest);
            AddTranslation(ModbusMbusWorkMode.Polling, Resources.Polling);

            CreateDictionary(typeof(AlarmOverPulseMode));
            AddTranslation(AlarmOverPulseMode.Off, Resources.Off);
            AddTranslation(AlarmOverPulseMode.On, Resources.On);

            CreateDictionary(typeof(DayLightMode));
            AddTranslation(DayLightMode.Disable, Resources.Disable);
            AddTranslation(DayLightMode.EuDst, Resources.EUZone);
            AddTranslation(DayLightMode.UsDst, Resources.USZone);

            CreateDictionary(typeof(LoraDayLightMode));
            AddTranslation(LoraDayLightMode.Disable, Resources.Disable);
            AddTranslation(LoraDayLightMode.Enabled, Resources.Enable);

            CreateDictionary(typeof(CzUnits));
            AddTranslation(CzUnits.M3, Resources.M3);
            AddTranslation(CzUnits.Af, Resources.AF);
            AddTranslation(CzUnits.ImpGal, Resources.IGAL);
            AddTranslation(CzUnits.Gal, Resources.GAL);
            AddTranslation(CzUnits.Cft3, Resources.Ft3);
            AddTranslation(CzUnits.Litters, Resources.Litters);

            CreateDictionary(typeof(CzSavePeriod));
            AddTranslation(CzSavePeriod.Weekly, Resources.Weekly);
            AddTranslation(CzSavePeriod.Quarterly, Resources.Quarterly);
            AddTranslation(CzSavePeriod.Monthly, Resources.Monthly);
            AddTranslation(CzSavePeriod.Bimonthly, Resources.Bimonthly);

            CreateDictionary(typeof(CzAlarmPeriod));
            AddTranslation(CzAlarmPeriod.Seconds, Resources.Seconds);
            AddTranslation(CzAlarmPeriod.Minutes, Resources.Minutes);
            AddTranslation(CzAlarmPeriod.TenMinutes, Resources.TenMinutes);
            AddTranslation(CzAlarmPeriod.Hours, Resources.Hours);
            AddTranslation(CzAlarmPeriod.Weeks, Resources.Weeks);
            AddTranslation(CzAlarmPeriod.Days, Resources.Days);
            AddTranslation(CzAlarmPeriod.Months, Resources.Months);

            CreateDictionary(typeof(CzAlarmType));
            AddTranslation(CzAlarmType.None, Resources.None);
            AddTranslation(CzAlarmType.VacuumAlarm, Resources.ACUUMALARM);
            AddTranslation(CzAlarmType.AutoSetAlarm, Resources.AUTOSETALARM);

            CreateDictionary(typeof(MbusModeType));
            AddTranslation(MbusModeType.MbusEnable, Resources.Mbus);
            AddTranslation(MbusModeType.MbusAndPulse, Resources.Mbus + " + " + Resources.Pulse);

            CreateDictionary(typeof(MbusDisplayUnit));
            // Uses the same layout as the DisplayUnit texts, so matching units read the same on
            // both screens.
            AddTranslation(MbusDisplayUnit.m3h, Resources.FlowRate + ": " + Resources.M3H + " - " + Resources.Volume + ": " + Resources.M3);
            AddTranslation(MbusDisplayUnit.GpmGal, Resources.FlowRate + ": " + Resources.GPM + " - " + Resources.Volume + ": " + Resources.GAL);
            AddTranslation(MbusDisplayUnit.GpmCft3, Resources.FlowRate + ": " + Resources.GPM + " - " + Resources.Volume + ": " + Resources.Ft3);
           
            // The text is the step size as digits. It does not follow the order of the member
            // names, for example Large is "100" and ExtraLarge is "10".
            CreateDictionary(typeof(MbusFlowResolution));
            AddTranslation(MbusFlowResolution.Large, "100");
            AddTranslation(MbusFlowResolution.Medium, "1");
            AddTranslation(MbusFlowResolution.Small, "0.1");
            AddTranslation(MbusFlowResolution.VerySmall, "0.01");
            AddTranslation(MbusFlowResolution.Tiny, "0.001");
            AddTranslation(MbusFlowResolution.ExtraLarge, "10");
            AddTranslation(MbusFlowResolution.ExtraLargeMedium, "1000");
            AddTranslation(MbusFlowResolution.ExtraLargeSmall, "10000");

            CreateDictionary(typeof(MbusBaudRate));
            AddTranslation(MbusBaudRate.BR300, "300");
            AddTranslation(MbusBaudRate.BR2400, "2400");
            AddTranslation(MbusBaudRate.BR9600, "9600");

            CreateDictionary(typeof(HolidayMode));
            AddTranslation(HolidayMode.Off, Resources.Off);
            AddTranslation(HolidayMode.Halperin, Resources.Halperin);
            AddTranslation(HolidayMode.Glat, Resources.Glat);
            AddTranslation(HolidayMode.Zomet, Resources.Zomet);

            CreateDictionary(typeof(EventType));
            AddTranslation(EventType.Short, Resources.Short);
            AddTranslation(EventType.Long, Resources.Long);
            AddTranslation(EventType.ExtendedLong, Resources.ExtendedLong);

            CreateDictionary(typeof(TemperatureMode));
            AddTranslation(TemperatureMode.Off, Resources.Off);
            AddTranslation(TemperatureMode.Celcius, Resources.Celcius);
            AddTranslation(TemperatureMode.Fahrenheit, Resources.Fahrenheit);

            CreateDictionary(typeof(LogMode));
            AddTranslation(LogMode.Off, Resources.Disable);
            AddTranslation(LogMode.On, Resources.Enable);

            CreateDictionary(typeof(UpdateMode));
            AddTranslation(UpdateMode.Once, Resources.Once);
            AddTranslation(UpdateMode.Period, Resources.Period);
            AddTranslation(UpdateMode.Twice, Resources.Twice);

            CreateDictionary(typeof(ModulePulseMode));
            AddTranslation(ModulePulseMode.Off, Resources.Disable);
            AddTranslation(ModulePulseMode.Forward, Resources.Forward);
            AddTranslation(ModulePulseMode.Net, Resources.Net);
            AddTranslation(ModulePulseMode.Reverse, Resources.Reverse);

            CreateDictionary(typeof(Format));
            AddTranslation(Format.Back, Resources.Back);
            AddTranslation(Format.Variable, Resources.Variable);

            CreateDictionary(typeof(Manufacturer));
            AddTranslation(Manufacturer.Velmera, Resources.Velmera);
            AddTranslation(Manufacturer.Sensus, Resources.Sensus);
            AddTranslation(Manufacturer.MasterMeter, Resources.MasterMeter);

            CreateDictionary(typeof(FlowType));
            AddTranslation(FlowType.Current, Resources.Current);
            AddTranslation(FlowType.Maximum, Resources.Maximum);
            AddTranslation(FlowType.Minimum, Resources.Minimum);

            CreateDictionary(typeof(ExternalPower));
            AddTranslation(ExternalPower.Off, Resources.Disable);
            AddTranslation(ExternalPower.On, Resources.Enable);

            CreateDictionary(typeof(SleepModeEnable));
            AddTranslation(SleepModeEnable.Off, Resources.Off);
            AddTranslation(SleepModeEnable.On, Resources.On);

            CreateDictionary(typeof(RecordingMode));
            AddTranslation(RecordingMode.Auto, Resources.Auto);
            AddTranslation(RecordingMode.Manual, Resources.Manual);

            CreateDictionary(typeof(A3GTxMode));
            AddTranslation(A3GTxMode.Off, Resources.Disable);
            AddTranslation(A3GTxMode.On, Resources.Enable);

            // The largest step here is "100000". Screens that size a field to these texts must fit
            // six digits.
            CreateDictionary(typeof(A3GResolutionDisplay));
            AddTranslation(A3GResolutionDisplay.ExtraExtraLarge, "100");
            AddTranslation(A3GResolutionDisplay.Medium, "1");
            AddTranslation(A3GResolutionDisplay.Small, "0.1");
            AddTranslation(A3GResolutionDisplay.VerySmall, "0.01");
            AddTranslation(A3GResolutionDisplay.ExtraLarge, "10");
            AddTranslation(A3GResolutionDisplay.ExtraLargeMedium, "1000");
            AddTranslation(A3GResolutionDisplay.ExtraLargeSmall, "10000");
            AddTranslation(A3GResolutionDisplay.ExtraLargeSmall2, "100000");

            // Frequencies are kept as exact decimal strings, so the text shows every digit of the
            // member name, for example "909.05925", with no rounding.
            CreateDictionary(typeof(A3GDsFrequency));
            AddTranslation(A3GDsFrequency.d905_4375, "905.4375");
            AddTranslation(A3GDsFrequency.d909_05925, "909.05925");
            AddTranslation(A3GDsFrequency.d912_681, "912.681");
            AddTranslation(A3GDsFrequency.d916_302, "916.302");
            AddTranslation(A3GDsFrequency.d919_9245, "919.9245");
            AddTranslation(A3GDsFrequency.d923_54625, "923.54625");

            CreateDictionary(typeof(A3GSelfActiveMode));
            AddTranslation(A3GSelfActiveMode.Off, Resources.Off);
            AddTranslation(A3GSelfActiveMode.On, Resources.On);

            CreateDictionary(typeof(A3GAutoResetAlarmMode));
            AddTranslation(A3GAutoResetAlarmMode.Off, Resources.Disable);
            AddTranslation(A3GAutoResetAlarmMode.On, Resources.Enable);

            CreateDictionary(typeof(A3GBeaconType));
            AddTranslation(A3GBeaconType.Current, Resources.ReadCurrent);
            AddTranslation(A3GBeaconType.TBR, Resources.TBR);
            AddTranslation(A3GBeaconType.SwitchedTBR, Resources.TBRSwitched);

            CreateDictionary(typeof(A3GReadTimeMode));
            AddTranslation(A3GReadTimeMode.Off, Resources.Disable);
            AddTranslation(A3GReadTimeMode.On, Resources.Enable);

            CreateDictionary(typeof(A3GCcwUpdateMode));
            AddTranslation(A3GCcwUpdateMode.Off, Resources.Disable);
            AddTranslation(A3GCcwUpdateMode.On, Resources.Enable);

            CreateDictionary(typeof(FlowDisplayFilterMode));
            AddTranslation(FlowDisplayFilterMode.Off, Resources.Off);
            AddTranslation(FlowDisplayFilterMode.On, Resources.On);

            CreateDictionary(typeof(PressureReadMode));
            AddTranslation(PressureReadMode.ReadByRequest, Resources.ByRequest);
            AddTranslation(PressureReadMode.ReadPeriodically, Resources.Periodically);
            AddTranslation(PressureReadMode.ReadByTime, Resources.ByTime);

            CreateDictionary(typeof(PressureSensorType));
            AddTranslation(PressureSensorType.s20Bar, Resources.s20Bar);
            AddTranslation(PressureSensorType.s50Bar, Resources.s50Bar);

            CreateDictionary(typeof(PressureValueType));
            AddTranslation(PressureValueType.BAR, Resources.BAR);
            AddTranslation(PressureValueType.PSI, Resources.PSI);
            AddTranslation(PressureValueType.None, Resources.None);

            CreateDictionary(typeof(PressureSensorReadTimeMode));
            AddTranslation(PressureSensorReadTimeMode.On, Resources.Enable);
            AddTranslation(PressureSensorReadTimeMode.Off, Resources.Disable);

            CreateDictionary(typeof(LCDType));
            AddTranslation(LCDType.Alpha, Resources.AlphaVersion);
            AddTranslation(LCDType.USA, Resources.USAVersion);
            AddTranslation(LCDType.ROW, Resources.RestOfTheWorld);

            CreateDictionary(typeof(WmbusMode));
            AddTranslation(WmbusMode.C1, "C1");
            AddTranslation(WmbusMode.S1, "S1");
            AddTranslation(WmbusMode.T1, "T1");

            CreateDictionary(typeof(WmbusHeaderData));
            AddTranslation(WmbusHeaderData.None, Resources.None);
            AddTranslation(WmbusHeaderData.Short, Resources.Short);

            CreateDictionary(typeof(WmbusResolution));
            AddTranslation(WmbusResolution.Large, "100");
            AddTranslation(WmbusResolution.Medium, "1");
            AddTranslation(WmbusResolution.Small, "0.1");
            AddTranslation(WmbusResolution.VerySmall, "0.01");
            AddTranslation(WmbusResolution.Tiny, "0.001");
            AddTranslation(WmbusResolution.ExtraLarge, "10");
            AddTranslation(WmbusResolution.ExtraLargeMedium, "1000");
            AddTranslation(WmbusResolution.ExtraLargeSmall, "10000");

            CreateDictionary(typeof(WmbusTxEnableMode));
            AddTranslation(WmbusTxEnableMode.Off, Resources.Disable);
            AddTranslation(WmbusTxEnableMode.On, Resources.Enable);

            CreateDictionary(typeof(WmbusSelfActiveMode));
            AddTranslation(WmbusSelfActiveMode.Off, Resources.Off);
            AddTranslation(WmbusSelfActiveMode.On, Resources.On);

            CreateDictionary(typeof(TestModeState));
            AddTranslation(TestModeState.Off, Resources.Off);
            AddTranslation(TestModeState.On, Resources.On);

            CreateDictionary(typeof(SystemNotificationType));
            AddTranslation(SystemNotificationType.Error, Resources.Error);
            AddTranslation(SystemNotificationType.Information, Resources.Information);
            AddTranslation(SystemNotificationType.Question, Resources.PleaseConfirm);
            AddTranslation(SystemNotificationType.Warning, Resources.Warning);

            CreateDictionary(typeof(PulseAndQ420Type));
            AddTranslation(PulseAndQ420Type.PulseAndQ420, Resources.PulseAndQ420);
            AddTranslation(PulseAndQ420Type.I420mA, Resources.I4_20mA);

            CreateDictionary(typeof(EncoderExtMessageType));
            AddTranslation(EncoderExtMessageType.Standard, Resources.Standard);
            AddTranslation(EncoderExtMessageType.Extended, Resources.Extended);
            AddTranslation(EncoderExtMessageType.ExtendedMM, "Extended MM");

            // The text is fixed per member and is not computed from the member name. Edit this
            // table directly to change what a screen shows.
            CreateDictionary(typeof(EncoderExtNumDigits));
            AddTranslation(EncoderExtNumDigits.Eight, "1");
            AddTranslation(EncoderExtNumDigits.Seven, "2");
            AddTranslation(EncoderExtNumDigits.Six, "3");
            AddTranslation(EncoderExtNumDigits.Five, "4");
            AddTranslation(EncoderExtNumDigits.Four, "5");
            AddTranslation(EncoderExtNumDigits.Three, "6");
            AddTranslation(EncoderExtNumDigits.Two, "7");
            AddTranslation(EncoderExtNumDigits.Zero, "9");

            // Bare numbers with no unit. Any unit label has to come from the screen showing them.
            CreateDictionary(typeof(AlarmLeakageStop));
            AddTranslation(AlarmLeakageStop.Time15, "15");
            AddTranslation(AlarmLeakageStop.Time30, "30");
            AddTranslation(AlarmLeakageStop.Time45, "45");
            AddTranslation(AlarmLeakageStop.Time60, "60");

            // Bare percentage numbers without a "%" sign, for example "2" for Percentage2.
            CreateDictionary(typeof(AlarmPipeBurstStop));
            AddTranslation(AlarmPipeBurstStop.Percentage2, "2");
            AddTranslation(AlarmPipeBurstStop.Percentage4, "4");
            AddTranslation(AlarmPipeBurstStop.Percentage6, "6");
            AddTranslation(AlarmPipeBurstStop.Percentage8, "8");
            AddTranslation(AlarmPipeBurstStop.Percentage10, "10");

            CreateDictionary(typeof(AlarmPipeBurstStart));
            AddTranslation(AlarmPipeBurstStart.Percentage10, "10");
            AddTranslation(AlarmPipeBurstStart.Percentage12, "12");
            AddTranslation(AlarmPipeBurstStart.Percentage14, "14");
            AddTranslation(AlarmPipeBurstStart.Percentage16, "16");
            AddTranslation(AlarmPipeBurstStart.Percentage18, "18");
            AddTranslation(AlarmPipeBurstStart.Percentage20, "20");
            AddTranslation(AlarmPipeBurstStart.Percentage30, "30");
            AddTranslation(AlarmPipeBurstStart.Percentage40, "40");
            AddTranslation(AlarmPipeBurstStart.Percentage50, "50");
            AddTranslation(AlarmPipeBurstStart.Percentage60, "60");

            // Runs from "0.0001" up to "10000", one power of ten per member.
            CreateDictionary(typeof(AllegroResolutionDisplay));
            AddTranslation(AllegroResolutionDisplay.ExtraSmall, "0.0001");
            AddTranslation(AllegroResolutionDisplay.Small, "0.001");
            AddTranslation(AllegroResolutionDisplay.Medium, "0.01");
            AddTranslation(AllegroResolutionDisplay.Large, "0.1");
            AddTranslation(AllegroResolutionDisplay.ExtraLarge, "1");
            AddTranslation(AllegroResolutionDisplay.ExtraExtraLarge, "10");
            AddTranslation(AllegroResolutionDisplay.ExtraExtraExtraLarge, "100");
            AddTranslation(AllegroResolutionDisplay.Level4, "1000");
            AddTranslation(AllegroResolutionDisplay.Level5, "10000");

            // Covers eleven powers of ten, from "0.00001" to "100000".
            CreateDictionary(typeof(LoraResolutionDisplay));
            AddTranslation(LoraResolutionDisplay.ExtraSmall, "0.00001");
            AddTranslation(LoraResolutionDisplay.LowSmall, "0.0001");
            AddTranslation(LoraResolutionDisplay.Small, "0.001");
            AddTranslation(LoraResolutionDisplay.Medium, "0.01");
            AddTranslation(LoraResolutionDisplay.Large, "0.1");
            AddTranslation(LoraResolutionDisplay.One, "1");
            AddTranslation(LoraResolutionDisplay.Two, "10");
            AddTranslation(LoraResolutionDisplay.Three, "100");
            AddTranslation(LoraResolutionDisplay.Four, "1000");
            AddTranslation(LoraResolutionDisplay.Five, "10000");
            AddTranslation(LoraResolutionDisplay.Six, "100000");

            // Literal English text, so it does not follow the UI culture.
            CreateDictionary(typeof(RadioModuleStatus));
            AddTranslation(RadioModuleStatus.Storage, "Storage");
            AddTranslation(RadioModuleStatus.Production, "Production");
            AddTranslation(RadioModuleStatus.QA, "QA");
            AddTranslation(RadioModuleStatus.ActiveFix, "Active Fix");
            AddTranslation(RadioModuleStatus.DriveBy, "Drive By");
        }

        /// <summary>
        /// Drops the text for one value, so TranslateEnum throws for it until it is added again.
        /// Nothing happens if the type has no table or the value has no entry. The table itself is
        /// kept, so AddTranslation still works for that type afterwards.
        /// </summary>
        public static void RemoveTranslation(Enum pEnum)
        {
            // An unknown type is ignored here, unlike in AddTranslation and TranslateEnum, which
            // throw.
            if (TranslationsDictionary.TryGetValue(pEnum.GetType(), out var dictionary))
            {
                // Dictionary.Remove returns false for an absent key instead of throwing, which
                // makes repeated removals harmless.
                dictionary.Remove(pEnum);
            }
        }

        /// <summary>
        /// Registers text for one value. The value's type must already have a table from
        /// CreateDictionary, or this throws. If the value already has text, the first text stays
        /// and the new text is silently dropped. To replace text at run time, call
        /// RemoveTranslation first and then add it again.
        /// </summary>
        public static void AddTranslation(Enum pEnum, string pTranslation)
        {
            if (TranslationsDictionary.TryGetValue(pEnum.GetType(), out var dictionary))
            {
                // Dictionary.Add throws ArgumentException on a duplicate key. Catching it turns a
                // second registration into a no-op, so the first text always wins. A null pEnum
                // never reaches this point, because GetType above throws first.
                try
                {
                    dictionary.Add(pEnum, pTranslation);
                }
                catch (Exception)
                {
                    //Was added Already
                }
            }
            else
            {
                // Reaching here from the static constructor aborts type initialization. Every
                // later use of EnumTranslator then fails with TypeInitializationException, so each
                // new enum block must start with CreateDictionary.
                throw new NotImplementedException($"Enum {pEnum} does not have a translation dictionary");
            }
        }

        /// <summary>
        /// Adding a table for a type that already has one throws ArgumentException. Inside the
        /// static constructor that breaks the whole class, so each enum type may appear in only one
        /// CreateDictionary call. Tables start empty, and values stay untranslated until added.
        /// </summary>
        private static void CreateDictionary(Type pType)
        {
            TranslationsDictionary.Add(pType, new Dictionary<Enum, string>());
        }

        /// <summary>
        /// Returns the stored text for a value. It throws when the value's type has no table, and
        /// also when the type is known but this value has no text. That covers undefined numeric
        /// values, combined flag values and values removed at run time. Callers that show arbitrary
        /// meter data must expect the exception. A null argument fails on GetType.
        /// </summary>
        public static string TranslateEnum(this Enum pEnum)
        {
            // A value whose type was never given a table ends at the final throw, not at the
            // per-value throw.
            if (TranslationsDictionary.TryGetValue(pEnum.GetType(), out var dictionary))
            {
                if (dictionary.TryGetValue(pEnum, out var str))
                {
                    return str;
                }

                // The type is known but this exact value has no entry. It is kept as a separate
                // message so a missing single entry can be told apart from a missing table.
                throw new NotImplementedException($"Enum {pEnum} has not translation");
            }

            throw new NotImplementedException($"Enum {pEnum} does not have a translation dictionary");
        }
    }
}

/*
 * Saves an IWaterMeter's configuration to an INI text file and loads it back, using the
 * FileIniDataParser, IniData and SectionData types from IniParser. To save, one IniData is built:
 * a version section first, then one section from each configuration object's ToSectionData. Null
 * checks, MeterType and AsicType decide which objects are included, and the whole document is
 * written in one call at the end. To load, the file is parsed, sections are looked up by fixed
 * names, and each section found goes to the matching object's FromSectionData, which changes the
 * caller's meter in place. The two Table 3 loaders instead return new objects filled from one
 * section of a file.
 */
using IniParser.Model;
using Octave.WaterMeter.MeterLogic;
using Octave.WaterMeter.MeterLogic.DataObjects;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.Configuration
{
    #region Using Directives

    using System;
    using System.IO;
    using IniParser;
    #endregion Using Directives

    /// <summary>
    /// Configuration-File
    /// </summary>
    public static class ConfigurationFile
    {
        /// <summary>
        /// Name of the section that holds the three version keys below. The load method in this
        /// class never reads this section, so only the save path depends on the name.
        /// </summary>
        private const string ConfigName = "Versions";
        /// <summary>
        /// Key for the firmware version string, taken from FWSoftwareVersion.Device when saving.
        /// </summary>
        private const string FwVersionFieldName = "FWVersion";
        /// <summary>
        /// Key for the ASIC version. It is written only when the meter has a non-null AsicVersion,
        /// so a saved file may lack it.
        /// </summary>
        private const string AsicVersionFieldName = "AsicVersion";
        /// <summary>
        /// Key for the UI version string that the caller passes in. It is stored exactly as given.
        /// </summary>
        private const string UiVersionFieldName = "UIVersion";

        /// <summary>
        /// Save water-meter according to specified data
        /// </summary>
        /// <param name="pWaterMeter">Water-meter</param>
        /// <param name="pUiVersion">UI version</param>
        /// <param name="pFolderPath">Folder path</param>
        /// <param name="pBaseName">Base name</param>
        /// <param name="pMeterState">State of meter</param>
        public static void SaveWaterMeterToFile(
                                                IWaterMeter pWaterMeter,
                                                String pUiVersion,
                                                String pFolderPath,
                                                String pBaseName,
                                                MeterState pMeterState)
        {
            // A new parser and an empty IniData are made on each call, so nothing from an earlier
            // save reaches this file. Sections are added below, and the file is written once at
            // the very end.
            var fileIniDataParser = new FileIniDataParser();
            var configData = new IniData();
            // DateTime.Now is read once, so every time field in the name comes from the same
            // instant. Reading it again for each field could cross a minute or hour boundary and
            // give a mixed stamp.
            var date = DateTime.Now;
            // The name joins meter ID, base name, ON or OFF, then hour, minute, second, day, month
            // and year with underscores, with no zero padding. For example, meter ID 12345, base
            // name Cfg, a started meter and 9:05:07 give 12345_Cfg_ON_9_5_7_, then day, month,
            // year and .txt. Any MeterState other than Started gives OFF. DeviceID must be
            // non-null here because FirstMeterID is read from it. Two saves in the same second
            // with the same inputs get the same name.
            var fileName =
                String.Format(
                              "{0}_{1}_{2}_{3}_{4}_{5}_{6}_{7}_{8}.txt",
                              pWaterMeter.DeviceID.FirstMeterID,
                              pBaseName,
                              pMeterState == MeterState.Started
                                  ? "ON"
                                  : "OFF",
                              date.Hour,
                              date.Minute,
                              date.Second,
                              date.Day,
                              date.Month,
                              date.Year);
            // The target folder is created on demand. Directory.CreateDirectory also creates any
            // missing parent folders, so a nested path that does not exist yet is fine.
            if (!Directory.Exists(pFolderPath))
            {
                Directory.CreateDirectory(pFolderPath);
            }
            // Path.Combine joins the folder and the generated name. This is the only path the
            // method writes to.
            string savedFilePath = Path.Combine(pFolderPath, fileName);

            // Versions
            var versionSectionData = new SectionData(ConfigName);
            // FWSoftwareVersion and its Device value are used without a check, so both must be
            // non-null for a save to succeed.
            versionSectionData.Keys.AddKey(
                                           FwVersionFieldName,
                                           pWaterMeter
                                               .FWSoftwareVersion.Device
                                               .ToString());
            // AsicVersion is optional: when it is null the key is left out entirely rather than
            // written with an empty value.
            if (null != pWaterMeter.AsicVersion)
            {
                versionSectionData.Keys.AddKey(
                                               AsicVersionFieldName,
                                               pWaterMeter.AsicVersion
                                                   .ToString());
            }
            // The UI version is written as the caller gives it; this method does not check or
            // format it.
            versionSectionData.Keys.AddKey(UiVersionFieldName, pUiVersion);
            // SetSectionData takes the section's own SectionName as the key, so the name in the
            // file is whatever the section object holds. Every section below is added the same
            // way.
            configData.Sections.SetSectionData(
                                               versionSectionData
                                                   .SectionName,
                                               versionSectionData);

            // One variable is reused for every section. Each step assigns it just before
            // SetSectionData, so no step depends on a value left by an earlier one.
            SectionData parameterSectionData;
            // Manufacturing data from DeviceID. The load method restores DeviceID from the section
            // named Manufacturing.
            if (pWaterMeter.DeviceID != null)
            {
                parameterSectionData = pWaterMeter.DeviceID.ToSectionData();
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
            }
            // The ASIC set is written for Octave meters and for Sonata meters with the 2kb ASIC.
            // On load it is read back from "D_Flow" under the same conditions.
            if (pWaterMeter.MeterType == MeterType.Octave ||
                (pWaterMeter.MeterType == MeterType.Sonata && pWaterMeter.AsicType == AsicType.Asic2kb))
            {
                // StageTime is copied from FlowStageTime.DflowStageTime into the meter's own
                // AsicConfigurationSet before that set is serialised, so saving changes the
                // in-memory object as a side effect. FlowStageTime and AsicConfigurationSet must
                // both be non-null on this path.
                pWaterMeter.AsicConfigurationSet.StageTime = pWaterMeter
                                                             .FlowStageTime.DflowStageTime;
                // The ASIC set is serialised after StageTime is updated, so the written section
                // carries the current D-flow stage time.
                parameterSectionData = pWaterMeter.AsicConfigurationSet
                                                  .ToSectionData();
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
            }
            // Geometry is optional. The load method restores it from the section named Pipe.
            if (pWaterMeter.Geometry != null)
            {
                parameterSectionData = pWaterMeter.Geometry.ToSectionData();
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
            }
            // Optional calibration parameters, restored on load from the Calibration section.
            if (null != pWaterMeter.CalibrationParametersMCU)
            {
                parameterSectionData = pWaterMeter.CalibrationParametersMCU
                                                  .ToSectionData();
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
            }
            // Table3 is restored from Table_3 by the full load method, and LoadTable3Data can also
            // read it on its own.
            if (pWaterMeter.Table3 != null)
            {
                parameterSectionData = pWaterMeter.Table3.ToSectionData();
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
            }
            // Optional extended Table3. LoadTable3ExData reads it back on its own from
            // Table_3_Extended.
            if (pWaterMeter.Table3Ex != null)
            {
                parameterSectionData = pWaterMeter.Table3Ex.ToSectionData();
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
            }
            // DisplayProperties is not null-checked, unlike most sections here, so every meter
            // that is saved must have it set. On load it comes from the Display section.
            parameterSectionData = pWaterMeter.DisplayProperties
                                              .ToSectionData();
            configData.Sections.SetSectionData(
                                               parameterSectionData
                                                   .SectionName,
                                               parameterSectionData);
            // DisplayFactor is written only for MeterType.Octave. The load method reads
            // Display_Factor only for that type as well.
            if (pWaterMeter.MeterType == MeterType.Octave)
            {
                parameterSectionData = pWaterMeter.DisplayFactor
                                                  .ToSectionData();
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
            }
            // Optional system tick settings, restored from the Ticks section.
            if (pWaterMeter.SystemTicks != null)
            {
                parameterSectionData = pWaterMeter.SystemTicks.ToSectionData();
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
            }
            // Optional flow limits, restored from Flow_Limits.
            if (pWaterMeter.FlowLimit != null)
            {
                parameterSectionData = pWaterMeter.FlowLimit.ToSectionData();
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
            }
            // Optional flow alarm settings, restored from Flow_Alarms.
            if (pWaterMeter.FlowAlarm != null)
            {
                parameterSectionData = pWaterMeter.FlowAlarm.ToSectionData();
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
            }
            // Optional flow alarm duration, restored from Flow_Alarm_Duration.
            if (pWaterMeter.FlowAlarmDuration != null)
            {
                parameterSectionData = pWaterMeter.FlowAlarmDuration
                                                  .ToSectionData();
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
            }
            // RTCDateTime and CommunicationMode are written with no null check, so both must be
            // set on every meter. On load they come from RTC_DateTime and Communication.
            parameterSectionData = pWaterMeter.RTCDateTime.ToSectionData();
            configData.Sections.SetSectionData(
                                               parameterSectionData
                                                   .SectionName,
                                               parameterSectionData);
            parameterSectionData = pWaterMeter.CommunicationMode
                                              .ToSectionData();
            configData.Sections.SetSectionData(
                                               parameterSectionData
                                                   .SectionName,
                                               parameterSectionData);
            // The four encoder sections are written together, and only when EncoderInterface
            // exists. Its EncoderMode, EncoderConfigParams with both members, and EncoderPulses
            // are then used without checks. The load method checks each of these four separately.
            if (pWaterMeter.EncoderInterface != null)
            {
                parameterSectionData = pWaterMeter.EncoderInterface
                                                  .EncoderMode.ToSectionData();
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
                // EncoderConfigParams gives two separate sections, a configuration and a parameter
                // set. On load these come from Comm_Encoder_Cfg and Comm_Encoder_Param.
                parameterSectionData = pWaterMeter.EncoderInterface
                                                  .EncoderConfigParams
                                                  .EncoderConfiguration
                                                  .ToSectionData();
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
                parameterSectionData = pWaterMeter.EncoderInterface
                                                  .EncoderConfigParams
                                                  .EncoderParameters
                                                  .ToSectionData();
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
                // Encoder pulse settings. On load, Comm_Encoder_Pulses fills both this object and
                // EncoderExtInterface.EncoderPulses.
                parameterSectionData = pWaterMeter.EncoderInterface
                                                  .EncoderPulses
                                                  .ToSectionData();
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
            }
            // Only the extended encoder's config and mode are written here. On load,
            // EncoderExtInterface also takes its parameters and pulses from the plain encoder
            // sections.
            if (pWaterMeter.EncoderExtInterface != null)
            {
                parameterSectionData = pWaterMeter.EncoderExtInterface
                                                  .EncoderExtConfig
                                                  .ToSectionData();
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
                parameterSectionData = pWaterMeter.EncoderExtInterface
                                                  .EncoderExtMode
                                                  .ToSectionData();
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
            }
            // Optional pulse output parameters. They are restored from Comm_Pulse for any meter
            // type.
            if (pWaterMeter.PulseParameters != null)
            {
                parameterSectionData = pWaterMeter.PulseParameters
                                                  .ToSectionData();
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
            }

            // PulseAdvParameters is written only for MeterType.Sonata, with no null check. On load
            // it comes from Comm_Pulse_Adv inside the Sonata branch.
            if (pWaterMeter.MeterType == MeterType.Sonata)
            {
                parameterSectionData = pWaterMeter.PulseAdvParameters
                                                  .ToSectionData();
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
            }

            // Octave-only sections. Almost every object in this block is used without a null
            // check, so an Octave meter must have them all set. Only PressureSensorConfig and
            // FlowDisplayTiming are optional.
            if (pWaterMeter.MeterType == MeterType.Octave)
            {
                // One AlarmOverPulse object gives three sections, one for each
                // AlarmOverPulseModule value. On load, ConfigName[0], [1] and [2] are looked up
                // and paired with Pulse, Encoder and Modbus in that order, so this pairing of
                // index and module must be kept.
                parameterSectionData = pWaterMeter.AlarmOverPulse
                                                  .ToSectionData(
                                                                 AlarmOverPulseModule
                                                                     .Pulse);
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
                // Second AlarmOverPulse section, built for the Encoder module.
                parameterSectionData = pWaterMeter.AlarmOverPulse
                                                  .ToSectionData(
                                                                 AlarmOverPulseModule
                                                                     .Encoder);
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
                // Third AlarmOverPulse section, built for the Modbus module.
                parameterSectionData = pWaterMeter.AlarmOverPulse
                                                  .ToSectionData(
                                                                 AlarmOverPulseModule
                                                                     .Modbus);
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
                // ConfigName is set before ToSectionData is called. The load method looks this
                // section up by the literal Comm_Pulse_Alarm_Mbus, so the two strings must stay
                // identical.
                pWaterMeter.MbusAlarmOverPulse.ConfigName =
                    "Comm_Pulse_Alarm_Mbus";
                parameterSectionData = pWaterMeter.MbusAlarmOverPulse
                                                  .ToSectionData();
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
                // Q420Parameters and PulseAndQ420, next, are required for Octave. On load they
                // come from Comm_Q4_20 and Comm_Pulses_Q4_20.
                parameterSectionData = pWaterMeter.Q420Parameters
                                                  .ToSectionData();
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
                parameterSectionData = pWaterMeter.PulseAndQ420
                                                  .ToSectionData();
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
                // ModbusInterface and its four members are all used without checks, so none of
                // them may be null for an Octave meter. Mode and config come back from
                // Comm_Modbus_Mode and Comm_Modbus_Cfg.
                parameterSectionData = pWaterMeter.ModbusInterface
                                                  .ModbusMode.ToSectionData();
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
                parameterSectionData = pWaterMeter.ModbusInterface
                                                  .ModbusConfig.ToSectionData
                    ();
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
                // Params and pulses take their section name as an argument. These literals are
                // exactly the names the load method looks up, so a change must be made in both
                // places.
                parameterSectionData = pWaterMeter.ModbusInterface
                                                  .ModbusParams.ToSectionData(
                                                                              "Comm_Modbus_Param");
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);

                parameterSectionData = pWaterMeter.ModbusInterface
                                                  .ModbusPulses
                                                  .ToSectionData(
                                                                 "Comm_Modbus_Pulses");
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
                // MbusInterface follows the same four-part layout as ModbusInterface. Mode and
                // config come back from Comm_Mbus_Mode and Comm_Mbus_Cfg.
                parameterSectionData = pWaterMeter.MbusInterface.MbusMode
                                                  .ToSectionData();
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
                parameterSectionData = pWaterMeter.MbusInterface.MbusConfig
                                                  .ToSectionData();
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
                // The explicit names for params and pulses must match Comm_Mbus_Param and
                // Comm_Mbus_Pulses in the load method.
                parameterSectionData = pWaterMeter.MbusInterface.MbusParams
                                                  .ToSectionData(
                                                                 "Comm_Mbus_Param");
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
                parameterSectionData = pWaterMeter.MbusInterface.MbusPulses
                                                  .ToSectionData(
                                                                 "Comm_Mbus_Pulses");
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
                // Required advanced settings, restored from Comm_Mbus_Adv.
                parameterSectionData = pWaterMeter.MbusAdvConfig
                                                  .ToSectionData();
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
                // CzBaseConfig and CzConfig are both required for Octave. On load they come from
                // Comm_CZ_BaseCfg and Comm_CZ_Cfg.
                parameterSectionData = pWaterMeter.CzBaseConfig
                                                  .ToSectionData();
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
                parameterSectionData = pWaterMeter.CzConfig.ToSectionData();
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
                // Optional pressure sensor settings. They are skipped when absent and restored
                // from Pressure_Cfg.
                if (null != pWaterMeter.PressureSensorConfig)
                {
                    parameterSectionData = pWaterMeter.PressureSensorConfig.ToSectionData();
                    configData.Sections.SetSectionData(
                       parameterSectionData.SectionName,
                       parameterSectionData);
                }
                // Optional flow display timing, restored from Flow_Disp_Timing.
                if (null != pWaterMeter.FlowDisplayTiming)
                {
                    parameterSectionData = pWaterMeter.FlowDisplayTiming.ToSectionData();
                    configData.Sections.SetSectionData(
                                                       parameterSectionData.SectionName,
                                                       parameterSectionData);
                }
            }

            // Sonata only
            if (pWaterMeter.MeterType == MeterType.Sonata)
            {
                // Sonata-only settings. A3GConfiguration must be non-null, and its two parameter
                // sets are written as separate sections. On load these come from Comm_3G_Cfg and
                // Comm_3G_Param.
                parameterSectionData = pWaterMeter.A3GConfiguration
                                                  .A3GParameters
                                                  .ToSectionData();
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
                parameterSectionData = pWaterMeter.A3GConfiguration
                                                  .A3GAppParameters
                                                  .ToSectionData();
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
                // A3GAdvCfg, A3GAdv2Cfg and A3GDsParameters are not null-checked here. On load
                // they map to Comm_3G_Adv_Param, Comm_3G_Adv2_Param and Comm_3G_DS_Param.
                parameterSectionData = pWaterMeter.A3GAdvCfg
                                                  .ToSectionData();
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
                parameterSectionData = pWaterMeter.A3GAdv2Cfg
                                                  .ToSectionData();
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
                parameterSectionData = pWaterMeter.A3GDsParameters
                                                  .ToSectionData();
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
            }


            // Optional alarm configuration, restored from Alarm_Cfg for any meter type.
            if (pWaterMeter.AlarmConfig != null)
            {
                parameterSectionData = pWaterMeter.AlarmConfig.ToSectionData();
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
            }
            // Optional logging configuration, restored from Log_Cfg.
            if (null != pWaterMeter.LogParamConfig)
            {
                parameterSectionData = pWaterMeter.LogParamConfig
                                                  .ToSectionData();
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
            }
            // Optional communication timeout, written only when the object exists.
            if (pWaterMeter.CommunicationTimeout != null)
            {
                parameterSectionData = pWaterMeter.CommunicationTimeout
                                                  .ToSectionData();
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
            }
            // Optional holiday settings. The load method restores them from the section named
            // Shabat.
            if (null != pWaterMeter.Holiday)
            {
                parameterSectionData = pWaterMeter.Holiday.ToSectionData();
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
            }
            // TemperatureConfig is written for every meter with no null check. On load it comes
            // from Temperature_Cfg.
            parameterSectionData = pWaterMeter.TemperatureConfig
                                              .ToSectionData();
            configData.Sections.SetSectionData(
                                               parameterSectionData
                                                   .SectionName,
                                               parameterSectionData);

            // Simulation
            parameterSectionData = pWaterMeter.SimulationParameters.ToSectionData();
            // SimulationParameters is also written for every meter with no null check, so it must
            // always be set.
            configData.Sections.SetSectionData(
                                               parameterSectionData
                                               .SectionName,
                                               parameterSectionData);

            // MeterEventType is optional and written only when present.
            if (pWaterMeter.MeterEventType != null)
            {
                parameterSectionData = pWaterMeter.MeterEventType.ToSectionData();
                configData.Sections.SetSectionData(
                                               parameterSectionData
                                               .SectionName,
                                               parameterSectionData);
            }

            // Further Sonata sections. ACAM sections are added only when AsicType is AsicD2C, and
            // the load method reads ACAM_Registers and ACAM_Adv_Cfg under the same condition.
            if (pWaterMeter.MeterType == MeterType.Sonata)
            {
                if (pWaterMeter.AsicType == AsicType.AsicD2C)
                {
                    parameterSectionData = pWaterMeter.AcamRegisters.ToSectionData();
                    configData.Sections.SetSectionData(parameterSectionData.SectionName, parameterSectionData);

                    parameterSectionData = pWaterMeter.AcamAdvCnfg.ToSectionData();
                    configData.Sections.SetSectionData(parameterSectionData.SectionName, parameterSectionData);
                }
                // ScreenType and TestMode are required for Sonata. On load they come from LCD_Type
                // and Test_Mode.
                parameterSectionData = pWaterMeter.ScreenType.ToSectionData();
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
                parameterSectionData = pWaterMeter.TestMode.ToSectionData();
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
                // MainHostConfiguration is optional. Its ToSectionData result is also checked for
                // null, which no other section in this method does. A null result means no
                // Main_Host_Cfg section is written.
                if (null != pWaterMeter.MainHostConfiguration)
                {
                    parameterSectionData = pWaterMeter.MainHostConfiguration.ToSectionData();
                    if (parameterSectionData != null)
                    {
                        configData.Sections.SetSectionData(parameterSectionData.SectionName, parameterSectionData);
                    }
                }
            }
            // Octave-only sleep mode, flow display filter and pipe standard, all required. On load
            // they come from Sleep_Mode_Cfg, Flow_Disp_Filter and PipeStdType.
            if (pWaterMeter.MeterType == MeterType.Octave)
            {
                parameterSectionData = pWaterMeter.SleepModeConfig
                                                  .ToSectionData();
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
                parameterSectionData = pWaterMeter.FlowDisplayFilter
                                                  .ToSectionData();
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
                parameterSectionData = pWaterMeter.PipeStandard
                                                  .ToSectionData();
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
            }

            // Allegro only

            if (pWaterMeter.MeterType == MeterType.Allegro)
            {
                // Allegro meters add one section from AllegroConfiguration, restored from the
                // Allegro section on load.
                parameterSectionData = pWaterMeter.AllegroConfiguration
                                                  .ToSectionData();
                configData.Sections.SetSectionData(
                                                   parameterSectionData
                                                       .SectionName,
                                                   parameterSectionData);
            }
            // The whole document is written in one call only after every section is built. If any
            // earlier step throws, no file is produced, though the folder may already exist and
            // StageTime may already have changed.
            fileIniDataParser.WriteFile(savedFilePath, configData);
        }

        /// <summary>
        /// Load sections of water-meter data
        /// </summary>
        /// <param name="pFilePath">File path</param>
        /// <param name="pGetCurrentWaterMeter">Get current water-meter</param>
        public static void LoadWaterMeterDataFromFile(
                                                      string pFilePath,
                                                      IWaterMeter
                                                          pGetCurrentWaterMeter)
        {
            // The whole file is read and parsed up front. Errors from reading or parsing are not
            // caught here, so they reach the caller before the meter is touched.
            var fileIniDataParser = new FileIniDataParser();
            IniData configData = fileIniDataParser.ReadFile(pFilePath);
            // Each step below follows one pattern: look a section up by a fixed name, then apply
            // it only when both the section and the target object exist. GetSectionData returns
            // null for a missing section, so a file without that section leaves that part of the
            // meter unchanged instead of failing.
            SectionData geometrySectionData =
                configData.Sections.GetSectionData("Pipe");
            if (geometrySectionData != null &&
                pGetCurrentWaterMeter.Geometry != null)
            {
                pGetCurrentWaterMeter.Geometry.FromSectionData(
                                                               geometrySectionData);
            }
            // Sections are applied one after another with no rollback. If a FromSectionData call
            // throws, every section applied before it stays in the meter.
            SectionData calibrationSectionData =
                configData.Sections.GetSectionData("Calibration");
            if (calibrationSectionData != null &&
                pGetCurrentWaterMeter.CalibrationParametersMCU != null)
            {
                pGetCurrentWaterMeter.CalibrationParametersMCU.FromSectionData
                    (calibrationSectionData);
            }
            // Table_3 is restored here as part of a full load. LoadTable3Data reads the same
            // section into a new Table3 instead.
            SectionData table3SectionData =
                configData.Sections.GetSectionData("Table_3");
            if (table3SectionData != null && pGetCurrentWaterMeter.Table3 != null)
            {
                pGetCurrentWaterMeter.Table3.FromSectionData(table3SectionData);
            }
            // Manufacturing data goes into DeviceID, whose FirstMeterID the save method also uses
            // in the file name.
            SectionData factorySectionData =
                configData.Sections.GetSectionData("Manufacturing");
            if (factorySectionData != null &&
                pGetCurrentWaterMeter.DeviceID != null)
            {
                pGetCurrentWaterMeter.DeviceID.FromSectionData(
                                                               factorySectionData);
            }
            // Display properties are null-checked here, although the save method writes them
            // without a check.
            SectionData displayPropertiesSectionData =
                configData.Sections.GetSectionData("Display");
            if (displayPropertiesSectionData != null &&
                pGetCurrentWaterMeter.DisplayProperties != null)
            {
                pGetCurrentWaterMeter.DisplayProperties.FromSectionData(
                                                                        displayPropertiesSectionData);
            }
            // The Ticks, Flow_Limits, Flow_Alarms, RTC_DateTime and Communication sections below
            // apply to every meter type, each gated only by its own null checks.
            SectionData systemTicksSectionData =
                configData.Sections.GetSectionData("Ticks");
            if (systemTicksSectionData != null &&
                pGetCurrentWaterMeter.SystemTicks != null)
            {
                pGetCurrentWaterMeter.SystemTicks.FromSectionData(
                                                                  systemTicksSectionData);
            }
            SectionData flowLimitSectionData =
                configData.Sections.GetSectionData("Flow_Limits");
            if (flowLimitSectionData != null &&
                pGetCurrentWaterMeter.FlowLimit != null)
            {
                pGetCurrentWaterMeter.FlowLimit.FromSectionData(
                                                                flowLimitSectionData);
            }
            SectionData flowAlarmsSectionData =
                configData.Sections.GetSectionData("Flow_Alarms");
            if (flowAlarmsSectionData != null &&
                pGetCurrentWaterMeter.FlowAlarm != null)
            {
                pGetCurrentWaterMeter.FlowAlarm.FromSectionData(
                                                                flowAlarmsSectionData);
            }
            SectionData rTCSectionData =
                configData.Sections.GetSectionData("RTC_DateTime");
            if (rTCSectionData != null &&
                pGetCurrentWaterMeter.RTCDateTime != null)
            {
                pGetCurrentWaterMeter.RTCDateTime.FromSectionData(
                                                                  rTCSectionData);
            }
            SectionData communicationSectionData =
                configData.Sections.GetSectionData("Communication");
            if (communicationSectionData != null &&
                pGetCurrentWaterMeter.CommunicationMode != null)
            {
                pGetCurrentWaterMeter.CommunicationMode.FromSectionData(
                                                                        communicationSectionData);
            }
            // Encoder parts are checked member by member, so a file or meter may restore some
            // encoder parts and skip others.
            SectionData encoderModeSectionData =
                configData.Sections.GetSectionData("Comm_Encoder_Mode");
            if (encoderModeSectionData != null &&
                pGetCurrentWaterMeter.EncoderInterface != null &&
                pGetCurrentWaterMeter.EncoderInterface.EncoderMode != null)
            {
                pGetCurrentWaterMeter.EncoderInterface.EncoderMode.
                    FromSectionData(encoderModeSectionData);
            }
            SectionData encoderCfgSectionData =
                configData.Sections.GetSectionData("Comm_Encoder_Cfg");
            if (encoderCfgSectionData != null &&
                pGetCurrentWaterMeter.EncoderInterface != null &&
                pGetCurrentWaterMeter.EncoderInterface.EncoderConfigParams !=
                null &&
                pGetCurrentWaterMeter.EncoderInterface.EncoderConfigParams
                                     .EncoderConfiguration != null)
            {
                pGetCurrentWaterMeter.EncoderInterface.EncoderConfigParams
                                     .EncoderConfiguration.FromSectionData(
                                                                           encoderCfgSectionData);
            }
            // encoderParamSectionData stays in scope after this step because the extended encoder
            // step further down reuses it.
            SectionData encoderParamSectionData =
                configData.Sections.GetSectionData("Comm_Encoder_Param");
            if (encoderParamSectionData != null &&
                pGetCurrentWaterMeter.EncoderInterface != null &&
                pGetCurrentWaterMeter.EncoderInterface.EncoderConfigParams !=
                null &&
                pGetCurrentWaterMeter.EncoderInterface.EncoderConfigParams
                                     .EncoderParameters != null)
            {
                pGetCurrentWaterMeter.EncoderInterface.EncoderConfigParams
                                     .EncoderParameters.FromSectionData(
                                                                        encoderParamSectionData);
            }
            // The same Comm_Encoder_Pulses section is read again later for EncoderExtInterface.
            SectionData encoderPulsesSectionData =
                configData.Sections.GetSectionData("Comm_Encoder_Pulses");
            if (encoderPulsesSectionData != null &&
                pGetCurrentWaterMeter.EncoderInterface != null &&
                pGetCurrentWaterMeter.EncoderInterface.EncoderPulses != null)
            {
                pGetCurrentWaterMeter.EncoderInterface.EncoderPulses.
                    FromSectionData(encoderPulsesSectionData);
            }
            // Temperature settings apply to every meter type; they are skipped only when the
            // section or the object is missing.
            SectionData temSectionData =
                configData.Sections.GetSectionData("Temperature_Cfg");
            if (temSectionData != null && pGetCurrentWaterMeter.TemperatureConfig != null)
            {
                pGetCurrentWaterMeter.TemperatureConfig.FromSectionData(temSectionData);
            }
            // The section name Shabat must stay in step with the name Holiday.ToSectionData
            // writes, or holiday settings are silently not restored.
            SectionData holidaySectionData =
                configData.Sections.GetSectionData("Shabat");
            if (holidaySectionData != null && pGetCurrentWaterMeter.Holiday != null)
            {
                pGetCurrentWaterMeter.Holiday.FromSectionData(holidaySectionData);
            }
            // Alarm, log, flow alarm duration and pulse settings below are also shared by all
            // meter types.
            SectionData alarmSectionData =
                configData.Sections.GetSectionData("Alarm_Cfg");
            if (alarmSectionData != null &&
                pGetCurrentWaterMeter.AlarmConfig != null)
            {
                pGetCurrentWaterMeter.AlarmConfig.FromSectionData(
                                                                  alarmSectionData);
            }
            SectionData logParamSectionData =
                configData.Sections.GetSectionData("Log_Cfg");
            if (logParamSectionData != null &&
                pGetCurrentWaterMeter.LogParamConfig != null)
            {
                pGetCurrentWaterMeter.LogParamConfig.FromSectionData(
                                                                     logParamSectionData);
            }
            SectionData flowAlarmDurationSectionData =
                configData.Sections.GetSectionData("Flow_Alarm_Duration");
            if (flowAlarmDurationSectionData != null &&
                pGetCurrentWaterMeter.FlowAlarmDuration != null)
            {
                pGetCurrentWaterMeter.FlowAlarmDuration.FromSectionData(
                                                                        flowAlarmDurationSectionData);
            }
            SectionData pulsesCfgSectionData =
                configData.Sections.GetSectionData("Comm_Pulse");
            if (pulsesCfgSectionData != null &&
                pGetCurrentWaterMeter.PulseParameters != null)
            {
                pGetCurrentWaterMeter.PulseParameters.FromSectionData(
                                                                      pulsesCfgSectionData);
            }

            // Type-specific sections are chosen by the current meter's MeterType, not by anything
            // stored in the file. A file saved from another type therefore restores only the
            // shared sections and any that happen to match.
            if (pGetCurrentWaterMeter.MeterType == MeterType.Octave)
            {
                SectionData displayFactorSectionData =
                    configData.Sections.GetSectionData("Display_Factor");
                if (displayFactorSectionData != null &&
                    pGetCurrentWaterMeter.DisplayFactor != null)
                {
                    pGetCurrentWaterMeter.DisplayFactor.FromSectionData(
                                                                        displayFactorSectionData);
                }
                // D_Flow holds the ASIC set. It is read here for Octave, and the Sonata branch
                // reads it again only when AsicType is Asic2kb.
                SectionData dFlowParamSectionData =
                    configData.Sections.GetSectionData("D_Flow");
                if (dFlowParamSectionData != null &&
                    pGetCurrentWaterMeter.AsicConfigurationSet != null)
                {
                    pGetCurrentWaterMeter.AsicConfigurationSet.
                        FromSectionData(dFlowParamSectionData);
                }
                // Q4-20 and pulse-with-Q4-20 settings, the Octave-only counterparts of the
                // sections the save method writes under the same type.
                SectionData q420ParamSectionData =
                    configData.Sections.GetSectionData("Comm_Q4_20");
                if (q420ParamSectionData != null &&
                    pGetCurrentWaterMeter.Q420Parameters != null)
                {
                    pGetCurrentWaterMeter.Q420Parameters.FromSectionData(
                                                                         q420ParamSectionData);
                }
                SectionData pulsesQ420SectionData =
                    configData.Sections.GetSectionData("Comm_Pulses_Q4_20");
                if (pulsesQ420SectionData != null &&
                    pGetCurrentWaterMeter.PulseAndQ420 != null)
                {
                    pGetCurrentWaterMeter.PulseAndQ420.FromSectionData(
                                                                       pulsesQ420SectionData);
                }
                // Modbus sections are checked for the interface and for each member, so a missing
                // member skips only its own section.
                SectionData modebusModeSectionData =
                    configData.Sections.GetSectionData("Comm_Modbus_Mode");
                if (modebusModeSectionData != null &&
                    pGetCurrentWaterMeter.ModbusInterface != null &&
                    pGetCurrentWaterMeter.ModbusInterface.ModbusMode != null)
                {
                    pGetCurrentWaterMeter.ModbusInterface.ModbusMode.
                        FromSectionData(modebusModeSectionData);
                }
                SectionData modbusCfgSectionData =
                    configData.Sections.GetSectionData("Comm_Modbus_Cfg");
                if (modbusCfgSectionData != null &&
                    pGetCurrentWaterMeter.ModbusInterface != null &&
                    pGetCurrentWaterMeter.ModbusInterface.ModbusConfig != null)
                {
                    pGetCurrentWaterMeter.ModbusInterface.ModbusConfig.
                        FromSectionData(modbusCfgSectionData);
                }
                SectionData modbusParamSectionData =
                    configData.Sections.GetSectionData("Comm_Modbus_Param");
                if (modbusParamSectionData != null &&
                    pGetCurrentWaterMeter.ModbusInterface != null &&
                    pGetCurrentWaterMeter.ModbusInterface.ModbusParams != null)
                {
                    pGetCurrentWaterMeter.ModbusInterface.ModbusParams.
                        FromSectionData(modbusParamSectionData);
                }
                SectionData modbusPulsesSectionData =
                    configData.Sections.GetSectionData("Comm_Modbus_Pulses");
                if (modbusPulsesSectionData != null &&
                    pGetCurrentWaterMeter.ModbusInterface != null &&
                    pGetCurrentWaterMeter.ModbusInterface.ModbusPulses != null)
                {
                    pGetCurrentWaterMeter.ModbusInterface.ModbusPulses.
                        FromSectionData(modbusPulsesSectionData);
                }
                // Mbus sections mirror the Modbus ones, with the same two-level null checks.
                SectionData mBusModeSectionData =
                    configData.Sections.GetSectionData("Comm_Mbus_Mode");
                if (mBusModeSectionData != null &&
                    pGetCurrentWaterMeter.MbusInterface != null &&
                    pGetCurrentWaterMeter.MbusInterface.MbusMode != null)
                {
                    pGetCurrentWaterMeter.MbusInterface.MbusMode.
                        FromSectionData(mBusModeSectionData);
                }
                SectionData mBusCfgSectionData =
                    configData.Sections.GetSectionData("Comm_Mbus_Cfg");
                if (mBusCfgSectionData != null &&
                    pGetCurrentWaterMeter.MbusInterface != null &&
                    pGetCurrentWaterMeter.MbusInterface.MbusConfig != null)
                {
                    pGetCurrentWaterMeter.MbusInterface.MbusConfig.
                        FromSectionData(mBusCfgSectionData);
                }
                SectionData mBusParamSectionData =
                    configData.Sections.GetSectionData("Comm_Mbus_Param");
                if (mBusParamSectionData != null &&
                    pGetCurrentWaterMeter.MbusInterface != null &&
                    pGetCurrentWaterMeter.MbusInterface.MbusParams != null)
                {
                    pGetCurrentWaterMeter.MbusInterface.MbusParams.
                        FromSectionData(mBusParamSectionData);
                }
                SectionData mBusPulsesSectionData =
                    configData.Sections.GetSectionData("Comm_Mbus_Pulses");
                if (mBusPulsesSectionData != null &&
                    pGetCurrentWaterMeter.MbusInterface != null &&
                    pGetCurrentWaterMeter.MbusInterface.MbusPulses != null)
                {
                    pGetCurrentWaterMeter.MbusInterface.MbusPulses.
                        FromSectionData(mBusPulsesSectionData);
                }
                SectionData mBusAdvSectionData =
                    configData.Sections.GetSectionData("Comm_Mbus_Adv");
                if (mBusAdvSectionData != null &&
                    pGetCurrentWaterMeter.MbusAdvConfig != null)
                {
                    pGetCurrentWaterMeter.MbusAdvConfig.FromSectionData(
                                                                        mBusAdvSectionData);
                }
                // AlarmOverPulse.ConfigName is indexed by module position: 0 pairs with Pulse, 1
                // with Encoder and 2 with Modbus, matching the three ToSectionData calls in the
                // save method. AlarmOverPulse must be non-null for this lookup, because its
                // ConfigName is read before the check below.
                SectionData commAlarmOverPulsePulseSectionData =
                    configData.Sections.GetSectionData(
                                                       pGetCurrentWaterMeter
                                                           .AlarmOverPulse
                                                           .ConfigName[0]);
                if (commAlarmOverPulsePulseSectionData != null &&
                    pGetCurrentWaterMeter.AlarmOverPulse != null)
                {
                    pGetCurrentWaterMeter.AlarmOverPulse.FromSectionData(
                                                                         AlarmOverPulseModule
                                                                             .Pulse,
                                                                         commAlarmOverPulsePulseSectionData);
                }
                // Index 1 of the name array must be the section that was written for the Encoder
                // module.
                SectionData commAlarmOverPulseEncoderSectionData =
                    configData.Sections.GetSectionData(
                                                       pGetCurrentWaterMeter
                                                           .AlarmOverPulse
                                                           .ConfigName[1]);
                if (commAlarmOverPulseEncoderSectionData != null &&
                    pGetCurrentWaterMeter.AlarmOverPulse != null)
                {
                    pGetCurrentWaterMeter.AlarmOverPulse.FromSectionData(
                                                                         AlarmOverPulseModule
                                                                             .Encoder,
                                                                         commAlarmOverPulseEncoderSectionData);
                }
                // Index 2 of the name array must be the section that was written for the Modbus
                // module.
                SectionData commAlarmOverPulseModbusSectionData =
                    configData.Sections.GetSectionData(
                                                       pGetCurrentWaterMeter
                                                           .AlarmOverPulse
                                                           .ConfigName[2]);
                if (commAlarmOverPulseModbusSectionData != null &&
                    pGetCurrentWaterMeter.AlarmOverPulse != null)
                {
                    pGetCurrentWaterMeter.AlarmOverPulse.FromSectionData(
                                                                         AlarmOverPulseModule
                                                                             .Modbus,
                                                                         commAlarmOverPulseModbusSectionData);
                }
                // This fixed name matches the ConfigName the save method assigns to
                // MbusAlarmOverPulse before writing it.
                SectionData mbusAlarmOverPulseSectionData =
                    configData.Sections.GetSectionData(
                                                       "Comm_Pulse_Alarm_Mbus");
                if (mbusAlarmOverPulseSectionData != null &&
                    pGetCurrentWaterMeter.MbusAlarmOverPulse != null)
                {
                    pGetCurrentWaterMeter.MbusAlarmOverPulse.FromSectionData(
                                                                             mbusAlarmOverPulseSectionData);
                }
                // Cz settings, restored only for Octave, just as they are saved only for Octave.
                SectionData czBaseCfgSectionData =
                    configData.Sections.GetSectionData("Comm_CZ_BaseCfg");
                if (czBaseCfgSectionData != null &&
                    pGetCurrentWaterMeter.CzBaseConfig != null)
                {
                    pGetCurrentWaterMeter.CzBaseConfig.FromSectionData(
                                                                       czBaseCfgSectionData);
                }
                SectionData czCfgSectionData =
                    configData.Sections.GetSectionData("Comm_CZ_Cfg");
                if (czCfgSectionData != null &&
                    pGetCurrentWaterMeter.CzConfig != null)
                {
                    pGetCurrentWaterMeter.CzConfig.FromSectionData(
                                                                   czCfgSectionData);
                }
                // Sleep mode, flow filter and pipe standard settings, which the save method writes
                // only for Octave.
                SectionData sleepModeSectionData =
                    configData.Sections.GetSectionData("Sleep_Mode_Cfg");
                if (sleepModeSectionData != null &&
                    pGetCurrentWaterMeter.SleepModeConfig != null)
                {
                    pGetCurrentWaterMeter.SleepModeConfig.FromSectionData(
                                                                          sleepModeSectionData);
                }
                SectionData flowDisplayFilterSectionData =
                    configData.Sections.GetSectionData("Flow_Disp_Filter");
                if (flowDisplayFilterSectionData != null &&
                    pGetCurrentWaterMeter.FlowDisplayFilter != null)
                {
                    pGetCurrentWaterMeter.FlowDisplayFilter.FromSectionData(
                                                                            flowDisplayFilterSectionData);
                }
                SectionData pipeStandardSectionData =
                    configData.Sections.GetSectionData("PipeStdType");
                if (pipeStandardSectionData != null &&
                    pGetCurrentWaterMeter.PipeStandard != null)
                {
                    pGetCurrentWaterMeter.PipeStandard.FromSectionData(
                                                                            pipeStandardSectionData);
                }
                // Pressure sensor and flow display timing are optional on both sides, so either
                // may be absent from the file or from the meter.
                SectionData pressureSensorConfig = configData.Sections.GetSectionData("Pressure_Cfg");
                if (pressureSensorConfig != null && pGetCurrentWaterMeter.PressureSensorConfig != null)
                {
                    pGetCurrentWaterMeter.PressureSensorConfig.FromSectionData(pressureSensorConfig);
                }
                SectionData flowDisplayTimingSectionData = configData.Sections.GetSectionData("Flow_Disp_Timing");
                if (flowDisplayTimingSectionData != null && pGetCurrentWaterMeter.FlowDisplayTiming != null)
                {
                    pGetCurrentWaterMeter.FlowDisplayTiming.FromSectionData(flowDisplayTimingSectionData);
                }
            }
            // Both Sonata & Octave  Extended Encoder :
            SectionData encoderExtModeSectionData = configData.Sections.GetSectionData("Comm_Ext_Encoder_Mode");
            // The extended encoder steps run for every meter type, after the Octave block and
            // before the Sonata block.
            if (encoderExtModeSectionData != null && pGetCurrentWaterMeter.EncoderExtInterface != null &&
                pGetCurrentWaterMeter.EncoderExtInterface.EncoderExtMode != null)
            {
                pGetCurrentWaterMeter.EncoderExtInterface.EncoderExtMode.FromSectionData(encoderExtModeSectionData);
            }
            SectionData encoderExtCfgSectionData = configData.Sections.GetSectionData("Comm_Ext_Encoder_Cfg");
            if (encoderExtCfgSectionData != null && pGetCurrentWaterMeter.EncoderExtInterface != null &&
                pGetCurrentWaterMeter.EncoderExtInterface.EncoderExtConfig != null)
            {
                pGetCurrentWaterMeter.EncoderExtInterface.EncoderExtConfig.FromSectionData(encoderExtCfgSectionData);
            }

            // Comm_Encoder_Param is checked again by name, and then encoderParamSectionData, which
            // is that same section fetched earlier, is passed to
            // EncoderExtInterface.EncoderParams. One file section can therefore fill both encoder
            // objects.
            if (configData.Sections.GetSectionData("Comm_Encoder_Param") != null &&
                pGetCurrentWaterMeter.EncoderExtInterface != null &&
                pGetCurrentWaterMeter.EncoderExtInterface.EncoderParams != null)
            {
                pGetCurrentWaterMeter.EncoderExtInterface.EncoderParams.FromSectionData(encoderParamSectionData);
            }

            // The extended encoder also takes its pulses from Comm_Encoder_Pulses, the same
            // section already applied to EncoderInterface.EncoderPulses.
            SectionData encoderExtPulsesSectionData = configData.Sections.GetSectionData("Comm_Encoder_Pulses");
            if (encoderExtPulsesSectionData != null && pGetCurrentWaterMeter.EncoderExtInterface != null &&
                pGetCurrentWaterMeter.EncoderExtInterface.EncoderPulses != null)
            {
                pGetCurrentWaterMeter.EncoderExtInterface.EncoderPulses.FromSectionData(encoderExtPulsesSectionData);
            }

            // Sonata Only
            if (pGetCurrentWaterMeter.MeterType == MeterType.Sonata)
            {
                // A3GConfiguration itself is not null-checked, only its members, so a Sonata meter
                // must have it set before loading.
                SectionData a3GCfgSectionData =
                    configData.Sections.GetSectionData("Comm_3G_Cfg");
                if (a3GCfgSectionData != null &&
                    pGetCurrentWaterMeter.A3GConfiguration.A3GParameters != null
                   )
                {
                    pGetCurrentWaterMeter.A3GConfiguration.A3GParameters.
                        FromSectionData(a3GCfgSectionData);
                }
                SectionData a3GParamSectionData =
                    configData.Sections.GetSectionData("Comm_3G_Param");
                if (a3GParamSectionData != null &&
                    pGetCurrentWaterMeter.A3GConfiguration.A3GAppParameters !=
                    null)
                {
                    pGetCurrentWaterMeter.A3GConfiguration.A3GAppParameters.
                        FromSectionData(a3GParamSectionData);
                }
                // Advanced and DS parameter sets for Sonata, each restored only when both the
                // section and the object exist.
                SectionData a3Gadvcfg =
                    configData.Sections.GetSectionData("Comm_3G_Adv_Param");
                if (a3Gadvcfg != null && pGetCurrentWaterMeter.A3GAdvCfg != null)
                {
                    pGetCurrentWaterMeter.A3GAdvCfg.FromSectionData(a3Gadvcfg);
                }
                SectionData a3Gadv2cfg =
                    configData.Sections.GetSectionData("Comm_3G_Adv2_Param");
                if (a3Gadv2cfg != null &&
                    pGetCurrentWaterMeter.A3GAdv2Cfg != null)
                {
                    pGetCurrentWaterMeter.A3GAdv2Cfg.FromSectionData(a3Gadv2cfg);
                }
                SectionData a3GDsParamSectionData =
                    configData.Sections.GetSectionData("Comm_3G_DS_Param");
                if (a3GDsParamSectionData != null &&
                    pGetCurrentWaterMeter.A3GDsParameters != null)
                {
                    pGetCurrentWaterMeter.A3GDsParameters.FromSectionData(
                                                                          a3GDsParamSectionData);
                }
                // WmbusConfig is restored from Comm_WMbus_Cfg when both the section and the object
                // exist.
                SectionData wmbusCfgSectionData=
                    configData.Sections.GetSectionData("Comm_WMbus_Cfg");
                if (wmbusCfgSectionData != null &&
                    pGetCurrentWaterMeter.WmbusConfig != null)
                {
                    pGetCurrentWaterMeter.WmbusConfig.FromSectionData(wmbusCfgSectionData);
                }
                // Advanced pulse parameters, which the save method writes only for Sonata.
                SectionData configuration = configData.Sections.GetSectionData("Comm_Pulse_Adv");
                if (configuration != null && pGetCurrentWaterMeter.PulseAdvParameters != null)
                {
                    pGetCurrentWaterMeter.PulseAdvParameters.FromSectionData(configuration);
                }

                // Screen type and test mode, both written unconditionally for Sonata by the save
                // method.
                SectionData screenSectionData =
                    configData.Sections.GetSectionData("LCD_Type");
                if (screenSectionData != null &&
                    pGetCurrentWaterMeter.ScreenType != null)
                {
                    pGetCurrentWaterMeter.ScreenType.FromSectionData(
                                                                     screenSectionData);
                }
                SectionData mTestModeSectionData =
                    configData.Sections.GetSectionData("Test_Mode");
                if (mTestModeSectionData != null &&
                    pGetCurrentWaterMeter.TestMode != null)
                {
                    pGetCurrentWaterMeter.TestMode.FromSectionData(
                                                                   mTestModeSectionData);
                }

                // The ASIC set is written for Sonata meters with the 2kb ASIC, so it is read back
                // under the same condition.
                if (pGetCurrentWaterMeter.AsicType == AsicType.Asic2kb)
                {
                    // For a Sonata meter with any other AsicType, a D_Flow section in the file is
                    // ignored.
                    SectionData sonataDFlowSectionData =
                        configData.Sections.GetSectionData("D_Flow");
                    if (sonataDFlowSectionData != null &&
                        pGetCurrentWaterMeter.AsicConfigurationSet != null)
                    {
                        pGetCurrentWaterMeter.AsicConfigurationSet.
                            FromSectionData(sonataDFlowSectionData);
                    }
                }
                // AsicD2C meters take the two ACAM sections instead, matching the condition used
                // when saving.
                if (pGetCurrentWaterMeter.AsicType == AsicType.AsicD2C)
                {
                    SectionData acamRegisters =
                        configData.Sections.GetSectionData("ACAM_Registers");
                    if (acamRegisters != null &&
                        pGetCurrentWaterMeter.AcamRegisters != null)
                    {
                        pGetCurrentWaterMeter.AcamRegisters.FromSectionData(
                                                                            acamRegisters);
                    }
                    SectionData acamAdvCnfg = configData.Sections.GetSectionData("ACAM_Adv_Cfg");
                    if (acamAdvCnfg != null && pGetCurrentWaterMeter.AcamAdvCnfg != null)
                    {
                        pGetCurrentWaterMeter.AcamAdvCnfg.FromSectionData(acamAdvCnfg);
                    }
                  }
                // Main_Host_Cfg is read for every Sonata meter, whatever its ASIC type. If the
                // save skipped it because ToSectionData returned null, nothing is found here and
                // the step is skipped.
                SectionData mainHostCfg = configData.Sections.GetSectionData("Main_Host_Cfg");
                if (mainHostCfg != null && pGetCurrentWaterMeter.MainHostConfiguration != null)
                {
                    pGetCurrentWaterMeter.MainHostConfiguration.FromSectionData(mainHostCfg);
                }
            }

            // Allegro only
            if (pGetCurrentWaterMeter.MeterType == MeterType.Allegro)
            {
                // Allegro meters restore only their one type-specific section beyond the shared
                // ones.
                SectionData allegroSectionData =
                    configData.Sections.GetSectionData("Allegro");
                if (allegroSectionData != null &&
                    pGetCurrentWaterMeter.AllegroConfiguration != null)
                {
                    pGetCurrentWaterMeter.AllegroConfiguration.FromSectionData(
                                                                               allegroSectionData);
                }
            }
        }

        /// <summary>
        /// Load table 3 data
        /// </summary>
        /// <param name="pFilePath">File path</param>
        /// <returns>Table 3 object</returns>
        public static Table3 LoadTable3Data(string pFilePath)
        {
            // This reader returns a new Table3 rather than updating a meter. The whole file is
            // parsed, though only one section is used.
            var fileIniDataParser = new FileIniDataParser();
            IniData configData = fileIniDataParser.ReadFile(pFilePath);
            // There is no null check: if the file has no Table_3 section, null is passed straight
            // to Table3.FromSectionData.
            SectionData table3SectionData = configData.Sections.GetSectionData("Table_3");
            // A fresh Table3 is built and filled, so the caller gets an object tied to no meter.
            var result = new Table3();
            result.FromSectionData(table3SectionData);
            return result;
        }

        /// <summary>
        /// Load extended table 3 data
        /// </summary>
        /// <param name="pFilePath">File path</param>
        /// <returns>Table 3 extended object</returns>
        public static Table3Ex LoadTable3ExData(string pFilePath)
        {
            // The extended-table reader works the same way as LoadTable3Data, but for Table3Ex.
            var fileIniDataParser = new FileIniDataParser();
            IniData configData = fileIniDataParser.ReadFile(pFilePath);
            // If Table_3_Extended is absent, null reaches Table3Ex.FromSectionData, because
            // nothing checks it here.
            SectionData table3ExSectionData = configData.Sections.GetSectionData("Table_3_Extended");
            // A new Table3Ex is filled and returned; no meter state is read or changed.
            var result = new Table3Ex();
            result.FromSectionData(table3ExSectionData);
            return result;
        }
    }
}

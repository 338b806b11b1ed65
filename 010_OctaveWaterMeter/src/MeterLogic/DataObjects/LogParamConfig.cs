using System;
using System.Globalization;
using IniParser.Model;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// Log params contains all the logging configrations.
    /// </summary>
    public class LogParamConfig : IConfigurationSupport
    {
        /// <summary>
        /// Log configuration config file section name.
        /// </summary>
        public const string ConfigName = "Log_Cfg";

        #region Config File Field Names

        /// <summary>
        /// Config file first log enable field name.
        /// </summary>
        public const string FirstEnableFieldName = "FirstEnable";

        /// <summary>
        /// Config file first log duration field name.
        /// </summary>
        public const string FirstDurationFieldName = "FirstDuration";

        /// <summary>
        /// Config file second log enable field name.
        /// </summary>
        public const string SecondEnableFieldName = "SecondEnable";

        /// <summary>
        /// Config file second log duration field name.
        /// </summary>
        public const string SecondDurationFieldName = "SecondDuration";

        /// <summary>
        /// Config file flow alarm mask field name.
        /// </summary>
        public const string FlowAlarmMaskFieldName = "FlowAlarmMask";

        /// <summary>
        /// Config file system alarm mask field name.
        /// </summary>
        public const string SysAlarmMaskFieldName = "SystemAlarmMask";

        #endregion

        /// <summary>
        /// The first log paramter.
        /// </summary>
        public LogParam FirstLog;

        /// <summary>
        /// The second log paramter.
        /// </summary>
        public LogParam SecondLog;

        /// <summary>
        /// The log status - log flow alarm.
        /// </summary>
        public LogFlowAlarm LogFlowAlarm;

        /// <summary>
        /// The log status - log system alarm.
        /// </summary>
        public LogSysAlarm LogSysAlarm;

        /// <summary>
        /// Creates a LogParamConfig object from an existing LogParamConfigDTO object. 
        /// (object created in the Communication project by receiving a response from the MTR).
        /// </summary>
        /// <param name="pLogParamConfigDTO"> The LogParamConfigDTO object. </param>
        public static LogParamConfig From(LogParamConfigDTO pLogParamConfigDTO)
        {
            // All four sub-objects are built fresh, so this object never shares them with the
            // transfer object.
            return new LogParamConfig(pLogParamConfigDTO);
        }

        /// <summary>
        /// Constructor from a LogParamConfigDTO object.
        /// </summary>
        /// <param name="pLogParamConfigDTO"> The LogParamConfigDTO object. </param>
        public LogParamConfig(LogParamConfigDTO pLogParamConfigDTO)
        {
            Update(pLogParamConfigDTO);
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="pLogParamConfig"> The log configuration object to copy. </param>
        public LogParamConfig(LogParamConfig pLogParamConfig)
        {
            // Deep copy: each part is rebuilt, so a change to the copy does not reach the source.
            // A null part in the source throws.
            FirstLog = new LogParam(pLogParamConfig.FirstLog);
            SecondLog = new LogParam(pLogParamConfig.SecondLog);
            LogFlowAlarm = new LogFlowAlarm(pLogParamConfig.LogFlowAlarm);
            LogSysAlarm = new LogSysAlarm(pLogParamConfig.LogSysAlarm);
        }

        #region Interface Impelentation - IConfigurationSupport

        /// <summary>
        /// Converts a <see cref="LogParamConfig"/> object to SectionData object,
        /// which is the type the IniParser uses to hold sectioned data section.
        /// </summary>
        /// <returns> A SectionData equivalent to the calling object values. </returns>
        public SectionData ToSectionData()
        {
            SectionData sectionData = new SectionData(ConfigName);
            // The log modes are stored as their numbers, through the same enum-to-underlying
            // conversion as the other sections.
            var tmpShort = Convert.ChangeType(FirstLog.Mode, FirstLog.Mode.GetTypeCode());

            if (tmpShort != null)
            {
                sectionData.Keys.AddKey(FirstEnableFieldName, tmpShort.ToString());
            }

            sectionData.Keys.AddKey(FirstDurationFieldName, FirstLog.Duration.ToString(CultureInfo.InvariantCulture));

            tmpShort = Convert.ChangeType(SecondLog.Mode, SecondLog.Mode.GetTypeCode());

            if (tmpShort != null)
            {
                sectionData.Keys.AddKey(SecondEnableFieldName, tmpShort.ToString());
            }

            sectionData.Keys.AddKey(SecondDurationFieldName, SecondLog.Duration.ToString(CultureInfo.InvariantCulture));

            // Masks are written as decimal ushort values, e.g. flags 0x0005 are written as "5".
            sectionData.Keys.AddKey(FlowAlarmMaskFieldName, ((ushort) LogFlowAlarm.Enable).ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(SysAlarmMaskFieldName, ((ushort) LogSysAlarm.Enable).ToString(CultureInfo.InvariantCulture));

            return sectionData;
        }

        /// <summary>
        /// Sets the object values from a SectionData object.
        /// </summary>
        /// <param name="pSectionData"> A SectionData equivalent to the calling object values. </param>
        public void FromSectionData(SectionData pSectionData)
        {
            ushort tmpUshort;
            int tmpInteger;

            // Writes into the existing sub-objects, so FirstLog, SecondLog, LogFlowAlarm and
            // LogSysAlarm must be non-null before this is called. Missing or invalid keys keep the
            // current values.
            if (pSectionData.Keys[FirstEnableFieldName] != null &&
                Int32.TryParse(pSectionData.Keys[FirstEnableFieldName], out tmpInteger))
            {
                if (Enum.IsDefined(typeof(LogMode), tmpInteger))
                {
                    FirstLog.Mode = (LogMode)tmpInteger;
                }
                // else - asked to assign an invalid value - ignore
            }

            if (pSectionData.Keys[FirstDurationFieldName] != null &&
                UInt16.TryParse(pSectionData.Keys[FirstDurationFieldName], out tmpUshort))
            {
                FirstLog.Duration = tmpUshort;
            }

            if (pSectionData.Keys[SecondEnableFieldName] != null &&
                Int32.TryParse(pSectionData.Keys[SecondEnableFieldName], out tmpInteger))
            {
                if (Enum.IsDefined(typeof(LogMode), tmpInteger))
                {
                    SecondLog.Mode = (LogMode)tmpInteger;
                }
                // else - asked to assign an invalid value - ignore
            }

            if (pSectionData.Keys[SecondDurationFieldName] != null &&
                UInt16.TryParse(pSectionData.Keys[SecondDurationFieldName], out tmpUshort))
            {
                SecondLog.Duration = tmpUshort;
            }

            // Masks are not checked against defined flags, so any 0..65535 value is accepted as it
            // is.
            if (pSectionData.Keys[FlowAlarmMaskFieldName] != null &&
                UInt16.TryParse(pSectionData.Keys[FlowAlarmMaskFieldName], out tmpUshort))
            {
                LogFlowAlarm.Enable = (LogFlowAlarmMask)tmpUshort;
            }

            if (pSectionData.Keys[SysAlarmMaskFieldName] != null &&
                UInt16.TryParse(pSectionData.Keys[SysAlarmMaskFieldName], out tmpUshort))
            {
                LogSysAlarm.Enable = (LogSysAlarmMask)tmpUshort;
            }
        }

        #endregion

        #region Public functions
        /// <summary>
        /// Converts a <see cref="LogParamConfig"/> object to a LogParamConfigDTO object,
        /// which is the type the needed when sending a request to the MTR.
        /// </summary>
        /// <returns> A <see cref="LogParamConfig"/> equivalent to the calling object values. </returns>
        public LogParamConfigDTO ToDTO()
        {
            // Each part converts itself; a null part throws here.
            return new LogParamConfigDTO
            {
                FirstLog = FirstLog.ToDTO(),
                SecondLog = SecondLog.ToDTO(),
                FlowLogsAlarms = LogFlowAlarm.ToDTO(),
                SysLogsAlarms = LogSysAlarm.ToDTO()
            };
        }

        /// <summary>
        /// Updates the <see cref="LogParamConfig"/> object from a LogParamConfigDTO object.
        /// </summary>
        /// <param name="pLogParamConfigDTO"> A <see cref="LogParamConfig"/> object with the new values. </param>
        public void Update(LogParamConfigDTO pLogParamConfigDTO)
        {
            // Replaces the sub-objects rather than updating them, so earlier references to the old
            // parts no longer follow this object.
            FirstLog = LogParam.From(pLogParamConfigDTO.FirstLog);
            SecondLog = LogParam.From(pLogParamConfigDTO.SecondLog);
            // The full namespace is needed because the field LogFlowAlarm hides the type of the
            // same name.
            LogFlowAlarm = Octave.WaterMeter.MeterLogic.DataObjects.LogFlowAlarm.From(pLogParamConfigDTO.FlowLogsAlarms);
            LogSysAlarm = Octave.WaterMeter.MeterLogic.DataObjects.LogSysAlarm.From(pLogParamConfigDTO.SysLogsAlarms);
        }
        #endregion

        #region Static functions

        /// <summary>
        /// Compares between two <see cref="LogParamConfig"/> objects.
        /// </summary>
        /// <param name="obj1"> The first parameter to compare. </param>
        /// <param name="obj2"> The second parameter to compare. </param>
        /// <returns> If the objects are equal or not. </returns>
        public static bool Equals(LogParamConfig obj1, LogParamConfig obj2)
        {
            // Equality holds part by part; every part on both sides must be non-null.
            return LogParam.Equals(obj1.FirstLog, obj2.FirstLog) &&
                LogParam.Equals(obj1.SecondLog, obj2.SecondLog) &&
                Octave.WaterMeter.MeterLogic.DataObjects.LogFlowAlarm.Equals(obj1.LogFlowAlarm, obj2.LogFlowAlarm) &&
                Octave.WaterMeter.MeterLogic.DataObjects.LogSysAlarm.Equals(obj1.LogSysAlarm, obj2.LogSysAlarm);
        }

        /// <summary>
        /// Compares between two <see cref="LogParamConfig"/> objects.
        /// </summary>
        /// <param name="obj1"> The first parameter to compare. </param>
        /// <param name="obj2"> The second parameter to compare. </param>
        /// <returns> If the objects are not equal or equal. </returns>
        public static bool NotEquals(LogParamConfig obj1, LogParamConfig obj2)
        {
            return !Equals(obj1, obj2);
        }

        #endregion
    }
}

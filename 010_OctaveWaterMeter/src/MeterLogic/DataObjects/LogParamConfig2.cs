/*
 * Holds the pressure log settings as one LogParam and converts them to and from the INI section
 * named by ConfigName and LogParamConfig2DTO. The INI form splits PressureLog into an enable key
 * taken from its Mode and a duration key. The DTO form delegates to LogParam.
 */
using IniParser.Model;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using System;
using System.Globalization;

namespace Octave.WaterMeter.MeterLogic.DataObjects {
    public class LogParamConfig2 : IConfigurationSupport {
        public const string ConfigName = "Log_Cfg_2";
        public const string PressureEnableFieldName = "PressureEnable";
        public const string PressureDurationFieldName = "PressureDuration";

        #region Properties
        public LogParam PressureLog;
        #endregion

        public static LogParamConfig2 From(LogParamConfig2DTO pLogParamConfig2DTO) {
            return new LogParamConfig2(pLogParamConfig2DTO);
        }

        public LogParamConfig2(LogParamConfig2DTO pLogParamConfig2DTO) {
            Update(pLogParamConfig2DTO);
        }

        /// <summary>
        /// Creates a new LogParam from the source's, so the copy does not share the PressureLog
        /// object.
        /// </summary>
        public LogParamConfig2(LogParamConfig2 pLogParamConfig2) {
            PressureLog = new LogParam(pLogParamConfig2.PressureLog);
        }

        /// <summary>
        /// The LogMode is written as its underlying integer under the enable key, and Duration as
        /// invariant-culture digits.
        /// </summary>
        public SectionData ToSectionData() {
            SectionData retSD = new SectionData(ConfigName);

            // Enabled
            if (Convert.ChangeType(PressureLog.Mode, PressureLog.Mode.GetTypeCode()) is { } pressureMode) {
                retSD.Keys.AddKey(PressureEnableFieldName, pressureMode.ToString());
            }

            // Duration
            retSD.Keys.AddKey(PressureDurationFieldName, PressureLog.Duration.ToString(CultureInfo.InvariantCulture));
            return retSD;
        }

        /// <summary>
        /// Changes the existing PressureLog in place, so a constructor must have set it first.
        /// Missing or invalid keys leave its Mode or Duration unchanged, and Duration must parse as
        /// a ushort from 0 to 65535.
        /// </summary>
        public void FromSectionData(SectionData pSectionData) {
            if ((pSectionData.Keys[PressureEnableFieldName] != null)
                && (int.TryParse(pSectionData.Keys[PressureEnableFieldName], out int pressureMode))
                && Enum.IsDefined(typeof(LogMode), pressureMode)) {

                PressureLog.Mode = (LogMode)pressureMode;
            }
            if ((pSectionData.Keys[PressureDurationFieldName] != null)
                && (ushort.TryParse(pSectionData.Keys[PressureDurationFieldName], out ushort pressureLimit))) {

                PressureLog.Duration = pressureLimit;
            }
        }

        public LogParamConfig2DTO ToDTO() {
            LogParamConfig2DTO pLogParamConfig2DTO = new LogParamConfig2DTO {
                PressureLog = PressureLog.ToDTO(),
            };

            return pLogParamConfig2DTO;
        }

        /// <summary>
        /// Replaces PressureLog with a new LogParam built from the DTO rather than updating the
        /// existing one.
        /// </summary>
        public void Update(LogParamConfig2DTO pLogParamConfig2DTO) {
            PressureLog = LogParam.From(pLogParamConfig2DTO.PressureLog);
        }

        #region Equality Methods

        /// <summary>
        /// Equality rests entirely on LogParam.Equals for the single PressureLog member.
        /// </summary>
        public static bool Equals(LogParamConfig2 obj1, LogParamConfig2 obj2) {
            return LogParam.Equals(obj1.PressureLog, obj2.PressureLog);
        }

        public static bool NotEquals(LogParamConfig2 obj1, LogParamConfig2 obj2) => !(Equals(obj1, obj2));

        #endregion
    }
}

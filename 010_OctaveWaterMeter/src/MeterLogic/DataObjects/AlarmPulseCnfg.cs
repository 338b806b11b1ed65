/*
 * Holds one pulse-alarm setting (enable mask, period, repeat time and mode) and converts it to and
 * from the communication DTO and an INI section named by ConfigName. The DTO path copies values
 * straight across with casts. The INI path writes each value as number text and reads back only
 * the keys that parse, checking Mode against the enum's defined values.
 */
using IniParser.Model;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using System;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public class AlarmPulseCnfg : IConfigurationSupport
    {
        public const string MbusConfigName = "Comm_Pulse_Alarm_Mbus";

        /// <summary>
        /// Section name used by ToSectionData. AlarmOverPulse overwrites it per module before
        /// writing, and Equals ignores it.
        /// </summary>
        public string ConfigName = "Comm_Pulse_Alarm";

        public const string ModeFieldName = "Mode";
        public const string PeriodFieldName = "Period";
        public const string PollingFieldName = "RepeatTime";
        public const string EnableMaskFieldName = "EnableMask";

        /// <summary>
        /// The copy takes ConfigName from the source, so a copied entry keeps any section name
        /// assigned earlier.
        /// </summary>
        public AlarmPulseCnfg(AlarmPulseCnfg pAlarmPulseCnfg)
        {
            ConfigName = pAlarmPulseCnfg.ConfigName;
            AlarmEnable = pAlarmPulseCnfg.AlarmEnable;
            Duration = pAlarmPulseCnfg.Duration;
            Polling = pAlarmPulseCnfg.Polling;
            Mode = pAlarmPulseCnfg.Mode;
        }

        private AlarmPulseCnfg()
        {
        }

        /// <summary>
        /// Casts the DTO byte straight to AlarmOverPulseMode. No defined-value check is made on
        /// this path, unlike in FromSectionData.
        /// </summary>
        public static AlarmPulseCnfg From(AlarmPulseCnfgDTO pAlarmPulseCfgDto)
        {
            AlarmPulseCnfg alarmPulseCfg = new AlarmPulseCnfg()
            {
                AlarmEnable = pAlarmPulseCfgDto.eAlarmEnable,
                Duration = pAlarmPulseCfgDto.UCHAlarmDuration,
                Polling = pAlarmPulseCfgDto.UCHAlarmPolling,
                Mode = (AlarmOverPulseMode)pAlarmPulseCfgDto.UCHAlarmMode
            };
            return alarmPulseCfg;
        }

        public AlarmDef AlarmEnable { get; set; }
        public byte Duration { get; set; }
        public byte Polling { get; set; }
        public AlarmOverPulseMode Mode { get; set; }

        #region IConfigurationSupport

        /// <summary>
        /// Convert.ChangeType with the enum's own type code turns Mode into its underlying integer.
        /// The key therefore holds a number such as "2" rather than the member's name, which is
        /// what FromSectionData's int parse expects.
        /// </summary>
        public SectionData ToSectionData()
        {
            SectionData sectionData = new SectionData(ConfigName);

            var safeValue = Convert.ChangeType(Mode, Mode.GetTypeCode());

            if (safeValue != null)
            {
                sectionData.Keys.AddKey(ModeFieldName, safeValue.ToString());
            }

            safeValue = Convert.ChangeType(Duration, Duration.GetTypeCode());

            if (safeValue != null)
            {
                sectionData.Keys.AddKey(PeriodFieldName, safeValue.ToString());
            }

            safeValue = Convert.ChangeType(Polling, Polling.GetTypeCode());

            if (safeValue != null)
            {
                sectionData.Keys.AddKey(PollingFieldName, safeValue.ToString());
            }

            // AlarmEnable is cast to UInt16 and written as a decimal mask, the same width
            // FromSectionData parses back with ushort.TryParse.
            UInt16 value = (UInt16)AlarmEnable;
            safeValue = Convert.ChangeType(value, value.GetTypeCode());

            if (safeValue != null)
            {
                sectionData.Keys.AddKey(EnableMaskFieldName, safeValue.ToString());
            }

            return sectionData;
        }

        /// <summary>
        /// Each key is applied only if it is present and parses. Period and RepeatTime must fit a
        /// byte (0–255), so a value of "300" leaves Duration or Polling unchanged.
        /// </summary>
        public void FromSectionData(SectionData pSectionData)
        {
            byte bValue;
            int  iValue;
            ushort UsValue;
            // Mode needs both a successful int parse and Enum.IsDefined. A number that names no
            // AlarmOverPulseMode member keeps the current Mode.
            if ((pSectionData.Keys[ModeFieldName] != null)
                && int.TryParse(pSectionData.Keys[ModeFieldName], out iValue)
                && Enum.IsDefined(typeof(AlarmOverPulseMode), iValue))
            {
                Mode = (AlarmOverPulseMode)iValue;
            }

            if ((pSectionData.Keys[PeriodFieldName] != null)
                && byte.TryParse(pSectionData.Keys[PeriodFieldName], out bValue))
            {
                Duration = bValue;
            }

            if ((pSectionData.Keys[PollingFieldName] != null)
                && byte.TryParse(pSectionData.Keys[PollingFieldName], out bValue))
            {
                Polling = bValue;
            }

            // The mask is not checked against AlarmDef's members, so any value from 0 to 65535 is
            // stored as given.
            if ((pSectionData.Keys[EnableMaskFieldName] != null)
                && ushort.TryParse(pSectionData.Keys[EnableMaskFieldName], out UsValue))
            {
                AlarmEnable = (AlarmDef)UsValue;
            }
        }

        /// <summary>
        /// (byte)Mode turns the enum into the DTO's byte field. The reverse cast is done in From
        /// and Update.
        /// </summary>
        public AlarmPulseCnfgDTO ToDTO()
        {
            return new AlarmPulseCnfgDTO()
            {
                eAlarmEnable = AlarmEnable,
                UCHAlarmDuration = Duration,
                UCHAlarmPolling = Polling,
                UCHAlarmMode = (byte)Mode
            };
        }

        public void Update(AlarmPulseCnfgDTO pAlarmPulseCfgDTO)
        {
            AlarmEnable = pAlarmPulseCfgDTO.eAlarmEnable;
            Duration = pAlarmPulseCfgDTO.UCHAlarmDuration;
            Polling = pAlarmPulseCfgDTO.UCHAlarmPolling;
            Mode = (AlarmOverPulseMode)pAlarmPulseCfgDTO.UCHAlarmMode;
        }

        #endregion

        #region Comparison Funcs

        /// <summary>
        /// Compares only the four values and leaves out ConfigName, so entries stored under
        /// different section names can still be equal. Neither argument may be null.
        /// </summary>
        public static Boolean Equals(AlarmPulseCnfg obj1, AlarmPulseCnfg obj2)
        {
            return (obj1.AlarmEnable == obj2.AlarmEnable &&
             obj1.Duration == obj2.Duration &&
             obj1.Polling == obj2.Polling &&
             obj1.Mode == obj2.Mode);
        }

        public static Boolean NotEquals(AlarmPulseCnfg obj1, AlarmPulseCnfg obj2)
        {
            return (!(Equals(obj1, obj2)));
        }

        #endregion Comparison Funcs
    }
}

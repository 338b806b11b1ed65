/*
 * Keeps an ordered list of pulse-alarm settings and maps each list position to a section name in
 * ConfigName, by casting an AlarmOverPulseModule value to an index. INI serialization goes through
 * the overloads that take a module: they check the index against the list and delegate to that
 * entry. The plain IConfigurationSupport methods do nothing. DTO conversion, Update and comparison
 * all walk the list by position.
 */
using System;
using System.Collections.Generic;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using IniParser.Model;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public class AlarmOverPulse : IConfigurationSupport
    {
        public readonly string[] ConfigName = { "Comm_Pulse_Alarm_Pulse", "Comm_Pulse_Alarm_Enc", "Comm_Pulse_Alarm_Mod" };

        public AlarmOverPulse(AlarmOverPulse pAlarmOverPulse)
        {
            this.AlarmPulse = new List<AlarmPulseCnfg>();

            foreach (AlarmPulseCnfg alarmPulse in pAlarmOverPulse.AlarmPulse)
            {
                this.AlarmPulse.Add(new AlarmPulseCnfg(alarmPulse));
            }
        }

        private AlarmOverPulse()
        {
            this.AlarmPulse = new List<AlarmPulseCnfg>();
        }

        public static AlarmOverPulse From(AlarmOverPulseDTO pAlarmOverPulseDTO)
        {
            AlarmOverPulse alarmOverPulse = new AlarmOverPulse();

            foreach (AlarmPulseCnfgDTO AlarmPulses in pAlarmOverPulseDTO.AlarmOverPulse)
            {
                alarmOverPulse.AlarmPulse.Add(AlarmPulseCnfg.From(AlarmPulses));
            }
            return alarmOverPulse;
        }

        public List<AlarmPulseCnfg> AlarmPulse { get; set; }

        #region IConfigurationSupport

        public SectionData ToSectionData()
        {
            return null;
        }

        public void FromSectionData(SectionData pSectionData)
        {
        }

        /// <summary>
        /// Sets the entry's ConfigName before serializing it, and that assignment stays on the
        /// entry, so later copies carry the module's section name. Example: a module whose value is
        /// 1 selects the second entry and writes it under Comm_Pulse_Alarm_Enc. An index outside
        /// the list returns null.
        /// </summary>
        public SectionData ToSectionData(AlarmOverPulseModule module)
        {
            int iIndex = (int)module;

            if (iIndex >= 0 && iIndex < AlarmPulse.Count)
            {
                AlarmPulse[iIndex].ConfigName = ConfigName[iIndex];
                return AlarmPulse[(int)module].ToSectionData();
            }
            return null;
        }

        /// <summary>
        /// Reading does not look at the section's name. An index outside the list is ignored
        /// without any error.
        /// </summary>
        public void FromSectionData(AlarmOverPulseModule module, SectionData pSectionData)
        {
            int iIndex = (int)module;

            if (iIndex >= 0 && iIndex < AlarmPulse.Count)
            {
                AlarmPulse[(int)module].FromSectionData(pSectionData);
            }
        }

        public AlarmOverPulseDTO ToDTO()
        {
            AlarmOverPulseDTO alarmOverPulseDTO = new AlarmOverPulseDTO()
            {
                AlarmOverPulse = new List<AlarmPulseCnfgDTO>()
            };

            foreach (AlarmPulseCnfg alarmPulse in AlarmPulse)
            {
                alarmOverPulseDTO.AlarmOverPulse.Add(alarmPulse.ToDTO());
            }
            return alarmOverPulseDTO;
        }

        /// <summary>
        /// Entries are replaced by position with new objects, and entries past the DTO's count keep
        /// their values. The new entries start with the default ConfigName until ToSectionData sets
        /// it again.
        /// </summary>
        public void Update(AlarmOverPulseDTO pAlarmOverPulseDTO)
        {
            for (int index = 0; index < pAlarmOverPulseDTO.AlarmOverPulse.Count; index++)
            {
                AlarmPulse[index] = AlarmPulseCnfg.From(pAlarmOverPulseDTO.AlarmOverPulse[index]);
            }
        }

        #endregion

        #region Comparison Funcs

        /// <summary>
        /// Lists of different lengths are unequal. Otherwise entries are compared pairwise in
        /// order, so the same entries in a different order are unequal. Neither argument may be
        /// null.
        /// </summary>
        public static Boolean Equals(AlarmOverPulse obj1, AlarmOverPulse obj2)
        {
            if (obj1.AlarmPulse.Count != obj2.AlarmPulse.Count)
            {
                return (false);
            }

            bool result = true;

            for (int i = 0; i < obj1.AlarmPulse.Count; i++)
            {
                if (AlarmPulseCnfg.NotEquals(obj1.AlarmPulse[i], obj2.AlarmPulse[i]))
                {
                    result = false;
                    break;
                }
            }
            return result;
        }

        public static Boolean NotEquals(AlarmOverPulse obj1, AlarmOverPulse obj2)
        {
            return (!(Equals(obj1, obj2)));
        }

        #endregion Comparison Funcs
    }
}

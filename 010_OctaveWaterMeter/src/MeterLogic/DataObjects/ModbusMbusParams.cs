/*
 * Holds the alarm schedule and time-update settings shared by the Modbus and M-Bus interfaces, and
 * converts them between ModbusMbusParametersDTO, INI sections and copies. Because one class serves
 * both interfaces, the caller passes ModbusConfigName or MbusConfigName to ToSectionData(string);
 * FromSectionData reads whatever section it is given without checking its name. Each alarm is
 * stored as separate hour and minute keys, and the update mode and alarm mask are written as their
 * underlying integers.
 */
using IniParser.Model;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Infra.Extensions;
using Octave.WaterMeter.MeterLogic.Converters;
using System;
using System.Globalization;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public class ModbusMbusParams : IConfigurationSupport
    {
        public const string ModbusConfigName = "Comm_Modbus_Param";
        public const string MbusConfigName = "Comm_Mbus_Param";
        public const string TimeUpdateModeFieldName = "TimeUpdateMode";
        public const string EachAlarmMinutesFieldName = "EachAlarmMinutes";
        public const string FirstAlarmHourFieldName = "FirstAlarmHour";
        public const string FirstAlarmMinuteFieldName = "FirstAlarmMinute";
        public const string SecondAlarmsHourFieldName = "SecondAlarmHour";
        public const string SecondAlarmMinuteFieldName = "SecondAlarmMinute";
        public const string EnableMaskFieldName = "EnableMask";

        /// <summary>
        /// Each alarm is copied into a new RTCTime, so the two instances do not share alarm
        /// objects.
        /// </summary>
        public ModbusMbusParams(ModbusMbusParams pModbusMbusParams)
        {
            EachAlarmMinutes = pModbusMbusParams.EachAlarmMinutes;
            FirstAlarm = new RTCTime(pModbusMbusParams.FirstAlarm);
            SecondAlarm = new RTCTime(pModbusMbusParams.SecondAlarm);
            TimeUpdateMode = pModbusMbusParams.TimeUpdateMode;
            AlarmsDisEn = pModbusMbusParams.AlarmsDisEn;
        }

        private ModbusMbusParams()
        {
        }

        /// <summary>
        /// The update-mode cast is not checked against defined UpdateMode values, unlike
        /// FromSectionData, which rejects undefined ones.
        /// </summary>
        public static ModbusMbusParams From(ModbusMbusParametersDTO pModbusMbusParams)
        {
            return new ModbusMbusParams
            {
                EachAlarmMinutes = pModbusMbusParams.EachAlarmMinutes,
                FirstAlarm = RTCTime.From(pModbusMbusParams.FirstAlarm),
                SecondAlarm = RTCTime.From(pModbusMbusParams.SecondAlarm),
                TimeUpdateMode = (UpdateMode)pModbusMbusParams.UCHTimeUpdateMode,
                AlarmsDisEn = pModbusMbusParams.eAlarmEnable
            };
        }

        public UpdateMode TimeUpdateMode { get; set; }
        public RTCTime SecondAlarm { get; set; }
        public RTCTime FirstAlarm { get; set; }
        public byte EachAlarmMinutes { get; set; }
        public AlarmDef AlarmsDisEn { get; set; }

        /// <summary>
        /// Returns null; sections for this class come from the overload that takes the section
        /// name.
        /// </summary>
        public SectionData ToSectionData()
        {
            return null;
        }

        /// <summary>
        /// Enums go through Convert.ChangeType with their own type code, which yields numbers
        /// rather than member names, and FromSectionData parses those with Int32.TryParse. Only the
        /// alarm hours and minutes are written, not their daylight mode.
        /// </summary>
        public SectionData ToSectionData(string sectionName)
        {
            SectionData ans = new SectionData(sectionName);
            object convTUM = Convert.ChangeType(TimeUpdateMode, TimeUpdateMode.GetTypeCode());
            if (convTUM != null)
                ans.Keys.AddKey(TimeUpdateModeFieldName, convTUM.ToString());

            ans.Keys.AddKey(EachAlarmMinutesFieldName, EachAlarmMinutes.ToString(CultureInfo.InvariantCulture));
            ans.Keys.AddKey(FirstAlarmHourFieldName, FirstAlarm.Hours.ToString(CultureInfo.InvariantCulture));
            ans.Keys.AddKey(FirstAlarmMinuteFieldName, FirstAlarm.Mintues.ToString(CultureInfo.InvariantCulture));
            ans.Keys.AddKey(SecondAlarmsHourFieldName, SecondAlarm.Hours.ToString(CultureInfo.InvariantCulture));
            ans.Keys.AddKey(SecondAlarmMinuteFieldName, SecondAlarm.Mintues.ToString(CultureInfo.InvariantCulture));

            object convDis = Convert.ChangeType(AlarmsDisEn, AlarmsDisEn.GetTypeCode());
            if(convDis != null)
                ans.Keys.AddKey(EnableMaskFieldName, convDis.ToString());

            return ans;
        }

        /// <summary>
        /// Overlays the current settings key by key. A missing or unparsable key, or an undefined
        /// enum value, leaves that setting unchanged, so the instance should already hold values
        /// from From or the copy constructor.
        /// </summary>
        public void FromSectionData(SectionData pSectionData)
        {
            int sTUM;
            if (pSectionData.Keys[TimeUpdateModeFieldName] != null && Int32.TryParse(pSectionData.Keys[TimeUpdateModeFieldName], out sTUM) && Enum.IsDefined(typeof(UpdateMode), sTUM))
            {
                TimeUpdateMode = (UpdateMode)sTUM;
            }

            byte sEAM;
            if (pSectionData.Keys[EachAlarmMinutesFieldName] != null && Byte.TryParse(pSectionData.Keys[EachAlarmMinutesFieldName], out sEAM))
            {
                EachAlarmMinutes = sEAM;
            }

            // First alarm
            byte sTmpHours, sTmpMinutes;
            // An alarm is replaced only when both its hour and its minute parse as bytes. The
            // section carries no daylight setting, so every alarm read here gets
            // DayLightMode.Disable.
            if (pSectionData.Keys[FirstAlarmHourFieldName] != null && pSectionData.Keys[FirstAlarmMinuteFieldName] != null
                      && Byte.TryParse(pSectionData.Keys[FirstAlarmHourFieldName], out sTmpHours) && Byte.TryParse(pSectionData.Keys[FirstAlarmMinuteFieldName], out sTmpMinutes))
            {
                FirstAlarm = new RTCTime(sTmpHours, sTmpMinutes, DayLightMode.Disable);
            }

            // Second alarm
            if (pSectionData.Keys[SecondAlarmsHourFieldName] != null && pSectionData.Keys[SecondAlarmMinuteFieldName] != null
                      && Byte.TryParse(pSectionData.Keys[SecondAlarmsHourFieldName], out sTmpHours) && Byte.TryParse(pSectionData.Keys[SecondAlarmMinuteFieldName], out sTmpMinutes))
            {
                SecondAlarm = new RTCTime(sTmpHours, sTmpMinutes, DayLightMode.Disable);
            }

            int sDis;
            // Any combination of defined AlarmDef flags is taken; a mask with bits outside the
            // defined flags is ignored.
            if (pSectionData.Keys[EnableMaskFieldName] != null && Int32.TryParse(pSectionData.Keys[EnableMaskFieldName], out sDis)
                && FlagsExtensions.IsDefinedFlags<AlarmDef>(sDis))
            {
                AlarmsDisEn = (AlarmDef)sDis;
            }
        }

        /// <summary>
        /// The alarm mask is passed as AlarmDef unchanged, while the update mode is narrowed to a
        /// byte.
        /// </summary>
        public ModbusMbusParametersDTO ToDTO()
        {
            ModbusMbusParametersDTO retVal = new ModbusMbusParametersDTO
            {
                EachAlarmMinutes = EachAlarmMinutes,
                FirstAlarm = FirstAlarm.ToDTO(),
                SecondAlarm = SecondAlarm.ToDTO(),
                UCHTimeUpdateMode = (byte)TimeUpdateMode,
                eAlarmEnable = AlarmsDisEn
            };

            return retVal;
        }

        /// <summary>
        /// Alarms compare through RTCTime.Equals, and the other three fields compare by value; both
        /// arguments must be non-null.
        /// </summary>
        public static bool Equals(ModbusMbusParams obj1, ModbusMbusParams obj2)
        {
            return (obj1.EachAlarmMinutes == obj2.EachAlarmMinutes) && (RTCTime.Equals( obj1.FirstAlarm , obj2.FirstAlarm)) && (RTCTime.Equals(obj1.SecondAlarm, obj2.SecondAlarm))
                && (obj1.TimeUpdateMode == obj2.TimeUpdateMode) && (obj1.AlarmsDisEn == obj2.AlarmsDisEn);
        }

        public static bool NotEquals(ModbusMbusParams obj1, ModbusMbusParams obj2)
        {
            return !Equals(obj1, obj2);
        }
    }
}

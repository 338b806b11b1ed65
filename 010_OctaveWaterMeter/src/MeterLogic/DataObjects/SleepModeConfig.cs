/*
 * Holds the sleep mode settings: an enable state plus two byte values, DetectPeriod and
 * MeasureCycle. Values arrive from a SleepModeCfgDTO through Update, which the DTO constructor
 * calls, and go back out through ToDTO. They are also saved to and loaded from an INI section
 * named Sleep_Mode_Cfg with Enable, DetectPeriod and MeasureCycle keys. Loading sets each field on
 * its own, so a partial or damaged section changes only the keys that parse.
 */
using System;
using System.Globalization;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using IniParser.Model;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public class SleepModeConfig : IConfigurationSupport
    {
        public const string ConfigName = "Sleep_Mode_Cfg";
        public const string EnableFieldName = "Enable";
        public const string DetectPeriodFieldName = "DetectPeriod";
        public const string MeasureCycleFieldName = "MeasureCycle";

        public static SleepModeConfig From(SleepModeCfgDTO pSleepModeCfgDTO)
        {
			return new SleepModeConfig(pSleepModeCfgDTO);
        }

        public SleepModeConfig(SleepModeCfgDTO pSleepModeCfgDTO)
        {
            Update(pSleepModeCfgDTO);
        }

        public SleepModeConfig(SleepModeConfig pSleepModeCfg)
        {
            Mode   = pSleepModeCfg.Mode;
            DetectPeriod = pSleepModeCfg.DetectPeriod;
            MeasureCycle = pSleepModeCfg.MeasureCycle;
        }

        public SleepModeEnable Mode   { set; get; }
        public byte DetectPeriod { set; get; }
        public byte MeasureCycle { set; get; }

 
         //Config-file support
        public SectionData ToSectionData()
        {
            SectionData lSectionData = new SectionData(ConfigName);
            // The enum is written as its underlying integer, for example "1", so the int parsing
            // and Enum.IsDefined check in FromSectionData accept it on reload.
            object value = Convert.ChangeType(Mode, Mode.GetTypeCode());
            if (value != null)
            {
                lSectionData.Keys.AddKey(EnableFieldName, value.ToString());
            }
            // Invariant culture keeps the byte text independent of the machine's locale so
            // byte.TryParse reads it back.
            lSectionData.Keys.AddKey(DetectPeriodFieldName, DetectPeriod.ToString(CultureInfo.InvariantCulture));
            lSectionData.Keys.AddKey(MeasureCycleFieldName, MeasureCycle.ToString(CultureInfo.InvariantCulture));

            return lSectionData;
        }

        public void FromSectionData(SectionData pSectionData)
        {
            byte value;
            int Value;
            // Enable is accepted only when it is an integer naming a defined SleepModeEnable
            // member; otherwise Mode keeps its current value.
            if ((pSectionData.Keys[EnableFieldName] != null) &&
                int.TryParse(pSectionData.Keys[EnableFieldName], out Value) && Enum.IsDefined(typeof(SleepModeEnable), Value))
            {
                Mode = (SleepModeEnable)Value;
            }
 			// byte.TryParse rejects anything outside 0 to 255, so a stored "300" or "-1" leaves
 			// DetectPeriod unchanged; the same holds for MeasureCycle below.
 			if ((pSectionData.Keys[DetectPeriodFieldName] != null) &&
                byte.TryParse(pSectionData.Keys[DetectPeriodFieldName], out value))
            { 
                DetectPeriod = value;
            }

			if ((pSectionData.Keys[MeasureCycleFieldName] != null) &&
                byte.TryParse(pSectionData.Keys[MeasureCycleFieldName], out value))
            { 
                MeasureCycle = value;
            }

        }

        public SleepModeCfgDTO ToDTO()
        {
            return new SleepModeCfgDTO
            {
                ActiveStatus = (byte)Mode,
                DetectPeriod = DetectPeriod,
                MeasureCycle = MeasureCycle
            };
        }

        public void Update(SleepModeCfgDTO pSleepModeCfgDTO)
        {
            // The DTO calls the enable state ActiveStatus; it is cast straight to the enum without
            // a defined-value check.
            Mode         = (SleepModeEnable)pSleepModeCfgDTO.ActiveStatus;
            DetectPeriod = pSleepModeCfgDTO.DetectPeriod;
            MeasureCycle = pSleepModeCfgDTO.MeasureCycle;
        }

        public static bool Equals(SleepModeConfig obj1, SleepModeConfig obj2)
        {
            return ((obj1.Mode == obj2.Mode) 
                     && (obj1.DetectPeriod == obj2.DetectPeriod)
                     && (obj1.MeasureCycle == obj2.MeasureCycle));
        }

        public static bool NotEquals(SleepModeConfig obj1, SleepModeConfig obj2)
        {
            return !Equals(obj1, obj2);
        }
    }
}

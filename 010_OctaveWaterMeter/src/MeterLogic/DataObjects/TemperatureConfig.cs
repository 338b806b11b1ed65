/*
 * Holds the temperature mode and moves it between TemperatureConfigDTO, where it is a byte, and an
 * INI section named Temperature_Cfg with a single Mode key. ToSectionData and FromSectionData form
 * the text round trip. The DTO constructor, Update and ToDTO form the DTO one.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using IniParser.Model;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public class TemperatureConfig: IConfigurationSupport
    {
        public const string ConfigName = "Temperature_Cfg";
        public TemperatureMode Mode { get; set; }

        public const string ModeFieldName = "Mode";
        public static TemperatureConfig From(TemperatureConfigDTO pTemperatureConfigDTO)
        {
            return new TemperatureConfig(pTemperatureConfigDTO);
        }

        public TemperatureConfig(TemperatureConfigDTO pTemperatureConfigDTO)
        {
            Update(pTemperatureConfigDTO);
        }

        public TemperatureConfig(TemperatureConfig pTemperatureConfig)
        {
            Mode = pTemperatureConfig.Mode;
        }

        public SectionData ToSectionData()
        {
            var sectionData = new SectionData(ConfigName);

            // Converts the enum to its underlying integral type, so the key holds a number and not
            // the member name. A mode of value 2 is written as "2", the form FromSectionData
            // parses.
            var modeCorrected = System.Convert.ChangeType(Mode, Mode.GetTypeCode());

            if (modeCorrected != null)
            {
                sectionData.Keys.AddKey(ModeFieldName, modeCorrected.ToString());
            }

            return sectionData;
        }

        public void FromSectionData(SectionData pSectionData)
        {
            if (pSectionData.Keys[ModeFieldName] != null)
            {
                int mode;
                var isValid = int.TryParse(pSectionData.Keys[ModeFieldName], out mode);
                // Only numbers that name a defined TemperatureMode are taken. Anything else,
                // including text that fails to parse, leaves Mode unchanged.
                if (isValid && System.Enum.IsDefined(typeof(TemperatureMode), mode))
                {
                    Mode = (TemperatureMode)mode;
                }
            }
        }

        public TemperatureConfigDTO ToDTO()
        {
            return new TemperatureConfigDTO
            {
                Mode = (byte)Mode
            };
        }

        public void Update(TemperatureConfigDTO pTemperatureConfigDTO)
        {
            // Unlike FromSectionData, this casts the DTO byte with no check, so an undefined value
            // is kept as a bare number.
            Mode = (TemperatureMode)pTemperatureConfigDTO.Mode;
        }

        public static bool Equals(TemperatureConfig obj1, TemperatureConfig obj2)
        {
            return (obj1.Mode == obj2.Mode);
        }

        public static bool NotEquals(TemperatureConfig obj1, TemperatureConfig obj2)
        {
            return !Equals(obj1, obj2);
        }
    }
}

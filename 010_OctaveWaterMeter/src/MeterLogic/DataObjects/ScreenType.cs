/*
 * Holds the LCD type setting as an LCDType and converts it between the communication DTO, where it
 * is a byte, and an INI section named LCD_Type with a single Type key. The DTO constructor reuses
 * Update, and the copy constructor duplicates Type.
 */
using System;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using IniParser.Model;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public class ScreenType : IConfigurationSupport
    {
        public const string ConfigName = "LCD_Type";
        public const string TypeFieldName = "Type";

        public static ScreenType From(LCDTypeDTO pLCDTypeDTO)
        {
            return new ScreenType(pLCDTypeDTO);
        }

        public ScreenType(LCDTypeDTO pLCDTypeDTO)
        {
            Update(pLCDTypeDTO);
        }

        public ScreenType(ScreenType pScreenType)
        {
            Type = pScreenType.Type;
        }

        public LCDType Type { get; set; }

        //Configuration support
        public SectionData ToSectionData()
        {
            SectionData lSectionData = new SectionData(ConfigName);
            // Changing to the enum's own type code gives its underlying integer, so the key holds
            // a number that FromSectionData can parse back.
            object value = Convert.ChangeType(Type, Type.GetTypeCode());
            if (value != null)
            {
                lSectionData.Keys.AddKey(TypeFieldName, value.ToString());
            }

            return lSectionData;
        }

        public void FromSectionData(SectionData pSectionData)
        {
            int Value;
            // Absent keys, unparseable text or numbers outside the defined LCDType members leave
            // Type as it was.
            if ((pSectionData.Keys[TypeFieldName] != null) &&
                int.TryParse(pSectionData.Keys[TypeFieldName], out Value) && Enum.IsDefined(typeof(LCDType), Value))
            {
                Type = (LCDType)Value;
            }
        }

        public LCDTypeDTO ToDTO()
        {
            return new LCDTypeDTO
            {
                Type = (byte)Type
            };
        }

        public void Update(LCDTypeDTO pLCDTypeDTO)
        {
            Type = (LCDType)pLCDTypeDTO.Type;
        }

        public static bool Equals(ScreenType obj1, ScreenType obj2)
        {
            // Dereferences both arguments, so neither may be null.
            return (obj1.Type == obj2.Type);
        }

        public static bool NotEquals(ScreenType obj1, ScreenType obj2)
        {
            return !Equals(obj1, obj2);
        }
    }
}

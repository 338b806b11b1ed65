/*
 * Holds the display multiplier mode and moves it between the device DTO, an INI section named
 * Display_Factor, and copies of itself. The section stores the mode as its underlying integer.
 * FromSectionData reads it back only when the number parses and names a defined DisplayFactorMode,
 * and otherwise keeps the current value.
 */
using System;

using IniParser.Model;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// Display display factor.
    /// </summary>
    public class DisplayFactor : IConfigurationSupport
    {
        #region Constants

        public const string ConfigName = "Display_Factor";

        /// <summary>
        /// Key text that is written to and read from the section; it is spelled differently from
        /// the Multiplyer property.
        /// </summary>
        public const string MultiplyerFieldName = "Multiplayer";

        #endregion

        #region Construction

        public static DisplayFactor From(DisplayFactorDTO pDisplayFactorDTO)
        {
            return new DisplayFactor(pDisplayFactorDTO);
        }

        public DisplayFactor(DisplayFactorDTO pDisplayFactorDTO)
        {
            Update(pDisplayFactorDTO);
        }

        public DisplayFactor(DisplayFactor pDisplayFactor)
        {
            Multiplyer = pDisplayFactor.Multiplyer;
        }

        #endregion

        public DisplayFactorMode Multiplyer { get; set; }

        /// <summary>
        /// Convert item to sectionData object.
        /// </summary>
        /// <returns></returns>
        public SectionData ToSectionData()
        {
            var sectionData = new SectionData(ConfigName);
            // Enum.GetTypeCode gives the enum's underlying integer type, so ChangeType yields that
            // integer. The key therefore holds a number such as 2 rather than the member name,
            // which int.TryParse in FromSectionData can read.
            object multiplyer = Convert.ChangeType(Multiplyer, Multiplyer.GetTypeCode());
            if (multiplyer != null)
            {
                sectionData.Keys.AddKey(MultiplyerFieldName, multiplyer.ToString());
            }

            return sectionData;
        }

        /// <summary>
        /// Update item from sectionData object.
        /// </summary>
        /// <param name="pSectionData"></param>
        /// <returns></returns>
        public void FromSectionData(SectionData pSectionData)
        {
            int multiplayer;
            if (pSectionData.Keys[MultiplyerFieldName] != null && int.TryParse(pSectionData.Keys[MultiplyerFieldName], out multiplayer) && Enum.IsDefined(typeof(DisplayFactorMode), multiplayer))
            {
                Multiplyer = (DisplayFactorMode)multiplayer;
            }
        }

        /// <summary>
        /// Converting object to DTO object.
        /// </summary>
        /// <returns></returns>
        public DisplayFactorDTO ToDTO()
        {
            // The mode travels as a ushort, and Update casts it back without an Enum.IsDefined
            // check, so any value from the device is kept.
            return new DisplayFactorDTO
            {
                Multiplayer = (ushort)Multiplyer
            };
        }

        /// <summary>
        /// Update this object from a DTO object.
        /// </summary>
        /// <param name="pDisplayFactorDTO">DTO object </param>
        public void Update(DisplayFactorDTO pDisplayFactorDTO)
        {
            Multiplyer = (DisplayFactorMode)pDisplayFactorDTO.Multiplayer;
        }

        public static bool Equals(DisplayFactor obj1, DisplayFactor obj2)
        {
            return obj1.Multiplyer == obj2.Multiplyer;
        }

        public static bool NotEquals(DisplayFactor obj1, DisplayFactor obj2)
        {
            return !Equals(obj1, obj2);
        }
    }
}

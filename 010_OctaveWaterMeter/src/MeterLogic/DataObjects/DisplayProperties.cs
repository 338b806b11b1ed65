/*
 * Holds the display settings (units, display mode, precision and alternate-mode timer) and moves
 * them between the device DTO, an INI section named Display, and copies of itself. Enum values are
 * stored as their underlying integers and bytes as invariant-culture digits. FromSectionData keeps
 * a property's current value when its key is absent, does not parse, or names an undefined enum
 * member. SetMultiplyerResolution forces Precision to a fixed value, and Equals and NotEquals
 * compare all four settings.
 */
using System;

using IniParser.Model;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// Display display properties.
    /// </summary>
    public class DisplayProperties : IConfigurationSupport
    {
        #region Constants

        public const string ConfigName = "Display";

        public const string UnitsFieldName = "Units";
        public const string PrecisionFieldName = "DisplayResolution";
        public const string DisplayModeFieldName = "DisplayMode";
        /// <summary>
        /// INI key for AlternateModeTimer; here the key text and the property name differ, as they
        /// do for DisplayResolution and Precision.
        /// </summary>
        public const string AlternateModeTimerFieldName = "Interval";

        /// <summary>
        /// The Precision value that SetMultiplyerResolution assigns; nothing else reads it.
        /// </summary>
        private const byte VolumeResolutionMultiplayer = 3;

        #endregion

        #region Construction

        public static DisplayProperties From(DisplayPropertiesDTO pDisplayPropertiesDTO)
        {
            return new DisplayProperties(pDisplayPropertiesDTO);
        }

        public DisplayProperties(DisplayPropertiesDTO pDisplayPropertiesDTO)
        {
            Update(pDisplayPropertiesDTO);
        }

        /// <summary>
        /// Copies all four settings, so Equals(copy, original) holds right after construction.
        /// </summary>
        public DisplayProperties(DisplayProperties pDisplayProperties)
        {
            AlternateModeTimer = pDisplayProperties.AlternateModeTimer;
            Precision = pDisplayProperties.Precision;
            DisplayMode = pDisplayProperties.DisplayMode;
            Units = pDisplayProperties.Units;
        }

        #endregion

        /// <summary>
        /// Display units. 
        /// </summary>
        public DisplayUnit Units { get; set; }

        /// <summary>
        /// Display content.
        /// </summary>
        public DisplayMode DisplayMode { get; set; }

        /// <summary>
        /// Display precision.
        /// </summary>
        public byte Precision { get; set; }

        /// <summary>
        /// Display alternate mode timer in seconds.
        /// </summary>
        public byte AlternateModeTimer { get; set; }

        /// <summary>
        /// Convert Item to sectionData object.
        /// </summary>
        /// <returns></returns>
        public SectionData ToSectionData()
        {
            var sectionData = new SectionData(ConfigName);
            {
                // ChangeType with the enum's own type code turns it into its underlying integer,
                // so the key holds a number such as 1, which FromSectionData parses with
                // int.TryParse.
                object units = Convert.ChangeType(Units, Units.GetTypeCode());
                if (units != null)
                {
                    sectionData.Keys.AddKey(UnitsFieldName, units.ToString());
                }
                sectionData.Keys.AddKey(PrecisionFieldName, Precision.ToString(System.Globalization.CultureInfo.InvariantCulture));
                object displayMode = Convert.ChangeType(DisplayMode, DisplayMode.GetTypeCode());
                if (displayMode != null)
                {
                    sectionData.Keys.AddKey(DisplayModeFieldName, displayMode.ToString());
                }
                sectionData.Keys.AddKey(AlternateModeTimerFieldName, AlternateModeTimer.ToString(System.Globalization.CultureInfo.InvariantCulture));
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
            // parsedByte is reused for Precision and Interval. A failed TryParse sets it to 0, but
            // the guard then skips the assignment, so that zero never reaches a property.
            byte parsedByte;
            int parsedInt;
            // Example: "Units=7" parses, but if 7 is not a DisplayUnit member, Enum.IsDefined
            // fails and Units keeps its old value.
            if (pSectionData.Keys[UnitsFieldName] != null && int.TryParse(pSectionData.Keys[UnitsFieldName], out parsedInt) && Enum.IsDefined(typeof(DisplayUnit), parsedInt))
            {
                Units = (DisplayUnit)parsedInt;
            }
            int displayMode;
            if (pSectionData.Keys[DisplayModeFieldName] != null && int.TryParse(pSectionData.Keys[DisplayModeFieldName], out displayMode) && Enum.IsDefined(typeof(DisplayMode), displayMode))
            {
                DisplayMode = (DisplayMode)displayMode;
            }
            if (pSectionData.Keys[PrecisionFieldName] != null && byte.TryParse(pSectionData.Keys[PrecisionFieldName], out parsedByte))
            {
                Precision = parsedByte;
            }
            if (pSectionData.Keys[AlternateModeTimerFieldName] != null && byte.TryParse(pSectionData.Keys[AlternateModeTimerFieldName], out parsedByte))
            {
                AlternateModeTimer = parsedByte;
            }
        }

        /// <summary>
        /// Converting object to DTO object.
        /// </summary>
        /// <returns></returns>
        public DisplayPropertiesDTO ToDTO()
        {
            // Both enums are narrowed to byte for the DTO, and Update widens them back by cast
            // without any IsDefined check.
            return new DisplayPropertiesDTO
            {
                AltModeTimer = AlternateModeTimer,
                Precision = Precision,
                DispMode = (byte)DisplayMode,
                Units = (byte)Units
            };
        }

        /// <summary>
        /// Update this object from a DTO object.
        /// </summary>
        /// <param name="pDisplayPropertiesDTO">DTO object </param>
        public void Update(DisplayPropertiesDTO pDisplayPropertiesDTO)
        {
            AlternateModeTimer = pDisplayPropertiesDTO.AltModeTimer;
            Precision = pDisplayPropertiesDTO.Precision;
            DisplayMode = (DisplayMode)pDisplayPropertiesDTO.DispMode;
            Units = (DisplayUnit)pDisplayPropertiesDTO.Units;
        }

        /// <summary>
        /// Overwrites only Precision, setting it to 3. The other settings and any saved section
        /// data stay as they are until ToSectionData or ToDTO is called again.
        /// </summary>
        public void SetMultiplyerResolution()
        {
            Precision = VolumeResolutionMultiplayer;
        }

        /// <summary>
        /// Compares all four settings by value.
        /// </summary>
        public static bool Equals(DisplayProperties obj1, DisplayProperties obj2)
        {
            return obj1.AlternateModeTimer == obj2.AlternateModeTimer
                   && obj1.Precision == obj2.Precision
                   && obj1.DisplayMode == obj2.DisplayMode
                   && obj1.Units == obj2.Units;
        }

        public static bool NotEquals(DisplayProperties obj1, DisplayProperties obj2)
        {
            return !Equals(obj1, obj2);
        }
    }
}
